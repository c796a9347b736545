/*
 * A main-menu tile that shows the logout or login texture depending on whether the Facebook
 * manager holds a token. Selecting it logs in or out, and the manager's login and logout events
 * keep the texture up to date.
 */
using UnityEngine;

public class FaceBookBtn : Tile3D {
	private const string ACTIVE_TEXT_NAME = "Materials/MainMenu/facebooklinhaslogout";
	private const string INACTIVE_TEXT_NAME = "Materials/MainMenu/facebooklinhaslogin";
	
	private Texture2D ActiveTexture;
	private Texture2D InactiveTexture;
	
	private Material FacebookMaterial;
	
	public override void Start ()
	{
		base.Start();
		
		InactiveTexture = Resources.Load(INACTIVE_TEXT_NAME) as Texture2D;
		ActiveTexture = Resources.Load(ACTIVE_TEXT_NAME) as Texture2D;
		
		FacebookMaterial = renderer.material;
		bool logged = FacebookManager.Instance.isTokenSet();
		
		if(logged) {
			FacebookMaterial.mainTexture = ActiveTexture;
		} else {
			FacebookMaterial.mainTexture = InactiveTexture;
		}
			
		// The handlers are removed again in OnDestroy, so the manager keeps none for a destroyed
		// tile.
		FacebookManager.Instance.OnFaceBookLogin += OnFaceBookLogin;
		FacebookManager.Instance.OnFaceBookLogout += OnFaceBookLogout;
	}
	
	public void OnDestroy()
	{
		FacebookManager.Instance.OnFaceBookLogin -= OnFaceBookLogin;
		FacebookManager.Instance.OnFaceBookLogout -= OnFaceBookLogout;
	}
	
	public override void DoSelectedVisual() {
		base.DoSelectedVisual();
	}
	
	public override void DoSelectedAction() {
		if(!FacebookManager.Instance.isTokenSet()) {
			FacebookManager.Instance.Login();
		}  else {
			FacebookManager.Instance.Logout();
			FacebookMaterial.mainTexture = InactiveTexture;
		}
	}
	
	public void OnFaceBookLogin()
	{
		FacebookMaterial.mainTexture = ActiveTexture;
	}
	
	public void OnFaceBookLogout()
	{
		FacebookMaterial.mainTexture = InactiveTexture;
	}
}
