using UnityEngine;

//
// UI for the level done screen
//
public class LevelDoneMenu : HudMenu<LevelManager.MenuResult> {
    // private variables
    private LevelManager.MenuResult result;

    private bool Victory = false;           // were we successful
    private GUISkin failedSkin;             // the skin to use when we failed
    private GUISkin successSkin;            // the skin to use when we suceeded
    private GUISkin screenSkin;             // the skin to use for the background

    private float levelScore = 0.0f;        // score achieved
    private float scoreCounter = 0.0f;      // animate the score text

    private bool  isHighScore = false;      // whether this is high score
    private bool  showHighScore = false;    // wheter to show high score

    private float scoreScaleCounter = 0f;
    private Vector2 scale = new Vector2( 0.1f, 0.1f );
    /// <summary>
    /// Counted in success-screen paint passes, not seconds. scoreScaleCounter advances once per
    /// pass.
    /// </summary>
    private const float scoreBounceDuration = 80f;
    
    // the label font to preserve height
    private Font scorePointsFont = null;

    // regarding next level button
    // don't use the popup to render this button for the sake of simplicity
    // this is simply done in the level done menu,
    // because it is the only difference between the various level done screens
    private bool showNextLevelButton = false;
    /// <summary>
    /// -1 matches no level, so the first SetVictory always records its level.
    /// </summary>
    private int currentLevel = -1;

    // the texture for ad that is used
    private Texture2D AdTexture;

    // the ad type being shown
    private LevelManager.AdType adType;

    // the border frame that is currently active
    private Texture2D borderFrameTexture = null;

    /**
        Default constructor 

        @param screenSkin the background skin
        @param failedSkin the skin for the failed menu
        @param successSkin the skin for success
    */
    public LevelDoneMenu( GUISkin screenSkin, GUISkin failedSkin, GUISkin successSkin )
        : base( null ) {
        this.screenSkin     = screenSkin;
        this.failedSkin     = failedSkin;
        this.successSkin    = successSkin;

        ResetValues();
    }

    /**
        Getter/setter for high score
    */
    public bool HighScore {
        get { return isHighScore; }
        set { isHighScore = value; }
    }

    /**
        Getter/setter for score
    */
    public float LevelScore {
        get { return levelScore; }
        set { levelScore = value; }
    }

    /**
        Paint the failed screen
    */
    private LevelManager.MenuResult PaintFailed() {
        LevelManager.MenuResult result = LevelManager.MenuResult.None;

        // load the border frame texture
        if( borderFrameTexture == null ) {
            // The frame and ad textures are loaded on the first paint. FlushTexture releases them
            // once a navigation result comes back, and the next paint reloads them.
            LoadTexture( "Images/Popup/popup_sign_bg" );
        }

        // use the screen skin for the background
        GUI.skin = screenSkin;

        // paint the background
        GUI.Box( new Rect( 0, 0, Screen.width, Screen.height ), string.Empty );

        // set the failed skin to use
        GUI.skin = failedSkin;

        // the main box with the border frame
        GUIStyle borderFrameStyle = failedSkin.GetStyle( "box" );
        // The frame texture is assigned to the skin's "box" style, so every box drawn with this
        // skin uses it.
        borderFrameStyle.normal.background = borderFrameTexture;
        int borderFrameWidth = borderFrameStyle.normal.background.width;
        int borderFrameHeight = borderFrameStyle.normal.background.height;

        // border scale is how much we need it to be resized
        float imageScale = UpdateImageScale( borderFrameWidth, borderFrameHeight, Screen.width, Screen.height );

        // figure out the desired width & height
        int guiWidth = Screen.width;
        int guiHeight = Screen.height;

        // the border frame width/height
        float  borderWidth  = borderFrameWidth * imageScale;
        float  borderHeight = borderFrameHeight * imageScale;

        // figure out the position
        Rect framePosition = new Rect( (guiWidth - borderWidth) / 2, (guiHeight - borderHeight) / 2, borderWidth, borderHeight );
        // Inside the group, rectangles are relative to the frame's top-left corner.
        GUI.BeginGroup( framePosition );

        // show the border frame
        Rect borderRect = new Rect(0, 0, borderWidth, borderHeight); 
        GUI.Box( borderRect, string.Empty );

        // the retry button
        GUIStyle retryStyle = failedSkin.GetStyle( "RetryButton" );
        float retryWidth    = retryStyle.normal.background.width * imageScale;
        float retryHeight   = retryStyle.normal.background.height * imageScale;

        // the menu button
        GUIStyle menuStyle   = failedSkin.GetStyle( "MenuButton" );
        float    buttonWidth = menuStyle.normal.background.width * imageScale;
        float    buttonHeight = menuStyle.normal.background.height * imageScale;

        // spacing between the various buttons
        int retryButtonGap = 331;
        int menuButtonGap = 426;

        // check if next level button is rendered
        if( showNextLevelButton ) {
            // the next button
            GUIStyle nextStyle = failedSkin.GetStyle( "NextButton" );
            float    nextWidth = nextStyle.normal.background.width * imageScale;
            float    nextHeight = nextStyle.normal.background.height * imageScale;

            // center the rect horizontally
            Rect nextButtonRect = new Rect( (borderWidth - nextWidth) / 2, 416f * imageScale, nextWidth, nextHeight );
            if( GUI.Button( nextButtonRect, string.Empty, "NextButton" ) ) {
                result = LevelManager.MenuResult.Next;
            }

            // change spacing between the various buttons
            retryButtonGap = 331;
            // With the next button shown at 416, the menu button moves down from 426 to 494 to
            // make room. Retry stays at 331.
            menuButtonGap = 494;
        }

        // the retry button
        Rect retryButtonRect = new Rect( (borderWidth - retryWidth) / 2, retryButtonGap * imageScale, retryWidth, retryHeight );
        if( GUI.Button( retryButtonRect, string.Empty, "RetryButton" ) ) {
            result = LevelManager.MenuResult.Retry;
        }

        // the menu button
        Rect menuButtonRect = new Rect( (borderWidth - buttonWidth) / 2, menuButtonGap * imageScale, buttonWidth, buttonHeight );
        if( GUI.Button( menuButtonRect, string.Empty, "MenuButton" ) ) {
            result = LevelManager.MenuResult.MainMenu;
        }
    
        // the image
        GUIStyle imgStyle   = failedSkin.GetStyle( "FailedImage" );
        float    imgWidth   = imgStyle.normal.background.width * imageScale;
        float    imgHeight  = imgStyle.normal.background.height * imageScale;

        // the status image
        Rect imageFrameRect = new Rect( 213f * imageScale, 159f * imageScale, imgWidth, imgHeight );
        GUI.Box( imageFrameRect, string.Empty, "FailedImage" );

        // paint the in-house ad
        LevelManager.MenuResult inHouseAdResult = PaintInHouseAd( imageScale );
        if( inHouseAdResult != LevelManager.MenuResult.None ) {
            result = inHouseAdResult;
        }

        GUI.EndGroup();
        // Setting the skin to null returns to the default skin, so later GUI code is not drawn
        // with the failed skin.
        GUI.skin = null;

        // Only navigation results release the textures. None keeps them for the next paint.
        switch( result ) {
            case LevelManager.MenuResult.Next:
            case LevelManager.MenuResult.Retry:
            case LevelManager.MenuResult.MainMenu:
                // free up the resources
                FlushTexture();
                break;
        }

        return result;
    }

    /**
        Paints the success screen
    */
    private LevelManager.MenuResult PaintSuccess() {
        LevelManager.MenuResult result = LevelManager.MenuResult.None;

        // load the border frame texture
        if( borderFrameTexture == null ) {
            LoadTexture( "Images/Popup/popup_sign_bg" );
        }

        // use the screen skin for the background
        GUI.skin = screenSkin;

        // paint the background
        GUI.Box( new Rect( 0, 0, Screen.width, Screen.height ), string.Empty );

        // set the success skin to use
        GUI.skin = successSkin;

        // the main box with the border frame
        GUIStyle borderFrameStyle = successSkin.GetStyle( "box" );
        borderFrameStyle.normal.background = borderFrameTexture;
        int borderFrameWidth = borderFrameStyle.normal.background.width;
        int borderFrameHeight = borderFrameStyle.normal.background.height;

        // border scale is how much we need it to be resized
        float imageScale = HUDUtils.DetermineImageScale( borderFrameWidth, borderFrameHeight, Screen.width, Screen.height );

        // figure out the desired width & height
        int guiWidth = Screen.width;
        int guiHeight = Screen.height;

        // the border frame width/height
        float  borderWidth  = borderFrameWidth * imageScale;
        float  borderHeight = borderFrameHeight * imageScale;

        // figure out the position
        Rect framePosition = new Rect( (guiWidth - borderWidth) / 2,
                                       (guiHeight - borderHeight) / 2, 
                                       borderWidth, borderHeight );
        GUI.BeginGroup( framePosition );

        // show the border frame
        Rect borderRect = new Rect( 0, 0, borderWidth, borderHeight );
        GUI.Box( borderRect, string.Empty );

        // the next button
        GUIStyle nextStyle = successSkin.GetStyle( "NextButton" );
        float    nextWidth   = nextStyle.normal.background.width * imageScale;
        float    nextHeight  = nextStyle.normal.background.height * imageScale;

        // the retry button
        GUIStyle retryStyle = successSkin.GetStyle( "RetryButton" );
        float    retryWidth = retryStyle.normal.background.width * imageScale;
        float    retryHeight = retryStyle.normal.background.height * imageScale;

        // the menu button
        GUIStyle menuStyle   = successSkin.GetStyle( "MenuButton" );
        float    buttonWidth = menuStyle.normal.background.width * imageScale;
        float    buttonHeight = menuStyle.normal.background.height * imageScale;

        // center the rect horizontally
        Rect nextButtonRect = new Rect( (borderWidth - nextWidth) / 2, 395.0f * imageScale, nextWidth, nextHeight );
        if( GUI.Button( nextButtonRect, string.Empty, "NextButton" ) ) {
            result = LevelManager.MenuResult.Next;
        }
        Rect retryButtonRect = new Rect( (borderWidth - retryWidth) / 2, 456f * imageScale, retryWidth, retryHeight );
        if( GUI.Button( retryButtonRect, string.Empty, "RetryButton" ) ) {
            result = LevelManager.MenuResult.Retry;
        }

        // the menu button
        Rect menuButtonRect = new Rect( (borderWidth - buttonWidth) / 2, 520f * imageScale, buttonWidth, buttonHeight );
        if( GUI.Button( menuButtonRect, string.Empty, "MenuButton" ) ) {
            result = LevelManager.MenuResult.MainMenu;
        }
    
        // the image
        GUIStyle imgStyle   = successSkin.GetStyle( "SuccessImage" );
        float    imgWidth   = imgStyle.normal.background.width * imageScale;
        float    imgHeight  = imgStyle.normal.background.height * imageScale;

        // the status image
        Rect imageFrameRect = new Rect( 235f * imageScale, 134f * imageScale, imgWidth, imgHeight );
        GUI.Box( imageFrameRect, string.Empty, "SuccessImage" );

        // paint the ad
        LevelManager.MenuResult inHouseAdResult = PaintInHouseAd( imageScale );
        if( inHouseAdResult != LevelManager.MenuResult.None ) {
            result = inHouseAdResult;
        }

        // the score value
        float pointLabelWidth = 400f * imageScale;
        float pointLabelHeight = 100f * imageScale;
        GUIStyle scorePointStyle = successSkin.GetStyle( "ScorePointsLabel" );
        scorePointStyle.font = LoadScorePointsFont( imageScale, scorePointStyle.font );
        // Two fixed sizes, chosen by scale. Below 0.75 the label uses 80, otherwise 120.
        if( imageScale < 0.75f ) {
            scorePointStyle.fontSize = 80;
        }
        else {
            scorePointStyle.fontSize = 120;
        }

        Rect scorePointRect = new Rect( (borderWidth - pointLabelWidth) / 2, 276f * imageScale, pointLabelWidth, pointLabelHeight );

        // Adds 13 per pass and snaps to the score once reached. For a score of 100 it shows 13, 26
        // … 91, 104, then 100.
        if( scoreCounter < LevelScore ) {
            scoreCounter += 13;
        }
        else {
            scoreCounter = LevelScore;
            // The high-score badge appears only after the count-up has finished.
            showHighScore = true;
        }
        GUI.Label( scorePointRect, scoreCounter.ToString(), "ScorePointsLabel" );

        if( isHighScore && showHighScore ) {
            if( scoreScaleCounter < scoreBounceDuration ) {

                // Starts at 0.001 so the scale is never zero. It bounces up to about 1 over
                // scoreBounceDuration passes.
                float scale = Bounce.EaseOut( scoreScaleCounter++, 0.001f, 1f, scoreBounceDuration );
                this.scale = new Vector2( scale, scale );
                Vector2 pivot = new Vector2( 415f * imageScale, 390f * imageScale );

                // Scales the rest of this pass's drawing around the badge's top-left corner. Once
                // the counter reaches the duration, no scaling is applied.
                GUIUtility.ScaleAroundPivot( this.scale, pivot );
            }

            GUIStyle scoreStyle = successSkin.GetStyle( "HighScore" );
            float btnWidth = scoreStyle.normal.background.width * imageScale;
            float btnHeight = scoreStyle.normal.background.height * imageScale;
            Rect rect = new Rect( 415f * imageScale, 390f * imageScale, btnWidth, btnHeight );

            if( GUI.Button( rect, string.Empty, "HighScore" ) ) {
                SocialManager.Instance.ShowLeaderBoard();
            }
        }

        GUI.EndGroup();
        GUI.skin = null;

        switch( result ) {
            case LevelManager.MenuResult.Next:
            case LevelManager.MenuResult.Retry:
            case LevelManager.MenuResult.MainMenu:
                // free up the resources
                FlushTexture();
                break;
        }

        return result;
    }
    
    // shows the in house ad
    // also the promotions are handled from here
    // because it will be the same gui for serveral different ads
    private LevelManager.MenuResult PaintInHouseAd( float imageScale ) {
        LevelManager.MenuResult result = LevelManager.MenuResult.None;

        // AdTexture must already be set by LoadTexture, which the paint methods call before this
        // one.
        float adWidth = AdTexture.width * imageScale;
        float adHeight = AdTexture.height * imageScale;
        Rect adRect = new Rect( 129f * imageScale, 574f * imageScale, adWidth, adHeight );

        // only function will change
        GUIStyle buttonStyle = GUI.skin.GetStyle( "AdButton" );
        // All ad types share the "AdButton" style. Only the texture and the click handling differ.
        buttonStyle.normal.background = AdTexture;
        if( GUI.Button( adRect, string.Empty, "AdButton" ) ) {
            FlurryManager.Instance.TrackEvent( "InHouseAd_Clicked" );
            // Every click logs the generic event plus one event for its ad type, then takes that
            // ad's action.
            if( adType == LevelManager.AdType.ToadEscape ) {
                FlurryManager.Instance.TrackEvent( "ToadEscapeAd_Clicked" );
                Application.OpenURL( "https://play.google.com/store/apps/details?id=com.ralmetec.toadescapelite" );
            }
            else if( adType == LevelManager.AdType.ToadRun ) {
                FlurryManager.Instance.TrackEvent( "ToadRun_Ad_Clicked" );
                Application.OpenURL( "http://www.ralmetec.com" );
            }
            else if( adType == LevelManager.AdType.GoldenBall ) {
                FlurryManager.Instance.TrackEvent( "GoldenBall_Ad_Clicked" );
                // The purchase starts only when the IAP manager exists and is enabled. Otherwise
                // the click is only logged.
                if( IAPManager.Instance && IAPManager.Instance.IsIAPEnabled ) {
                    IAPManager.Instance.PurchaseProduct( "trickyshot.store.bundleskip" );
                }
            }
            else if( adType == LevelManager.AdType.Promotion ) {
                FlurryManager.Instance.TrackEvent( "Promotion_Level_Clicked" );
                Application.OpenURL( PromoManager.Instance.GetPromoUrl() );
            }
            else {
                Application.OpenURL( "http://www.ralmetec.com" );
            }
        }

        return result;
    }

    /**
        Load the score counter label font
    */
    private Font LoadScorePointsFont( float imageScale, Font defaultFont ) {
        // Cached until ResetValues clears it. If the skin's font has no resource under "Fonts/",
        // the style's own font is kept.
        Font font = scorePointsFont;
        if( scorePointsFont == null ) {
            // get the font name
            string fontName = successSkin.font.name;
            font = Resources.Load( "Fonts/" + fontName, typeof( Font ) ) as Font;
            if( font == null ) {
                font = defaultFont;
            }
            scorePointsFont = font;
        }
        return font;
    }
    
    // paint the chosen screen
    public override LevelManager.MenuResult OnPaint() {
        LevelManager.MenuResult result = LevelManager.MenuResult.None;
        if( Victory ) {
            result = PaintSuccess();
        }
        else {
            result = PaintFailed();
        }
        return result;
    }

    // set victory/defeat
    public void SetVictory( int level, bool isVictory ) {
        // The level and next-button flag change on a victory or on a new level. A failure on the
        // same level keeps the earlier flag, so after a win, failing that level again still shows
        // Next.
        if( currentLevel != level ||
            isVictory == true ) {
            currentLevel = level;
            showNextLevelButton = isVictory;
        }
        // Resets the counters, the badge animation and the cached font for the new result.
        ResetValues();
        Victory = isVictory;
    }
    
    // check if we're victorious
    public bool IsVictory() {
        return Victory;
    }

    /**
        re-init values like high score, counters
    */
    private void ResetValues() {
        isHighScore = false;
        showHighScore = false;
        scoreCounter = 0f;
        scale = new Vector2( 0.1f, 0.1f );
        scorePointsFont = null;
        scoreScaleCounter = 0f;
    }

    /**
        load the border frame and the ad texture
    */
    private void LoadTexture( string textureName ) {
        // load the image
        borderFrameTexture = Resources.Load( textureName, typeof( Texture2D ) ) as Texture2D;

        // Runs during painting, after SetVictory, so a failed screen requests its ad with true.
        AdTexture = LevelManager.Instance.getAdTexture( IsVictory() == false );
        adType = LevelManager.Instance.getCurrentAdType();
        // Promotion textures can expire. The menu listens for the replacement and asks for a fresh
        // one.
        if( adType == LevelManager.AdType.Promotion ) {
            RegisterPromoListener();
            // request for the texture as it might be expired
            PromoManager.Instance.GetLevelTexture();
        }
    }

    private void FlushTexture() {
        UnregisterPromoListener();
        // Promotion textures are not handed back to LevelManager. Only the other ad types are
        // freed there.
        if( adType != LevelManager.AdType.Promotion ) {
            LevelManager.Instance.freeAdTexture( AdTexture );
        }
        AdTexture = null;

        // free up the border frame resource
        if( borderFrameTexture != null ) {
            // Loaded through Resources.Load, so it is released with UnloadAsset.
            Resources.UnloadAsset( borderFrameTexture );
            borderFrameTexture = null;
        }
    }

    /**
        Register listener for promo updates
    */
    private void RegisterPromoListener() {
        PromoManager.Instance.OnPromoLevelReady += UpdateTexture;
    }

    /**
        Unregister listener for promo updates
    */
    private void UnregisterPromoListener() {
        PromoManager.Instance.OnPromoLevelReady -= UpdateTexture;
    }

    /**
        Receive updates for the texture
    */
    public void UpdateTexture( Texture2D fileTexture ) {
        // Ignored while no ad is loaded, so a promo arriving after FlushTexture does not bring
        // back a released texture.
        if( AdTexture != null ) {
            AdTexture = fileTexture;
        }
    }
}
