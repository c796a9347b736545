/*
 * Wraps the Android Facebook plugin for the game: sign-in and sign-out with events, friends, speed
 * scores and a screenshot-sharing dialog. The first instance becomes the static Instance and, with
 * makePersistent, survives scene loads. The cached top-score list is refreshed on start, after
 * each level load, after login and after a posted score, and it is cleared on logout. Sharing runs
 * as a small state machine. RequestScreenshotAndPost asks ApplicationManager to slow the game; its
 * callback grabs the screen and moves to Login or Share. OnGUI paints that menu each frame, and
 * CloseDialog drops the screenshot and resumes the game.
 */
using UnityEngine;
using System.Collections.Generic;
using FacebookMenuOptions;

public class FacebookManager : MonoBehaviour
{
	// PlayerPrefs key: 0 when the player chose never to share
	public const string FB_NEVER_SHARE_CONTENT = "FB_NEVER_SHARE_CONTENT";
	private const string GAME_PAGE_ID = "examplegamepage";
	private const string SHARE_CAPTION = "Check out my trick shot in Tricky Shot!";
	private const float SLOWDOWN_TIME = 1.0f;

	private enum DialogState { None, SlowingDown, Login, Share }

	public delegate void FacebookCallBack();
	public event FacebookCallBack OnFaceBookLogin;
	public event FacebookCallBack OnFaceBookLogout;

	private static FacebookManager instance;
	public bool makePersistent = true;
	public GUISkin FacebookSkin;

	// A screenshot is offered once per level load
	public bool ScreenShotOnce;

	private List<Dictionary<string, string>> topScoreList;
	private FacebookLoginMenu loginMenu;
	private FacebookShareMenu shareMenu;
	private DialogState dialogState = DialogState.None;
	private bool loginFailed;
	private Texture2D screenshot;
	private string tagFriendId;

	public static FacebookManager Instance {
		get { return instance; }
	}

	void Awake()
	{
		// Only the first instance takes the slot; later ones stay as ordinary components and are
		// not destroyed.
		if (!instance)
		{
			instance = this;
			if (makePersistent)
				DontDestroyOnLoad(instance.gameObject);
		}
	}

	void Start()
	{
		RefreshScores();
	}

	void OnLevelWasLoaded(int level)
	{
		RefreshScores();
	}

	public bool IsFacebookInstalled()
	{
		return FacebookPluginAndroid.IsFacebookInstalled();
	}

	public bool isTokenSet()
	{
		return FacebookPluginAndroid.IsLogged();
	}

	// Signs in; true when it went through
	public bool Login()
	{
		if (!FacebookPluginAndroid.Login())
			return false;
		RefreshScores();
		if (OnFaceBookLogin != null) OnFaceBookLogin();
		return true;
	}

	public void Logout()
	{
		FacebookPluginAndroid.Logout();
		topScoreList = null;
		if (OnFaceBookLogout != null) OnFaceBookLogout();
	}

	public void LikeGamePage()
	{
		FacebookPluginAndroid.LikePage(GAME_PAGE_ID);
	}

	// Friends ("id", "name"), null when signed out
	public List<Dictionary<string, string>> FriendsList {
		get { return FacebookPluginAndroid.GetFriends(); }
	}

	// Best speeds of the player and friends ("name", "score" = speed x 10), null when signed out
	public List<Dictionary<string, string>> TopScoreList {
		get { return topScoreList; }
	}

	public void updateSpeedScore(float speed)
	{
		// The score is speed x 10 rounded, e.g. 8.47 gives 85. It is posted only when signed in
		// and above the stored best, and then the list is refreshed.
		int score = Mathf.RoundToInt(speed * 10);
		if (isTokenSet() && score > FacebookPluginAndroid.GetScore())
		{
			FacebookPluginAndroid.PostScore(score);
			RefreshScores();
		}
	}

	private void RefreshScores()
	{
		topScoreList = isTokenSet() ? FacebookPluginAndroid.GetScores() : null;
	}

	// Slows the game down, takes a screenshot and offers to share it (friendId: the friend to tag, may be null)
	public void RequestScreenshotAndPost(string friendId)
	{
		// Skipped when ScreenShotOnce is already set, a dialog is open, or the player opted out.
		// An unset key reads 1, which allows sharing. It is also skipped when the game is paused.
		if (ScreenShotOnce || dialogState != DialogState.None || PlayerPrefs.GetInt(FB_NEVER_SHARE_CONTENT, 1) == 0)
			return;
		if (ApplicationManager.Instance == null || ApplicationManager.Instance.isPaused())
			return;
		ScreenShotOnce = true;
		tagFriendId = friendId;
		dialogState = DialogState.SlowingDown;
		ApplicationManager.Instance.pauseforScreenshot(OnAppReadyForScreenshot, SLOWDOWN_TIME);
	}

	private void OnAppReadyForScreenshot()
	{
		screenshot = new Texture2D(Screen.width, Screen.height);
		// Reads the whole screen into the new texture.
		screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenshot.Apply();
		loginFailed = false;
		// Signed-in players go straight to Share; others see Login first.
		dialogState = isTokenSet() ? DialogState.Share : DialogState.Login;
	}

	void OnGUI()
	{
		if (dialogState == DialogState.Login)
		{
			if (loginMenu == null) loginMenu = new FacebookLoginMenu(Skin());
			LoginMenuEnum option = loginMenu.Paint();
			if (loginFailed)
				loginMenu.PaintConnectionError();
			if (option == LoginMenuEnum.Login)
			{
				// A failed sign-in keeps the Login menu open with the connection error shown.
				loginFailed = !Login();
				if (!loginFailed) dialogState = DialogState.Share;
			}
			else if (option == LoginMenuEnum.CloseMenu)
				CloseDialog();
		}
		else if (dialogState == DialogState.Share)
		{
			if (shareMenu == null) shareMenu = new FacebookShareMenu(Skin());
			ShareMenuEnum option = shareMenu.Paint();
			if (option == ShareMenuEnum.PostTrickShot || option == ShareMenuEnum.PostTrickShotWithTag)
				FacebookPluginAndroid.PostPhoto(screenshot.EncodeToPNG(), SHARE_CAPTION, option == ShareMenuEnum.PostTrickShotWithTag ? tagFriendId : null);
			if (option != ShareMenuEnum.None)
				CloseDialog();
		}
	}

	private GUISkin Skin()
	{
		return FacebookSkin != null ? FacebookSkin : GUI.skin;
	}

	private void CloseDialog()
	{
		dialogState = DialogState.None;
		screenshot = null;
		// The resume uses the same SLOWDOWN_TIME as the pause.
		ApplicationManager.Instance.resumeAfterScreenshot(SLOWDOWN_TIME);
	}
}
