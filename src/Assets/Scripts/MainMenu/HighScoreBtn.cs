/*
 * Selecting shows the leaderboard, except on Android without a GPlus login, where the login flow
 * opens instead. Without a SocialManager instance nothing happens.
 */
using UnityEngine;

public class HighScoreBtn : Tile3D {

	public override void Start()
	{
		base.Start ();
	}
	
	public override void DoSelectedAction() {
		if(SocialManager.Instance != null && SocialManager.Instance.isAndroid()){
			if(SocialManager.Instance.isGPlusLogged()){
				showLeaderBoard();
			}else{
				showLoginUI();
			}
		}else{
			showLeaderBoard();
		}
			
	}

	void showLoginUI(){
		if(SocialManager.Instance != null){
			SocialManager.Instance.LoginOnGPlus();
			
		}
	}
	void showLeaderBoard(){
		if(SocialManager.Instance != null){
			SocialManager.Instance.ShowLeaderBoard();
		}
	}
	
}
