using UnityEngine;

/// <summary>
/// This class represents the pause menu displayed while game is 
/// paused
/// </summary>
public class PauseMenu: HudMenu<LevelManager.MenuResult> {
	
	#region class costants
	public const string PAUSE_FOLDER = "Images/Popup/Pause/";
	public const string PAUSE_IMAGE = "Images/Popup/popup_sign_bg";
	
	#endregion
	
	#region fields
	
	//Rect to draw the background panel
	private Rect backgroundRect;
	//Rect to draw the pause image
	private Rect imageRect;
	//Rect to draw the back button
	private Rect backBtnRect;
	//Rect to draw the goal button
	private Rect goalBtnRect;
	//Rect to draw the reset button
	private Rect resetBtnRect;
	//Rect to draw the menu button
	private Rect menuBtnRect;
	//Rect to draw the sound sign
	private Rect soundBtnRect;
	//Rect to draw the ad
	private Rect adRect;
	//Rect to draw the pause label
	private Rect pauseLabelRect;
	//texture to load the loaded ad's image from TK directory
	private Texture2D AdTexture = null;
	//texture to load the border frame
	private Texture2D borderFrameTexture;
	//Ad type we're displaying on this session
	private LevelManager.AdType adType;

	//Width of the screen
	private int screenWidth;
	//Height of the screen
	private int screenHeight;
	
	//Flag to determine if sound is enabled
	private bool soundEnable;

	//Flag to show/hide buttons, right now we need to hide buttons to avoid accidentally
	// clicking on buttons when closing the Promotion Window.
	private bool showButtons = true;
	
	#endregion
	
	/**
	 * Default constructor
	 */
	public PauseMenu(GUISkin skin): base(skin){
			
	}
	
	#region properties
	
	public bool SoundEnable{
		get{return this.soundEnable;}
		set{soundEnable = value;}
	}
	
	#endregion
	
	#region methods
	/// <summary>
	/// Lays out for the full screen and shows all buttons.
	/// </summary>
	public void Initialize() {
		Initialize(Screen.width, Screen.height, true);
	}
	
	/// <summary>
	/// Order matters here. LoadTexture must run before InitializeGUIElements, which sizes the frame
	/// from borderFrameTexture. InitializeGUIElements also sets adType, which the promotion check
	/// below reads.
	/// </summary>
	public void Initialize(int width, int height, bool showButtons) {
		screenWidth = width;
		screenHeight = height; 
		this.showButtons = showButtons;
		LoadTexture();
		InitializeGUIElements();
		
		//register for promo listener only if we're showing promo ads
		if (adType == LevelManager.AdType.Promotion)
		{	
			// The listener is only added for promotion ads. FlushTexture removes it, so a menu
			// closed through a button gets no more texture updates.
			RegisterPromoListener();
			//Request the promo level texture
			PromoManager.Instance.GetLevelTexture();
		}
	}
	
	/**
	 * This method initializes Gui elements present in this HudMenu
	 */
	private void InitializeGUIElements(){
		//Create the background panel
		backgroundRect = new Rect(0, 0,screenWidth, screenHeight);
		
		// Update pause menu texture and calculate the image with proportional to screen sizeaspect
		GUIStyle pauseImageStyle = skin.GetStyle("PauseImage");
		pauseImageStyle.normal.background = borderFrameTexture;
		// Every rect below multiplies its texture size, and its offset from the frame's top-left,
		// by this one factor. That keeps all elements in place on the frame. For example, with a
		// scale of 0.5 the back button sits 150 pixels below the frame top.
		float ImageScale = UpdateImageScale(pauseImageStyle.normal.background.width,
		                                    pauseImageStyle.normal.background.height,
		                                    screenWidth, screenHeight);
		
		float imageWidth = pauseImageStyle.normal.background.width * ImageScale;
		float imageHeight = pauseImageStyle.normal.background.height * ImageScale;
		// Centers the frame on screen. An 800-wide screen with a 600-wide scaled frame gives x =
		// 100.
		imageRect = new Rect((screenWidth - imageWidth)/2, 
		                     (screenHeight- imageHeight)/2, 
		                     imageWidth, 
		                     imageHeight);
		
		// Calculate the pause label rect
		GUIStyle pauseLabelStyle = skin.GetStyle("PauseLabel");
		float pauseLabelWidth = pauseLabelStyle.normal.background.width * ImageScale;
		float pauseLabelHeight = pauseLabelStyle.normal.background.height * ImageScale;
		// Offsets such as 183 and 150 are in unscaled frame-texture pixels.
		pauseLabelRect = new Rect(imageRect.x + (183.0f*ImageScale), 
		                          imageRect.y + (150.0f*ImageScale), 
		                          pauseLabelWidth, 
		                          pauseLabelHeight);
		
		// Calculate the back button rect
		GUIStyle backBtnStyle = skin.GetStyle ("BackButton");
		float backBtnWidthScale = backBtnStyle.normal.background.width * ImageScale;
		float backBtnHeightScale = backBtnStyle.normal.background.height * ImageScale;
		// Buttons are centered horizontally on the frame and stacked at unscaled offsets 300, 375,
		// 445 and 518.
		backBtnRect = new Rect(imageRect.center.x - backBtnWidthScale/2, 
		                       imageRect.y + (300.0f*ImageScale), 
		                       backBtnWidthScale, 
		                       backBtnHeightScale);
		
		// Calculate the goal button rect
		GUIStyle goalBtnStyle = skin.GetStyle ("GoalButton");
		float goalBtnWidthScale = goalBtnStyle.normal.background.width * ImageScale;
		float goalBtnHeightScale = goalBtnStyle.normal.background.height * ImageScale;
		goalBtnRect = new Rect(imageRect.center.x - goalBtnWidthScale/2, 
		                       imageRect.y + (375.0f*ImageScale), 
		                       goalBtnWidthScale, 
		                       goalBtnHeightScale);
		
		// Calculate the reset button rect
		GUIStyle resetBtnStyle = skin.GetStyle ("ResetButton");
		float resetBtnWidthScale = resetBtnStyle.normal.background.width * ImageScale;
		float resetBtnHeightScale = resetBtnStyle.normal.background.height * ImageScale;
		resetBtnRect = new Rect(imageRect.center.x - resetBtnWidthScale/2, 
		                        imageRect.y + (445.0f*ImageScale), 
		                        resetBtnWidthScale, 
		                        resetBtnHeightScale);
		
		// Calculate the menu button rect
		GUIStyle menuBtnStyle = skin.GetStyle ("MenuButton");
		float menuBtnWidthScale = menuBtnStyle.normal.background.width * ImageScale;
		float menuBtnHeightScale = menuBtnStyle.normal.background.height * ImageScale;
		menuBtnRect = new Rect(imageRect.center.x - menuBtnWidthScale/2, 
		                       imageRect.y + (518.0f*ImageScale), 
		                       menuBtnWidthScale, 
		                       menuBtnHeightScale);
		
		// Calculate the sound sign rect
		GUIStyle soundBtnStyle = skin.GetStyle ("EnableSoundButton");
		float soundBtnWidthScale = soundBtnStyle.normal.background.width * ImageScale;
		float soundBtnHeightScale = soundBtnStyle.normal.background.height * ImageScale;
		// This one is measured from the frame's right edge instead of its left.
		soundBtnRect = new Rect(imageRect.xMax - (207.0f*ImageScale), 
		                        imageRect.y + (340.0f*ImageScale), 
		                        soundBtnWidthScale, 
		                        soundBtnHeightScale);
		
		//always load the ad texture from the texture keeper (it could be in-house or promo level)
		AdTexture = LevelManager.Instance.getAdTexture(false);
		// adType is read right after the texture so the two match.
		this.adType = LevelManager.Instance.getCurrentAdType();
		// The ad rect takes its size from the texture held at this moment. A texture later swapped
		// in by UpdateTexture is drawn in this same rect.
		float adWidthScale = AdTexture.width * ImageScale;
		float adHeightScale =  AdTexture.height * ImageScale;
		adRect = new Rect(imageRect.x + (129.0f*ImageScale),
		                  imageRect.y + (574.0f*ImageScale),
		                  adWidthScale,
		                  adHeightScale);
	}
	
	/// <summary>
	/// Runs on every GUI pass. Returns None unless a control was clicked during this pass.
	/// </summary>
	public override LevelManager.MenuResult OnPaint() {
		// Menu results
		LevelManager.MenuResult menuResult =  LevelManager.MenuResult.None;
		// Set menu skin
		
		GUI.skin = skin;
		
		// Draw background
		GUI.Box(backgroundRect, string.Empty, "BackgroundPanel");
		// Draw pause page
		GUI.Box(imageRect, string.Empty, "PauseImage");
		// Draw pause label
		GUI.Box(pauseLabelRect, string.Empty, "PauseLabel");
		
		//We don't show buttons just to avoid problems when closing the 
		// promotion window, given that glitching in this buttons cause false positive.
		if (showButtons)
		{
			// Draw back button
			if (GUI.Button(backBtnRect, string.Empty, "BackButton")) {
				// Resume the game
				menuResult = LevelManager.MenuResult.Resume;
				//also set texture flush response here
				adType = LevelManager.Instance.getCurrentAdType();
				// adType is read again before flushing, because FlushTexture uses it to decide
				// whether the ad texture is freed.
				FlushTexture();
			}
			// Draw goal button
			if (GUI.Button(goalBtnRect, string.Empty, "GoalButton")) {
				// Show the tip window
				menuResult = LevelManager.MenuResult.ShowTipWindow;
				adType = LevelManager.Instance.getCurrentAdType();
				FlushTexture();
			}
			// Draw reset button
			if (GUI.Button(resetBtnRect, string.Empty, "ResetButton")) {
				//no need for setting texture flush here, just wipe it
				// Retry the level
				menuResult = LevelManager.MenuResult.Retry;
				// Relies on the adType read when the menu was laid out.
				FlushTexture();
			}
			// Draw the menu button
			if (GUI.Button(menuBtnRect, string.Empty, "MenuButton")) {
				menuResult = LevelManager.MenuResult.MainMenu;
				//no need for setting texture flush here, just wipe it
				FlushTexture();
			}
			// Draw the sound button
			if(soundEnable) {
				// The button shows the current state, and clicking returns the opposite setting.
				// soundEnable itself is not changed here.
				if (GUI.Button(soundBtnRect, string.Empty, "EnableSoundButton")) {
					menuResult = LevelManager.MenuResult.DisableSound;
				}
			} else {
				if (GUI.Button(soundBtnRect, string.Empty, "DisableSoundButton")) {
					menuResult = LevelManager.MenuResult.EnableSound;
				}
			}
		}
		
		// In-house ad button
		GUIStyle adBtnStyle = skin.GetStyle ("AdButton");
		// The style is pointed at AdTexture on every pass, so a texture replaced by UpdateTexture
		// shows on the next draw.
		adBtnStyle.normal.background = AdTexture;
		// The ad button is drawn even while the other buttons are hidden.
		if (GUI.Button(adRect, string.Empty, "AdButton")) {
			// Track in-house click
			FlurryManager.Instance.TrackEvent("InHouseAd_Clicked");
			if (adType == LevelManager.AdType.ToadEscape) { //Tracking specific ad
				FlurryManager.Instance.TrackEvent("ToadEscapeAd_Clicked");
				if(ApplicationManager.Instance.isGooglePlayBuild()){
					Application.OpenURL ("https://play.google.com/store/apps/details?id=com.ralmetec.toadescapelite");
				}else{
					Application.OpenURL ("http://www.amazon.com/Dream-Apps-Lab-Toad-Escape/dp/B007RQK6YA/ref=sr_1_4?ie=UTF8&qid=1333972490&sr=8-4");
				}
			} else if (adType == LevelManager.AdType.ToadRun) {
				FlurryManager.Instance.TrackEvent("ToadRun_Ad_Clicked");
				Application.OpenURL ("http://www.ralmetec.com");
			} else if (adType == LevelManager.AdType.GoldenBall) {
				FlurryManager.Instance.TrackEvent("GoldenBall_Ad_Clicked");
				// The result stays None so the menu stays open. A purchase is requested only when
				// the IAP manager exists and is enabled.
				menuResult = LevelManager.MenuResult.None;
				
				if (IAPManager.Instance && IAPManager.Instance.IsIAPEnabled)
				{
					IAPManager.Instance.PurchaseProduct("trickyshot.store.bundleskip");
				}
			} else if (adType == LevelManager.AdType.Promotion) {
				FlurryManager.Instance.TrackEvent("Promotion_Level_Clicked");
				Application.OpenURL (PromoManager.Instance.GetPromoUrl());
			} else {
				Application.OpenURL ("http://www.ralmetec.com");
			}
		}
		// Clears the global skin so later GUI code is not drawn with this menu's skin.
		GUI.skin = null;
		return menuResult;
	}
	
	private void LoadTexture()
	{
		//load the texture for the border frame, this one will remain forever due to the fact
		//that will be reused
		borderFrameTexture = Resources.Load(PAUSE_IMAGE, typeof(Texture2D)) as Texture2D;
	}
	
	/// <summary>
	/// Called by every button that leaves the menu. Afterwards AdTexture and borderFrameTexture are
	/// null until Initialize runs again.
	/// </summary>
	private void FlushTexture()
	{
		UnregisterPromoListener();

		//ad texture is resued as well, only free it is we're showing in-house promos
		if (adType != LevelManager.AdType.Promotion) {
			// Promotion textures are not freed here; only the reference is dropped.
			LevelManager.Instance.freeAdTexture(AdTexture);
		}
		//free reference
		AdTexture = null;
		//and free the assets from the border frame
		if (borderFrameTexture != null){
			// The next Initialize loads the frame again through LoadTexture.
			Resources.UnloadAsset(borderFrameTexture);
			borderFrameTexture = null;
		}
	}
	
	#region promo methods
	/**
	 * Registers as a promo manager callback
	 * */
	private void RegisterPromoListener()
	{
		PromoManager.Instance.OnPromoLevelReady += UpdateTexture;
	}
	
	/**
	 * Unregister as a promo manager callback
	 * */
	private void UnregisterPromoListener()
	{
		PromoManager.Instance.OnPromoLevelReady -= UpdateTexture;
	}
	
	public void UpdateTexture(Texture2D fileTexture)
	{
		// A texture that arrives after FlushTexture has nulled AdTexture is ignored.
		if (AdTexture != null) //only update if it's not nulled already
		{
			AdTexture = fileTexture;
		}
	}
	#endregion
	#endregion
}
