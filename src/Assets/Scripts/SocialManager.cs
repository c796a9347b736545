/*
 * Routes leaderboard, achievement and sign-in calls to the platform's game service: on iOS through
 * Unity's Social API, mostly only once the local user is authenticated, and on Android through
 * GameServicesPluginAndroid. It is a singleton kept across scene loads. Start initializes it only
 * on those two platforms, so elsewhere most calls have no effect beyond analytics tracking. On
 * iOS, a successful authentication also pushes the local global high score to the main leaderboard
 * when it beats the loaded value.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialManager : MonoBehaviour 
{
	private static SocialManager instance;
	public bool makePersistent = true;

	public static string LeaderboardID = "com.ralmetec.trickyshot.highscore";
	public static string SpeedLimitLBID = "com.ralmetec.trickyshot.speedlimit"; 

	public static SocialManager Instance{
		get{
			return instance;
		}
	}
	
	//Awake is always called before any Start functions
	void Awake()
	{
		//Check if instance already exists
		if (Instance == false)
		{
			// The first instance becomes the singleton; later copies leave it unchanged.
			instance = this;
			
			//Sets this to not be destroyed when reloading scene
			if(makePersistent)
				DontDestroyOnLoad(instance.gameObject);
		}
	}
	
	// Use this for initialization
	void Start () {
		if(isiOS() || this.isAndroid())
		{
			Init();
		}		
	}

	private void Init()
	{
		if(isiOS())
		{
			// ProcessAuthentication runs when authentication completes, whether it succeeds or
			// not.
			Social.localUser.Authenticate(ProcessAuthentication);
		}
		else if(this.isAndroid())
		{
			GameServicesPluginAndroid.Init();
		}
	}

	public bool isGPlusLogged()
	{
		if(this.isAndroid())
			return GameServicesPluginAndroid.IsLogged();	
		return false;
	}


	
	public void LoginOnGPlus()
	{

		if(this.isAndroid())
			GameServicesPluginAndroid.Login ();
	}
	
	public void LogoutGPlus()
	{
		if(this.isAndroid())
			GameServicesPluginAndroid.Logout();
	}

	void ProcessAuthentication(bool success)
	{	
		if(success)
		{
			Debug.Log("Authenticated!");
			long s_highscore = this.getGameCenterScore(Social.localUser.id, LeaderboardID);
			long l_highscore = LevelManager.Instance.GetGlobalHighScore();
			if(s_highscore < l_highscore)
				ReportScore(l_highscore, LeaderboardID);
			

		}
		else
		{
			Debug.Log("Failed to authenticate");
		}
	}

	/// <summary>
	/// Off iOS this returns 0. On iOS userScore starts at -1, and the LoadScores callback sets it
	/// to the value of the first entry whose userID equals id.
	/// </summary>
	public long getGameCenterScore(string id, string leaderboardID)
	{
		long userScore = -1;
		if(isiOS())
		{
			Social.LoadScores(leaderboardID, scores => 
			                  {
			
			if(scores.Length > 0)
			{
				foreach(IScore us in scores)
				{
					if(us.userID.Equals(id))
					{
						userScore = us.value;
						break;
					}
				}
				}
			});
			return userScore;
		}
		else
		{
			return 0;
		}
	}

	public void ReportScore(long score, string leaderboardID)
	{
		if(isAndroid() && GameServicesPluginAndroid.IsLogged())
		{
			GameServicesPluginAndroid.SubmitScore(leaderboardID, score);
		}
		// The Android submission above has already run; this guard limits the Social report to an
		// authenticated iOS user.
		if(!isiOS() || !Social.localUser.authenticated)
		{
			return;
		}
		
		if(isiOS() && Social.localUser.authenticated)
		{
			Social.ReportScore(score, leaderboardID, success =>
			                   {
			});
		}
	}

	void ConfirmScoreReported( bool success )
	{
	}
	
	/// <summary>
	/// An unauthenticated iOS user gets the sign-in flow instead of the leaderboard, and on Android
	/// the board opens only when the plugin reports a login.
	/// </summary>
	public void ShowLeaderBoard()
	{
		if(isiOS() && Social.localUser.authenticated)
		{
			Social.ShowLeaderboardUI();
		}
		else if(isiOS() && !Social.localUser.authenticated)
		{
			Social.localUser.Authenticate(ProcessAuthentication);
		}
		else if(isAndroid() && GameServicesPluginAndroid.IsLogged())
		{
			GameServicesPluginAndroid.ShowAllLeaderboards();
		}
	}

	public void ShowAchievements()
	{
		if(isiOS() && Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
		else if(isiOS() && !Social.localUser.authenticated)
		{
			Social.localUser.Authenticate(ProcessAuthentication);
		}
		else if (isAndroid())
		{
			// Unlike the leaderboard, Android shows achievements without checking the login state.
			GameServicesPluginAndroid.ShowAchievements();
		}
	}
	
	
	public void UnlockAchievement(string id)
	{
		// This call is tracked before any platform check, so it runs on every platform.
		FlurryManager.Instance.TrackEvent("UnlockAchievement " + id);

		if(isAndroid() )
		{
			GameServicesPluginAndroid.unlockAchievement(id);
		}
		else if(isiOS() && Social.localUser.authenticated)
			Social.ReportProgress(id, 100, null);
	}

	/// <summary>
	/// On iOS, bySteps is passed straight through as the progress percentage.
	/// </summary>
	public void UnlockIncrementalAchievement(string id, int bySteps)
	{
		if(isAndroid() )
		{
			GameServicesPluginAndroid.unlockIncrementalAchievement(id, bySteps);
		}
		else if(isiOS() && Social.localUser.authenticated)
			Social.ReportProgress(id, bySteps, null);
	}
	
	public void UnlockIncrementalAchievement(string id, float percentage)
	{
		if(isAndroid())
		{
			// Android rounds the percentage to whole steps, so 49.6 becomes 50.
			this.UnlockIncrementalAchievement(id, Mathf.RoundToInt(percentage));
		}
		else if(isiOS() && Social.localUser.authenticated)
		{
			// Only an exact 100 counts as completion for analytics; a value of 99.99 is reported
			// without being tracked.
			if(percentage == 100.0f)
			{
				FlurryManager.Instance.TrackEvent("UnlockAchievement " + id);
			}

			Social.ReportProgress(id, percentage, null);
		}
	}
	
	bool isiOS()
	{
		if(Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return false;
		}
		return true;
	}
	
	public bool isAndroid()
	{
		if(Application.platform != RuntimePlatform.Android)
		{
			return false;
		}
		return true;
	}
}
