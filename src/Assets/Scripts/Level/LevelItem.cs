/*
 * One tile in the level selection grid. Initialize maps a 1-based index and level set to a scene
 * ID and gives unlocked scenes the open-lock texture. One locked scene ID gets a localized
 * points-lock texture, and every other tile also shows two digit textures for its index. Pressing
 * shrinks the tile and cancelling restores it. Selecting an unlocked tile removes the selector's
 * pages and loads its scene.
 */
using UnityEngine;
using System.Collections;

public class LevelItem : Clickable {
	
	private const string NUM_THUMB_PATH = "Textures/LevelTiles/NumTiles/";
	
	private const string UNLOCKED_THUMB = "Textures/LevelTiles/cad_aberto";
	private const string POINTS_LOCK_THUMB = "Textures/LevelTiles/locked_by_points";

	private int sceneID = -1; 

	private GameObject numLTextureObject;
	private GameObject numRTextureObject;
	private GameObject lockedTextureObject;
	
	private Vector3 scaleDown;
	private Vector3 scaleUp;

	public LevelItem() {}
	
	public void Initialize(int index, LevelManager.LevelSet levelSet) {
		scaleUp = new Vector3(1.0f, 1.0f, 0.01f);
		scaleDown = new Vector3(0.87f, 0.87f, 0.01f);

		numLTextureObject = transform.FindChild("NumLTexture").gameObject;
		numRTextureObject = transform.FindChild("NumRTexture").gameObject;
		lockedTextureObject = transform.FindChild("LockedTexture").gameObject;

		numLTextureObject.renderer.enabled = false;
		numRTextureObject.renderer.enabled = false;
		lockedTextureObject.renderer.enabled = false;		
		LevelManager instance = LevelManager.Instance;
		
		if(levelSet == LevelManager.LevelSet.One) {
			// Set One starts at StartLevel + index; other sets start 34 past that, so with
			// StartLevel 0 index 5 becomes scene 39.
			sceneID = index + instance.StartLevel;	
		} else {
			sceneID = (34 + instance.StartLevel) + index;
		}

		if(!instance.LevelBlocked(sceneID)) {
			lockedTextureObject.renderer.enabled = true;
			lockedTextureObject.renderer.material.mainTexture = Resources.Load(UNLOCKED_THUMB) as Texture2D;
		} 		
		else if(sceneID == 37) 
		{
			// draw points lock thumb
			HandleLockByPoints();
			
			return;
		}
		
		lockedTextureObject.renderer.enabled = true;
		numLTextureObject.renderer.enabled = true;
		numRTextureObject.renderer.enabled = true;
		
		
		// Index 17 shows digits 1 and 7, and index 5 shows 0 and 5; the two digits cover indices
		// up to 99.
		int idNumL = (index / 10);
		int idNumR = (index % 10);

		numLTextureObject.renderer.material.mainTexture = Resources.Load(NUM_THUMB_PATH + idNumL.ToString("0")) as Texture2D;
		numRTextureObject.renderer.material.mainTexture = Resources.Load(NUM_THUMB_PATH + idNumR.ToString("0")) as Texture2D;

	}
	
	public override void Start () 
	{
		base.Start();
	}

	public override void DoSelectedAction() {
		ClickableTransform.localScale = scaleUp;
		
		LevelManager instance = LevelManager.Instance;

		// A blocked tile returns to full scale but loads nothing.
		if(!instance.LevelBlocked(sceneID)) {
			// Requires a LevelSelectorController in the scene, whose pages are removed before the
			// level loads.
			LevelSelectorController levelSelector = (LevelSelectorController)FindObjectOfType(typeof(LevelSelectorController));
			
			levelSelector.PageIndicatorEnabled = false;
			
			levelSelector.Destroy();
			instance.LoadLevel(sceneID);
		}
	}
	
	public override void DoSelectedVisual() {
		ClickableTransform.localScale = scaleDown;	
	}
	
	public override void OnDown() {
		ClickableTransform.localScale = scaleDown;
	}

	public override void OnCancel() {
		ClickableTransform.localScale = scaleUp;
	}
	
	/// <summary>
	/// Ramps the alpha of every child's material from 0 in ten steps, 0.1 s apart; the last step
	/// sets 0.9.
	/// </summary>
	private IEnumerator FadeIn()
	{
		Color current = transform.GetChild(0).renderer.material.color;
		current.a = 0;
		transform.GetChild(0).renderer.sharedMaterial.color = current;
		
		for(int i = 0; i < 10; ++i)
		{
			current.a = i * 0.1f;
			
			for(int j = 0; j < transform.childCount; ++j)
			{
				transform.GetChild(j).renderer.material.color = current;
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	private void HandleLockByPoints() 
	{
		lockedTextureObject.renderer.enabled = true;

		lockedTextureObject.renderer.material.mainTexture = Strings.LoadLocalizedResource(POINTS_LOCK_THUMB, typeof(Texture2D)) as Texture2D;
	}
	
	void OnDestroy() {
		
	}
}
