using UnityEngine;

/// <summary>
/// Class that is responsible for controlling flow of game
/// To be used as a singleton
/// </summary>
public class LevelManager : MonoBehaviour, Level.Observer {
	
	// Enum defining level sets
	public enum LevelSet {
		/// <summary>
		/// The values 0 and 1 index LevelSelectorController's per-set arrays.
		/// </summary>
		One,
		Two
	}
	
	public enum AdType {
		/// <summary>
		/// These numbers form the ad texture paths "Images/Ads/ad" + value. MaxAdType is the count
		/// and is never drawn.
		/// </summary>
		TrickyShot = 0,
		BotaoEC,
		ToadEscape,
		ToadRun,
		GoldenBall,
		Promotion,
		MaxAdType
	}
	
	public enum MenuResult {
		None = 0,
		Next,
		Retry,
		Skip,
		SkipBuy,
		MainMenu,
		Pause,
		Resume,
		EnableSound,
		DisableSound,
		CloseTipWindow,
		ShowTipWindow
	}
	
	private enum GUIStateEnum {
		None = 0,
		InitLevelTip,
		ShowLevelTip,
		MainMenu,
		Loading
	}
	
	// Preference keys
	private const string LAST_PLAYED_LEVEL_KEY = "LAST_PLAYED_LEVEL";
	/// <summary>
	/// These are saved-game keys; renaming one loses the value stored under it.
	/// </summary>
	private const string LAST_PLAYED_LEVEL_NAME_KEY = "LAST_PLAYED_LEVEL_NAME";
	private const string HIGHEST_PLAYED_LEVEL_KEY = "HIGHEST_PLAYED_LEVEL";
	private const string HIGHEST_PLAYED_LEVEL_SET2_KEY = "HIGHEST_PLAYED_LEVEL_SET2";
	/// <summary>
	/// The scene index is appended to this prefix, for example HIGH_SCORE_VALUE_5.
	/// </summary>
	private const string HIGH_SCORE_VALUE_KEY = "HIGH_SCORE_VALUE_";
	
	private float loadingImageScale = 1.0f;
	
	// level Failed or Success sounds
	private AudioClip failAudio;
	private AudioClip successAudio;
    private AudioClip goldenBallActivatedAudio;
	private AudioSource statusAudioSource;
	
	
	public int plusSignFrames = 100;
	
	// Custom GUI
	public GUISkin ScreenSkin;
	public GUISkin SuccessSkin;
	public GUISkin FailedSkin;
	public GUISkin HudSkin;
	public GUISkin PauseSkin;
	public GUISkin LevelTipSkin;
	
	// Screens
	public string MainMenu = "main_menu";
	/// <summary>
	/// These must equal the names Scenes registers, because OnLevelWasLoaded compares
	/// loadedLevelName against them.
	/// </summary>
	public string Credits = "credits";
	public string Store = "store";
	
	private Texture2D loadingTexture;
	private Texture2D loadingAssetTexture;
	
	private float loadingGUIRotation;
	
	// The first level of the game (This is used to skip scenes without controller)
	public int StartLevel;
	private int Set2StartLevelID;
	
	// Current level and managers
	private Level CurrentLevel;
	private LevelDoneMenu doneMenu;
	private LevelMenu levelMenu;
	private PauseMenu pauseMenu;
    private LevelTipMenu levelTipMenu;
	
	/// <summary>
	/// UpdateScore clamps scores to this value, so 1200 becomes 999.
	/// </summary>
	public int scoreMaxLimit = 999;
	
	/// <summary>
	/// Level.Observer
	/// </summary>
	void Level.Observer.LevelStarted()
	{
		// Reset score when new level starts
		TotalScore = 0f;
	}
	
	/// <summary>
	/// Level.Observer
	/// </summary>
	void Level.Observer.LevelDone(Level.LevelPlayState playState)
	{
		// Only mark as done if level was successful
		if(playState == Level.LevelPlayState.Complete)
		{
			// On success the done menu waits SuccessNotificationTime; on failure it opens on the
			// next Invoke tick.
			doneMenu.SetVictory(CurrLevelIdx, true);
			
			// Invoke calls EnableMenu by name, so the method must keep that name. ResetLevel and
			// GotoMainMenu cancel it while it is pending.
			Invoke("EnableMenu", CurrentLevel.SuccessNotificationTime);
		}
		else
		{
			doneMenu.SetVictory(CurrLevelIdx, false);
			
			Invoke("EnableMenu", 0f);
		}
	}
	
	/// <summary>
	/// Level.Observer
	/// </summary>
	void Level.Observer.ScoreChanged(int score)
	{
		// The value passed in is the running total, so it replaces TotalScore rather than adding
		// to it.
		UpdateScore(score);
	}
	
	/// <summary>
	/// Level.Observer
	/// </summary>
	void Level.Observer.TrickShot(int score)
	{
		UpdateScore(score);
		
		// Update HUD to show plus points
		levelMenu.ShowPlusPanel(plusSignFrames);
	}
	
	/// <summary>
	/// Level.Observer
	/// </summary>
	void Level.Observer.LoadCompleted(int levelIdx)
	{
		ApplicationManager.Instance.RestartTimeScale();
		
		if(AudioManager.Instance.IsSoundEnabled())
			statusAudioSource.Stop();
	}
	
	#region Variables and Properties
	
	// Point required to change level set
	int PointsToUnlockSet2 = 1000;
	
	// Makes object persistent across every level
	public bool makePersistent = true;
	
	// Static instance
	private static LevelManager instance;
	
	private GUIStateEnum guiState;
	
	// ad type
	private AdType currentAdType;
	
	// Show done menu
	bool ShowMenu;
	
	// Pause Game
	bool PauseGame;
	
	// Camera controller
	CameraController CameraControl;
	
	// show toad escape ad
	bool IsToadEscapeAd;

	// Holds current level index
	int CurrLevelIdx;
	
	// Accumulated score
	float TotalScore;

	#endregion
	
	#region Instance Methods
	
	public static LevelManager Instance {
		get {
			return instance;
        }
    }

	void Awake()
	{
		// Only the first instance becomes Instance and runs Init; later copies change neither.
		if(!Instance)
		{
			instance = this;
            if (makePersistent)
                DontDestroyOnLoad(instance.gameObject);
			Init();
		}
	}
	
	void Init()
	{
		// With StartLevel 2 this gives 37, the scene LevelItem treats as set two's first.
		Set2StartLevelID = 35 + StartLevel;
	}

	// Use this for initialization
	void Start ()
	{
		// ScreenSkin and LevelTipSkin are kept as given; the other four are replaced by localized
		// versions.
		SuccessSkin = Strings.LoadLocalizedResource(SuccessSkin) as GUISkin;
		FailedSkin = Strings.LoadLocalizedResource(FailedSkin) as GUISkin;
		PauseSkin = Strings.LoadLocalizedResource(PauseSkin) as GUISkin;
		HudSkin = Strings.LoadLocalizedResource(HudSkin) as GUISkin;
		
		// Do not destroy on load, in order to keep single instance
		DontDestroyOnLoad(transform.gameObject);
		
		// All menu windows
		doneMenu = new LevelDoneMenu(ScreenSkin, FailedSkin, SuccessSkin);
		levelMenu = new LevelMenu(HudSkin);
		pauseMenu = new PauseMenu(PauseSkin);
        levelTipMenu = new LevelTipMenu(LevelTipSkin);
		
		PauseGame = false;
		
		statusAudioSource = audio;
		failAudio = (AudioClip)Resources.Load("Sounds/level_fail");
		successAudio = (AudioClip)Resources.Load("Sounds/level_success");
        goldenBallActivatedAudio = (AudioClip) Resources.Load("Sounds/golden_effect");
		
		// Load main menu scene
		Application.LoadLevel(MainMenu);
	}
	
	// Update is called once per frame
	void Update ()
	{	}

	public void LoadLevel(int levelIdx)
	{
		// The loading screen is skipped for menus and credits. Credits must be the second-to-last
		// scene for this test to hold.
		if(levelIdx > StartLevel && levelIdx != Application.levelCount - 2)//-2 meaning Credits
		{
			// Compute some variables concerning the image scaling
			loadingImageScale = HUDUtils.DetermineImageScale(1024, 768, Screen.width, Screen.height);
			loadingGUIRotation = 0f;
			
			loadingTexture = Resources.Load("Images/SplashScreen/loading") as Texture2D;
			loadingAssetTexture = Resources.Load("Images/SplashScreen/loading_asset") as Texture2D;
			
			guiState = GUIStateEnum.Loading;
		}
		
		PauseGame = false;
		
		Application.LoadLevel(levelIdx);
		
		// Application.LoadLevel completes at the end of the frame, so CurrLevelIdx is already set
		// when OnLevelWasLoaded runs.
		CurrLevelIdx = levelIdx;
	}
	
	/// <summary>
	/// Method called when new scene loaded
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		// Scenes up to StartLevel are menus with no LevelObject and need no level setup.
		if(level <= StartLevel) 
			return;
		
		if(Application.loadedLevelName == Credits)
		{
			handleCreditsScreen();
			return;
		}
		else if(Application.loadedLevelName == Store)
		{
			handleStoreScreen();
			return;
		}
		
		// Get score for this level
		levelMenu.Initialize(GetHighScore(level).ScoreValue);
		// Check if sound is on or off and recover it
		pauseMenu.SoundEnable = IsSoundEnabled();
			
		// Every scene above StartLevel other than credits and store must contain an object tagged
		// LevelObject.
		GameObject levelObject = GameObject.FindGameObjectWithTag("LevelObject");
		CurrentLevel = levelObject.GetComponent<Level>();
			
		if(CurrentLevel != null)
			CurrentLevel.SetObserver(this);
			
		RestoreSoundVolume(); // Restore sound volume for new scene
		
		if(guiState == GUIStateEnum.Loading && loadingTexture != null)
		{
			loadingGUIRotation = 0f;
			
			Resources.UnloadAsset(loadingTexture);
			Resources.UnloadAsset(loadingAssetTexture);
			loadingAssetTexture = null;
			loadingTexture = null;
		}
		
		guiState = GUIStateEnum.None;
			
		string levelName = Application.loadedLevelName;
		// The tip opens only when the level differs from the last one the tip menu held. Retries
		// skip it, and resuming sets LevelName in advance so the tip is not shown again.
		if(levelTipMenu.LevelName != levelName)
		{
			// Player load another level, reset level tips
			levelTipMenu.Initialize(levelName);
			
			if(levelTipMenu.LevelHasTexture())
				guiState = GUIStateEnum.InitLevelTip;
		}
        //Store progress as a bookmark
        StoreLastPlayedLevel(level, levelName);
		// The flag is cleared on every level load.
		if (FacebookManager.Instance != null)
			FacebookManager.Instance.ScreenShotOnce = false;
	}
	
	/// <summary>
	/// Stop current level
	/// </summary>
	public void KillCurrentLevel()
	{
	}
	
	void OnGUI()
	{

		// The done menu takes priority over the pause menu, which takes priority over guiState.
		if(ShowMenu)
		{
			// Paint done menu
			HandleDoneMenu();
		}
		else if(PauseGame)
		{
			HandlePauseMenu();
		}
		else
		{
			switch(guiState)
			{
			case GUIStateEnum.InitLevelTip:
				// The game is paused in one frame only, then the state moves on to showing the
				// tip.
				ApplicationManager.Instance.PauseGame(); // Pause game, for level tip stays...
				guiState = GUIStateEnum.ShowLevelTip;
				break;
			case GUIStateEnum.ShowLevelTip:
				HandleLevelTipMenu();
				break;
			case GUIStateEnum.MainMenu:
				break;
			case GUIStateEnum.Loading:
				
				// The rotation grows by 90° per second and wraps at 360.
				loadingGUIRotation += 90f * Time.deltaTime;
				loadingGUIRotation %= 360f;
				
				if(loadingTexture != null)
				{
					GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), loadingTexture, ScaleMode.StretchToFill);
				
					float newHeight = loadingAssetTexture.height * loadingImageScale;
					float newWidth = loadingAssetTexture.width * loadingImageScale;
					
					Matrix4x4 matrix = GUI.matrix;
					
					// The integer division snaps the angle to 0 or 180, for example 200 becomes
					// 180, so the image flips every 2 seconds.
					float angle = ((int) loadingGUIRotation / 180) * 180.0f;
					GUIUtility.RotateAroundPivot(angle, new Vector2(Screen.width / 2.0f, Screen.height / 2.0f));
					
					GUI.DrawTexture(new Rect(Screen.width / 2.0f - newWidth / 2.0f, 
						Screen.height / 2.0f - newHeight / 2.0f, newWidth, newHeight), loadingAssetTexture, ScaleMode.ScaleAndCrop);
					
					// Restoring the matrix keeps GUI drawn afterwards from being rotated.
					GUI.matrix = matrix;
				}
				
			break;
			default:
				HandleDefaultMenu();
			break;
			}
		}
	}
	
	/// <summary>
	/// Handle done menu click
	/// </summary>
	MenuResult HandleDoneMenu()
	{
		// Update done window
		MenuResult result = doneMenu.Paint();
		
		switch(result)
		{
		case MenuResult.Next:
			GotoNextLevel();
			break;
		case MenuResult.Retry:
			ResetLevel();
			break;
		case MenuResult.MainMenu:
			GotoMainMenu();
			break;
		}
		
		return result;
	}
	
	MenuResult HandlePauseMenu()
	{
		// Update pause window
		MenuResult result = pauseMenu.Paint();
		
		switch(result)
		{
		case MenuResult.Retry:
			ResetLevel();
			break;
		case MenuResult.ShowTipWindow:
			ShowTipMenu();
			break;
		case MenuResult.Resume:
			ResumeGame();
			break;
		case MenuResult.EnableSound:
			EnableSound();
			break;
		case MenuResult.DisableSound:
			DisableSound();
			break;
		case MenuResult.MainMenu:
			GotoMainMenu();
			break;
		}
		
		return result;
	}
	
	MenuResult HandleDefaultMenu()
	{
		MenuResult result = levelMenu.Paint();
	
		switch(result)
		{
		case MenuResult.Retry:
			ResetLevel();
			break;
		case MenuResult.Pause:
			PauseLevel();
			break;
		case MenuResult.Skip:
			SkipLevel();
			break;
		case MenuResult.SkipBuy:
			BuySkipLevel();
			break;
		}
		
		return result;
	}
	
	MenuResult HandleLevelTipMenu()
	{
		MenuResult result = levelTipMenu.Paint();
		
		switch(result)
		{
		case MenuResult.CloseTipWindow:
			ApplicationManager.Instance.ResumeGame();
			guiState = GUIStateEnum.None;
			break;
		}
		
		return result;
	}
	#region Level Flow Control
	/// <summary>
	/// Goto previous level
	/// </summary>
	public void GotoPreviousLevel()
	{
		// At or below StartLevel the index wraps to the last scene.
		if(CurrLevelIdx >= StartLevel + 1)
			LoadLevel(--CurrLevelIdx);
		else
			LoadLevel(Application.levelCount - 1);
	}
	
	/// <summary>
	/// Goto next level
	/// </summary>
	public void GotoNextLevel()
	{
		ShowMenu = false;
		
		// From the last scene the index wraps back to the main menu.
		if(CurrLevelIdx < Application.levelCount - 1)
			LoadLevel(++CurrLevelIdx);
		else
			LoadLevel(StartLevel);
	}
	
	/// <summary>
	/// Reload current list
	/// </summary>
	public void ResetLevel()
	{
		ShowMenu = false;
		// Cancelling a pending EnableMenu keeps the done menu from opening in the reloaded level.
		CancelInvoke();
		LoadLevel(CurrLevelIdx);
	}
	
	#endregion
	
	#region Level Functions
	
	/// <summary>
	/// Pause the game if it's playing
	/// </summary>
	public void PauseLevel()
	{
		ApplicationManager.Instance.PauseGame();
		
		PauseGame = true;
		
		// Initialize pause window
		pauseMenu.Initialize();
	}
	
	/// <summary>
	/// Skip level
	/// </summary>
	public void SkipLevel()
	{
		// Call the level helper method
		CurrentLevel.SkipLevelAction();
		
		// Activate golden effect on the ball
		Ball ball = (Ball) FindObjectOfType(typeof(Ball));
		// The golden effect needs a Ball component; without one the skip gives no effect or sound.
		if(ball != null)
		{
			ball.OnGoldenBallActivated();
            if (AudioManager.Instance && AudioManager.Instance.IsSoundEnabled())
            {
			    statusAudioSource.clip = goldenBallActivatedAudio;
			    statusAudioSource.Play();
            }
		}
	}
	
	public void BuySkipLevel()
	{ 
	}
	
	public void ResumeGame()
	{ 
		PauseGame = false;
		ApplicationManager.Instance.ResumeGame();
	}
	
	public void EnableSound()
	{
		pauseMenu.SoundEnable = true;
		AudioManager.Instance.EnableSound();
	}
	
	public void DisableSound()
	{
		pauseMenu.SoundEnable = false;
		AudioManager.Instance.DisableSound();
	}
	
	public void ShowTipMenu()
	{
		PauseGame = false;
		levelTipMenu.Initialize(Application.loadedLevelName);
		
		if(levelTipMenu.LevelHasTexture())
			guiState = GUIStateEnum.InitLevelTip;
	}
	
	public void RestoreSoundVolume()
	{
		AudioManager.Instance.RestoreSoundVolume();
	}
	
	public bool IsSoundEnabled()
	{
		return AudioManager.Instance.IsSoundEnabled();
	}
	#endregion
	
	
	#region Utility Functions
	/// <summary>
	/// Check and Update high score for current checked level
	/// </summary>
	/// <returns>
	/// returns true if new high score has been stored
	/// </returns>
	private bool CheckAndUpdateHighScore(float score)
	{
		bool storeHigh = false;
		
		// The score key is the loaded scene index, the same index OnLevelWasLoaded reads with.
		int level = Application.loadedLevel;
		HighScore highScore = GetHighScore(level);
		
		if(score > highScore.ScoreValue)
		{
			highScore.ScoreValue = score;
			SetHighScore(highScore);
			storeHigh = true;
			// Each new best reports the sum of every level's best.
			SocialManager.Instance.ReportScore(GetGlobalHighScore(), SocialManager.LeaderboardID);
		}
		return storeHigh;
	}
	
	private void EnableMenu()
	{
		ApplicationManager.Instance.PauseGame();
		
		// Determine victory
		if(doneMenu.IsVictory())
		{
			FlurryManager.Instance.TrackEvent("Level_" + Application.loadedLevelName + "_Completed");
			
			// Level succeeded, increment player level if needed
			int nextLevel = CurrLevelIdx + 1;
			// Retrieve highest stored level first
			if(nextLevel > RetrieveHighestPlayedLevel(GetLevelSet(nextLevel))){
				// The set of nextLevel decides which key is raised; winning scene 36 stores 37 in
				// set two's key.
				StoreHighestPlayedLevel(nextLevel);
			}
			// Check if a new high score was achieved
			if(CheckAndUpdateHighScore(TotalScore))
			{
				doneMenu.HighScore = true;
			}
			// Success sound
			statusAudioSource.clip = successAudio;
		}
		else
		{
			FlurryManager.Instance.TrackEvent("Level_" + Application.loadedLevelName + "_Failed");
			// Level failed sound
			statusAudioSource.clip = failAudio;
		}
		if (AudioManager.Instance.IsSoundEnabled())
			statusAudioSource.Play();
		
		// The score is shown for both victory and failure.
		doneMenu.LevelScore = TotalScore;
		
		ShowMenu = true;
	}
	
	/// <summary>
	/// Private helper to update score
	/// </summary>
	private void UpdateScore(int score)
	{
		if(score > scoreMaxLimit)
		{
			TotalScore = scoreMaxLimit;
		}
		else
		{
			TotalScore = score;
		}
		levelMenu.LevelScore = TotalScore;
	}
	
	/// <summary>
	/// Stores high score
	/// </summary>
	public void SetHighScore(int level, float highScore)
	{
		string key = HIGH_SCORE_VALUE_KEY + level;
		PlayerPrefs.SetFloat(key, highScore);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Stores high score
	/// </summary>
	public void SetHighScore(HighScore highScore)
	{
		SetHighScore(highScore.LevelNumber, highScore.ScoreValue);
	}
	
	/// <summary>
	/// Get high score for specific level
	/// </summary>
	public HighScore GetHighScore(int levelNumber)
	{
		string key = HIGH_SCORE_VALUE_KEY + levelNumber;
		// A missing key reads as 0, so unplayed levels count as 0.
		float value = PlayerPrefs.GetFloat(key, 0f);
		return new HighScore(levelNumber, value);
	}
	
	public System.Collections.Generic.List<HighScore> GetHighScores()
	{
		System.Collections.Generic.List<HighScore> scores = new System.Collections.Generic.List<HighScore>();
		
		// Every scene is counted, menus included; their keys are never written, so they read 0.
		for(int i = 0; i < Application.levelCount; i++)
		{
			scores.Add(GetHighScore(i));
		}
		
		return scores;
	}
	
	/// <summary>
	/// Return score high score
	/// </summary>
	public long GetGlobalHighScore()
	{
		long sum = 0;
		System.Collections.Generic.List<HighScore> highScores = GetHighScores();
		
		foreach(HighScore score in highScores) {
			// Each best is rounded before it is summed into a long.
			sum += Mathf.RoundToInt(score.ScoreValue);
		}
		
		return sum;
	}
			
	public bool EnabledMenu
	{
		set{
			levelMenu.Enabled = value;
		}
		get{
			return levelMenu.Enabled;
		}
	}
	#endregion

	#region Actions

	public void GotoMainMenu()
	{
		// Back to main menu
		CancelInvoke();
		// Pending menus are cancelled and time is restored before the menu scene loads.
		guiState = GUIStateEnum.MainMenu;
		ShowMenu = false;
		ApplicationManager.Instance.RestartTimeScale();
		ResumeGame();
		LoadLevel(StartLevel);
	}
	
	#endregion
	
	#region Persistance
	
	/// <summary>
	/// Store last played level as player preference for resume purpose
	/// </summary>
	/// <param name='level'>
	/// Level.
	/// </param>
	/// <param name='levelName'>
	/// Level name.
	/// </param>
	private void StoreLastPlayedLevel(int level, string levelName){
		//Remember last played level
		PlayerPrefs.SetInt(LAST_PLAYED_LEVEL_KEY,level);
		PlayerPrefs.SetString(LAST_PLAYED_LEVEL_NAME_KEY, levelName);
		PlayerPrefs.Save();
		
        //Player finished more difficult level - Adjust total levels
        if (level > RetrieveHighestPlayedLevel(GetLevelSet(level)))
        {
            // Loading a level also counts it as reached, unlocking it even without a win.
            StoreHighestPlayedLevel(level);
        }
	}
	/// <summary>
	/// Gets the 0 for level set 1 and 1 for level set 2, based on the level number
	/// </summary>
	/// <returns>
	/// Current level set.
	/// </returns>
	/// <param name='level'>
	/// Current level number.
	/// </param>
	public LevelSet GetLevelSet(int level)
	{
		// Scenes from Set2StartLevelID upward belong to set two.
		if(level >= Set2StartLevelID)
			return LevelSet.Two;
		
		return LevelSet.One;
	}
	
	/// <summary>
	/// Gets the last played level as stored in the player preferences.
	/// </summary>
	/// <returns>
	/// The last played level.
	/// </returns>
	public int RetrieveLastPlayedLevel(){
		return RetrieveLastPlayedLevel(true);
	}
	/// <summary>
	/// Gets the last played level - Obs: the returning value is relative to the total levels, i.e. ignores the menus if we
	/// set the ignoreMenu flag
	/// </summary>
	/// <returns>
	/// The last played level.
	/// </returns>
	/// <param name='ignoreMenus'>
	/// Flag to ignore starting menu levels thus returning higher index.
	/// </param>
	public int RetrieveLastPlayedLevel(bool ignoreMenus){
		// The default is the first level. With ignoreMenus, StartLevel is subtracted, so scene 3
		// becomes 1.
		int level = PlayerPrefs.GetInt(LAST_PLAYED_LEVEL_KEY, StartLevel + 1);
		if(ignoreMenus)
			level -= StartLevel;
		return level;
	}
	/// <summary>
	/// Records the highest played level private helper method.
	/// </summary>
	/// <param name='level'>
	/// Highest player played level (may ignore the menus.
	/// </param>
	private void StoreHighestPlayedLevel(int level)
	{
		if(GetLevelSet(level) == LevelSet.One)
			PlayerPrefs.SetInt(HIGHEST_PLAYED_LEVEL_KEY, level);
		else if(GetLevelSet(level) == LevelSet.Two)
			PlayerPrefs.SetInt(HIGHEST_PLAYED_LEVEL_SET2_KEY, level);
        
        PlayerPrefs.Save();
	}
	/// <summary>
	/// Gets the highest played level in the given level set
	/// </summary>
	/// <returns>
	/// The highest played level.
	/// </returns>
	/// <param name='levelSet'>
	/// Level set From where to retrieve the level number.
	/// </param>
	public int RetrieveHighestPlayedLevel(LevelSet levelSet)
	{
		int level = -1;
		
		if(levelSet == LevelSet.One)
			level = PlayerPrefs.GetInt(HIGHEST_PLAYED_LEVEL_KEY, StartLevel + 1);
		else if(levelSet == LevelSet.Two)
			level = PlayerPrefs.GetInt(HIGHEST_PLAYED_LEVEL_SET2_KEY, Set2StartLevelID);
		
		return level;
	}
	
	/// <summary>
	/// Determine if level is blocked, based on earlier stored information
	/// </summary>
	public bool LevelBlocked(int level)
	{
		if(level == Set2StartLevelID)
		{
			// level - 1 lies in set one, so this reads set one's highest reached level.
			int unblocked = RetrieveHighestPlayedLevel(GetLevelSet(level - 1));
			long globalHigh = GetGlobalHighScore();
			
			// Blocked only while the total best is under 1000 and set one's highest reached is
			// below Set2StartLevelID - 1. Reaching scene 36 alone opens 37.
			return (globalHigh < PointsToUnlockSet2 && unblocked < Set2StartLevelID - 1);
		}
		
		int unblockedInSet = RetrieveHighestPlayedLevel(GetLevelSet(level));
		// Any other level is blocked when it lies above the highest level reached in its set.
		return (level > unblockedInSet);
	}
	
	/// <summary>
	/// Resumes the on last played level - Load level
	/// </summary>
	public void ResumeOnLastPlayedLevel()
	{
		int level = PlayerPrefs.GetInt(LAST_PLAYED_LEVEL_KEY, StartLevel + 1);
		string levelName = PlayerPrefs.GetString(LAST_PLAYED_LEVEL_NAME_KEY, string.Empty);
		
		levelTipMenu.LevelName = levelName;
		
		LoadLevel(level);
	}
	#endregion
	
	#region Screen controllers
	
	/// <summary>
	/// Handles the credits screen
	/// </summary>
	void handleCreditsScreen()
	{
		// Back to main menu
		guiState = GUIStateEnum.MainMenu;
		ShowMenu = false;
		ResumeGame();
	}
	
	/// <summary>
	/// Handles the store screen
	/// </summary>
	void handleStoreScreen()
	{
		// Back to main menu
		guiState = GUIStateEnum.MainMenu;
		ShowMenu = false;
		ResumeGame();
	}
	#endregion
	
	// ---------
	// Interface for AdCross
	// --------
	
	/// <summary>
	/// Gets the ad texture for this level.
	/// </summary>
	/// <returns>
	/// The ad texture.
	/// </returns>
	public Texture2D getAdTexture(bool goldenWeighted)
	{
		// The integer overload excludes the upper bound, so index is 0 to 5 and never MaxAdType.
		int index = Random.Range(0,(int)AdType.MaxAdType);
        //write here the preferred ads for golden ball levels
        if (goldenWeighted && Random.Range(0.0f,1.0f) <= 0.6f)
        {
            index = (int)AdType.GoldenBall;
        }
        
		currentAdType = (AdType)index;
		Texture2D texture;
        if (index == (int)AdType.Promotion)
        {
            // Promotion has no texture of its own and shows the TrickyShot one at index 0.
            texture = Resources.Load("Images/Ads/ad" + (int)AdType.TrickyShot) as Texture2D;
        }
        else if (index == (int)AdType.GoldenBall)
        {
            // Only the GoldenBall ad is loaded in a localized version.
            texture = Strings.LoadLocalizedResource("Images/Ads/ad" + index, typeof(Texture2D)) as Texture2D;
        }
        else
        {
            texture = Resources.Load("Images/Ads/ad" + index) as Texture2D;
        }
		
		return texture;
	}
	
	public AdType getCurrentAdType()
	{
		return currentAdType;
	}
	
	public void freeAdTexture(Texture2D texture)
	{
		if(texture != null)
			Resources.UnloadAsset(texture);
	}
	
	/// <summary>
	/// Launch ad store
	/// </summary>
	public void LaunchPlatformStore()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.ralmetec.trickyshot");
	}
	#endregion
}
