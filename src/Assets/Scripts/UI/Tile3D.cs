using UnityEngine;

/// <summary>
/// This class represents a 3D clickable buttons
/// </summary>
public abstract class Tile3D : Clickable {
	
	protected MenuCamera MMenuCamera;
	
	protected Vector3 LocalUpPos;
	protected Vector3 LocalDownPos;

	public float ClickedDepth = 0.1f;
	
	/**
	 * Default constructor
	 */
	protected Tile3D() {
	}

	public override void Start() {
		base.Start();
		
		LocalUpPos = ClickableTransform.localPosition;
		// The pressed position is offset along local x. With the default depth, an x of 1.0
		// becomes 1.1.
		LocalDownPos = new Vector3(LocalUpPos.x+ClickedDepth,LocalUpPos.y,LocalUpPos.z);
		
		MMenuCamera = (MenuCamera) FindObjectOfType(typeof(MenuCamera));
	}
	
	public override void DoSelectedVisual() {
		ClickableTransform.localPosition = LocalUpPos;
	}
	
	/// <summary>
	/// The sound plays on press, and only when sound is enabled and a clip is assigned.
	/// </summary>
	public override void OnDown() {
		ClickableTransform.localPosition = LocalDownPos;
		//Play the sound on a down hit
		if (AudioManager.Instance.IsSoundEnabled() && audio.clip)
		{
			audio.Play();
		}
	}
	
	public override void OnCancel() {
		ClickableTransform.localPosition = LocalUpPos;
	}
}
