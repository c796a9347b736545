/*
 * Selecting destroys the InputManager object and loads the credits scene on top of the current
 * one.
 */
using UnityEngine;

public class CreditsBtn : Tile3D {

	public override void Start()
	{
		base.Start ();
	}
		
	public override void DoSelectedAction() {
		Destroy(GameObject.Find("InputManager"));
		Application.LoadLevelAdditive("credits");
	}
}
