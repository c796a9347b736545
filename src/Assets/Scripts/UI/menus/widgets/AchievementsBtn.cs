/*
 * When the tile is selected, opens the achievements view through the social manager; on Android it
 * opens it only after a Google Plus login and otherwise asks the player to log in.
 */
using UnityEngine;

public class AchievementsBtn : Tile3D {

	public AchievementsBtn () : base() {
	
	}
	
	// Use this for initialization
	public override void Start () {
		base.Start();	
	}
	
	public override void DoSelectedAction() {	
		// A null manager also lands in the else branch, where ShowAchievementsUI null-checks again
		// and does nothing.
		if( SocialManager.Instance != null && SocialManager.Instance.isAndroid() ) {
			if( SocialManager.Instance.isGPlusLogged() ) {
				ShowAchievementsUI();
			} else {
				showLoginUI ();
			}
		} else {
			ShowAchievementsUI();
		}
	}

	private void showLoginUI() {
		if( SocialManager.Instance != null ) {
			SocialManager.Instance.LoginOnGPlus();
		}
	}

	private void ShowAchievementsUI() {
		if( SocialManager.Instance != null ) {
			SocialManager.Instance.ShowAchievements();
		}
	}
}
