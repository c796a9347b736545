using UnityEngine;

//
// the menu for the level
//
public class LevelMenu : HudMenu<LevelManager.MenuResult> {

    // the reset button
    private Rect resetBtnRect;
    // the pause button
    private Rect pauseBtnRect;
    // the skip button
    private Rect skipBtnRect;

    // rect for score panel
    private Rect scoreRectPanel;
    // rect for high score label
    private Rect highScoreRect;
    // rect for score label
    private Rect scoreRect;
    // rect for plus panel
    private Rect plusRect;

    // the level high score
    private float levelHighScore = 0;

    // the level score
    private float levelScore = 0;
    /// <summary>
    /// The shown score climbs toward levelScore on each OnPaint call; levelScoreCounterString is
    /// rebuilt only when this value changes.
    /// </summary>
    private float levelScoreCounter = 0.0f;

    // the high score
    private string levelHighScoreString = string.Empty;
    private string levelScoreCounterString = string.Empty;

    // states for the plus sign animation
    private enum EaseEnum {
        EASE_OUT = 0,
        EASE_IN = 1
    };

    // the ease state
    private EaseEnum    plusEaseState;

    // the plus panel counter
    private float       plusScaleCounter = 0f;

    // the time to spend on ease out
    private float       plusBounceDuration;

    // the format string
    private const string SCORE_FORMAT = "00000";
    /// <summary>
    /// This value is kept between calls, so calling Initialize(float) alone reuses the last offset:
    /// 33 until Initialize() first runs.
    /// </summary>
    private float AdOffset = 33f;

    private bool isGoldenBallEnabled = false;
    
    // this should be set/reset when the level is reset
    // because user may exit the intro & resume it to achieve skip button
    private bool goldenBallClicked = false;

    /**
        Default constructor

        @param skin the skin to use for rendering
    */
    public LevelMenu( GUISkin skin )
        : base( skin ) {
    }

    /**
        Getter/setter for the high score
    */
    public float LevelHighScore {
        get { return levelHighScore; }
        // The setter also caches the padded string so OnPaint does not format every call.
        // SCORE_FORMAT pads to five digits (42 gives "00042"), and larger values print in full.
        set { levelHighScore = value; levelHighScoreString = levelHighScore.ToString( SCORE_FORMAT ); }
    }

    /**
        Getter/setter for the score
    */
    public float LevelScore {
        get { return levelScore; }
        // Setting the score does not touch the shown counter; OnPaint counts up to the new value.
        set { levelScore = value; }
    }

    public void Initialize() {
        // apply offset if ads are enabled
        if( AdManager.Instance && AdManager.Instance.IsEnabled() ) {
            AdOffset = 33f;
        }
        else {
            AdOffset = 0f;
        }
        // AdOffset must be set before this call, because InitializeGUIElements reads it when
        // placing the buttons and the score panel.
        Initialize( 0f );
    }

    // Init with counters and Iap
    public void Initialize( float levelHighScore ) {
        ResetCounters( levelHighScore );
        if( IAPManager.Instance.IsIAPEnabled ) {
            // The skip button is drawn only while this is true.
            isGoldenBallEnabled = IAPManager.Instance.Gmtp( "trickyshot.store.bundleskip" );
        }
        else {
            isGoldenBallEnabled = false;
        }
        goldenBallClicked = false;
        // Rects are rebuilt on every Initialize, so a change in screen size or ads takes effect on
        // the next reset.
        InitializeGUIElements();
    }

    // Resets the counters
    public void ResetCounters( float levelHighScore ) {
        levelScore = 0.0f;
        LevelHighScore = levelHighScore;
        levelScoreCounter = 0.0f;
        levelScoreCounterString = levelScoreCounter.ToString( SCORE_FORMAT );
    }

    /**
        Initialize all the gui elements up-front
    */
    private void InitializeGUIElements() {
        float imageScale = this.ImageScale;

        // setup reset button
        GUIStyle resetStyle = skin.GetStyle( "ResetButton" );
        float btnWidth = resetStyle.normal.background.width * imageScale;
        float btnHeight = resetStyle.normal.background.height * imageScale;
        // The reset button sits 45 scaled pixels from the right edge, and ads push it down. At
        // imageScale 1 with ads on, y = (25 + 33) * 1 = 58.
        resetBtnRect = new Rect( Screen.width - (45f * imageScale) - btnWidth, (25f + AdOffset) * imageScale, btnWidth, btnHeight );

        GUIStyle pauseStyle = skin.GetStyle( "PauseButton" );
        float pauseWidth = pauseStyle.normal.background.width * imageScale;
        float pauseHeight = pauseStyle.normal.background.height * imageScale;
        // The pause button sits 10 scaled pixels left of reset and is centred on its y, so
        // resetBtnRect must be built first.
        pauseBtnRect = new Rect( resetBtnRect.x - pauseWidth - (10f * imageScale), resetBtnRect.center.y - pauseHeight / 2, pauseWidth, pauseHeight );

        GUIStyle skipStyle = skin.GetStyle( "SkipButton" );
        float skipWidth = skipStyle.normal.background.width * imageScale;
        float skipHeight = skipStyle.normal.background.height * imageScale;
        // The skip button sits 30 scaled pixels left of pause, so it depends on pauseBtnRect being
        // built first.
        skipBtnRect = new Rect( pauseBtnRect.x - (skipWidth + (30f * imageScale)), resetBtnRect.center.y - skipHeight / 2, skipWidth, skipHeight );

        // setup score panel
        GUIStyle scorePanelStyle = skin.GetStyle( "ScorePanel" );
        float scoreWidth = scorePanelStyle.normal.background.width * imageScale;
        float scoreHeight = scorePanelStyle.normal.background.height * imageScale;
        float scoreRectX = 40f * imageScale;
        // the 25f can be AdOffset
        float scoreRectY = (25f + AdOffset) * imageScale;
        scoreRectPanel = new Rect( scoreRectX, scoreRectY, scoreWidth, scoreHeight );

        // setup high score rect
        float highScoreWidth = 70f * imageScale;
        float highScoreHeight = 22f * imageScale;
        // The high score label is right-aligned inside the panel, 18 scaled pixels from its right
        // edge.
        float highScoreX = scoreRectPanel.xMax - highScoreWidth - (18.0f * imageScale);
        float highScoreY = scoreRectPanel.y + (12.0f * imageScale);
        highScoreRect = new Rect( highScoreX, highScoreY, highScoreWidth, highScoreHeight );

        // setup score rect
        float scoreLabelWidth = 120f * imageScale;
        float scoreLabelHeight = 32f * imageScale;
        float scoreLabelX = scoreRectPanel.xMax - scoreLabelWidth - (18.0f * imageScale);
        // The score label sits 20 scaled pixels above the panel's bottom edge, with the same right
        // inset as the high score.
        float scoreLabelY = scoreRectPanel.yMax - scoreLabelHeight - (20.0f * imageScale);
        scoreRect = new Rect( scoreLabelX, scoreLabelY, scoreLabelWidth, scoreLabelHeight );

        // setup plus rect
        GUIStyle plusStyle = skin.GetStyle( "PlusPanel" );
        float plusWidth = plusStyle.normal.background.width * imageScale;
        float plusHeight = plusStyle.normal.background.height * imageScale;
        float plusRectX = scoreRectPanel.x + (200f * imageScale);
        float plusRectY = scoreRectPanel.y + (60.0f * imageScale);
        plusRect = new Rect( plusRectX, plusRectY, plusWidth, plusHeight );

        // LoadFonts picks sizes from ImageScale and sets fonts on the skin's label styles.
        LoadFonts();
    }

    /**
        Paints our GUI
    */
    public override LevelManager.MenuResult OnPaint() {
        LevelManager.MenuResult result = LevelManager.MenuResult.None;
        // The skin is set for this paint only and cleared at the end, so GUI drawn after this menu
        // does not pick it up.
        GUI.skin = skin;

        // check if we need to display the reset button
        if( GUI.Button( resetBtnRect, string.Empty, "ResetButton" ) ) {
            // result reset
            result = LevelManager.MenuResult.Retry;
        }

        // check if we need to display the pause button
        if( GUI.Button( pauseBtnRect, string.Empty, "PauseButton" ) ) {
            // result pause
            result = LevelManager.MenuResult.Pause;
        }

        // check whether we need to display skip button
        if( IAPManager.Instance.IsIAPEnabled && isGoldenBallEnabled && goldenBallClicked == false ) {
            // If more than one button reports a click in the same call, the one checked last sets
            // the result.
            if( GUI.Button( skipBtnRect, string.Empty, "SkipButton" ) ) {
                // Once clicked, the button stays hidden until Initialize clears the flag.
                goldenBallClicked = true;
                // result skip the splash screen
                result = LevelManager.MenuResult.Skip;
            }
        }

        // render the score panel
        GUI.Label( scoreRectPanel, string.Empty, "ScorePanel" );

        // render the label inside the score panel
        GUI.Label( highScoreRect, levelHighScoreString, "HighScoreLabel" );

        // cache the string till it changes
        float tmpCounter = levelScoreCounter;

        // run the counter to achieve effect
        if( levelScoreCounter < levelScore ) {
            // This can overshoot before it settles. For a score of 30, the counter shows 13, 26,
            // 39 and then snaps to 30 on the next call.
            levelScoreCounter += 13;
        }
        else {
            // This also snaps the counter down at once when the score drops below it.
            levelScoreCounter = levelScore;
        }

        // The string is reformatted only when the counter moved, so a steady score costs no
        // allocation.
        if( !Mathf.Approximately( levelScoreCounter, tmpCounter ) ) {
            levelScoreCounterString = levelScoreCounter.ToString( SCORE_FORMAT );
        }

        // render score label
        GUI.Label( scoreRect, levelScoreCounterString, "ScoreLabel" );

        // The plus panel runs ease-out, then ease-in, each lasting plusBounceDuration paint calls.
        // After that nothing draws until ShowPlusPanel runs again. Before the first ShowPlusPanel
        // the duration is 0, so nothing draws.
        if( plusScaleCounter < plusBounceDuration ) {
            // save the old matrix
            Matrix4x4 matrix = GUI.matrix;

            float scaleValue = 0;
            if( plusEaseState == EaseEnum.EASE_OUT ) {
                scaleValue = Bounce.EaseOut( plusScaleCounter++, 0.1f, 1f, plusBounceDuration );
            }
            else {
                scaleValue = Bounce.EaseIn( plusScaleCounter++, 1f, -1f, plusBounceDuration );
            }

            Vector2 scale = new Vector2( scaleValue, scaleValue );

            // set pivot point
            GUIUtility.ScaleAroundPivot( scale, plusRect.center );

            // render the plus panel
            GUI.Box( plusRect, string.Empty, "PlusPanel" );

            // restore the matrix
            GUI.matrix = matrix;
        }
        else if( plusEaseState == EaseEnum.EASE_OUT ) {
            // reset the counter for the in use
            plusScaleCounter = 0f;

            // set the ease state to in
            plusEaseState = EaseEnum.EASE_IN;
        }
        
        // The skin is cleared so that later GUI calls in the frame fall back to the default skin.
        GUI.skin = null;
        return result;
    }

    // load fonts to be used
    private void LoadFonts() {
        // get the font name
        string fontName = skin.font.name;

        GUIStyle highScoreStyle = skin.GetStyle( "HighScoreLabel" );
        GUIStyle scoreStyle = skin.GetStyle( "ScoreLabel" );

        // Both labels load the font found under Resources/Fonts with the skin font's name. "as
        // Font" gives null when no such font exists.
        highScoreStyle.font = Resources.Load( "Fonts/" + fontName, typeof( Font ) ) as Font; 
        scoreStyle.font = Resources.Load( "Fonts/" + fontName, typeof( Font ) ) as Font;

        // Below 0.75 scale, smaller label sizes are used.
        if( ImageScale < 0.75f ) {
            highScoreStyle.fontSize = 20;
            scoreStyle.fontSize = 26;
        }
        else {
            highScoreStyle.fontSize = 26;
            scoreStyle.fontSize = 40;
        }
    }
    
    // shows the plus panel
    public void ShowPlusPanel( float counter ) {
        plusEaseState = EaseEnum.EASE_OUT;
        plusScaleCounter = 0f;
        // The whole animation takes counter paint calls, split evenly. For example,
        // ShowPlusPanel(60) gives 30 calls of ease-out and 30 of ease-in.
        plusBounceDuration = counter / 2f;
    }
}
