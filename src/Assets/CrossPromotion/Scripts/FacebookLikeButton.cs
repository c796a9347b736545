/*
 * Scrolls left at 2.5 units per second and wraps back to the right once past x = -7. Pressing it
 * likes the game page through the Facebook manager, or opens the page in a browser without one.
 */
using UnityEngine;

public class FacebookLikeButton : Clickable {
	private Vector3 AdOffset = Vector3.zero;
	
	private void CheckIfAdChanged(){
		if(AdManager.Instance && AdManager.Instance.IsEnabled()) {
			AdOffset = new Vector3(0, -1.3f, -1.0f);
			transform.position += AdOffset;
			
		}
	}
	
	private void Update () {
		// AdOffset stays zero until ads are seen enabled, so the offset is applied only once.
		if(AdOffset == Vector3.zero) {
			CheckIfAdChanged();
		}
		transform.position -= new Vector3(2.5f * Time.deltaTime, 0, 0);
		
		if (transform.position.x < -7.0f)
			transform.position = new Vector3(26, 8, 1) + AdOffset;
	}
	
	public override void OnDown () {
		
		if(FacebookManager.Instance){
			FacebookManager.Instance.LikeGamePage();
		}else{
			Application.OpenURL("http://www.facebook.com/examplegamepage");
		}
	}
	
	
	public override void OnCancel () {
	}
	
	public override void DoSelectedVisual () {
		
	}
	
	public override void DoSelectedAction () {
	}
	
}
