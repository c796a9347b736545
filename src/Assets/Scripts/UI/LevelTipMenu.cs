using UnityEngine;

/// <summary>
/// This menu shows a level's goal picture over the whole screen. A click on the frame, the picture,
/// the close button or the goal label closes it and unloads its textures.
/// </summary>
public class LevelTipMenu : HudMenu<LevelManager.MenuResult> {
    // the tips folders
    public const string TIPS_FOLDER = "Images/GoalIndicator/";
    public const string YOUR_GOAL_IMG = "your_goal";
    public const string YOUR_GOAL_LABEL_IMG = "your_goal_label";

    // the background
    private Rect backgroundRect;
    // the border rect
    private Rect borderRect;
    // the panel to show the level
    private Rect panelRect;
    // the close button
    private Rect closeButtonRect;
    // the goal label panel
    private Rect goalLabelRect;
    // the tip label rect
    private Rect tipLabelRect;

    // the border frame that is currently active
    private Texture2D borderFrameTexture = null;
    // the level that is currently active
    private Texture2D levelTexture = null;
    // the goal label
    private Texture2D goalLabelTexture = null;

    // keep track of the level name
    private string levelName;

    // the tip to dispaly
    private string tipLabel;

    /**
        Default constructor

        @param skin the skin to use for rendering
    */
    public LevelTipMenu( GUISkin skin )
        : base( skin ) {
    }

    /**
        Initialize the level tip
    */
    public void Initialize( string levelName ) {
        // Textures and the tip text must be ready before InitializeGUIElements, which sizes rects
        // from the textures and fits the font to the tip.
        LoadTexture( levelName );
        tipLabel = Strings.getLocalizedLevelTip( levelName );

        InitializeGUIElements();

        this.levelName = levelName;
    }

    /**
        Initialize all the gui elements up-front
    */
    private void InitializeGUIElements() {

        // the background
        backgroundRect = new Rect( 0, 0, Screen.width, Screen.height );

        // the main box with the border frame
        GUIStyle borderFrameStyle = skin.GetStyle( "BorderFramePanel" );
        // The style's background is set so that the size read below and the frame drawn in OnPaint
        // both use the loaded texture.
        borderFrameStyle.normal.background = borderFrameTexture;
        // border scale is how much we need it to be resized in order to fit with the aspect ratio
        // its usually uniform in x & y
        // determine the ratio it fits in screen space
        float imageScale = UpdateImageScale(
                                borderFrameStyle.normal.background.width,
                                borderFrameStyle.normal.background.height,
                                Screen.width,
                                Screen.height );

        // figure out the desired width & height
        // the border frame width/height
        float  borderWidth  = borderFrameStyle.normal.background.width * imageScale;
        // The frame is centred on the screen using the scale UpdateImageScale returned.
        float  borderHeight = borderFrameStyle.normal.background.height * imageScale;

        // figure out the position
        borderRect = new Rect( (Screen.width - borderWidth) / 2,
                               (Screen.height - borderHeight) / 2, borderWidth, borderHeight );

        // the level panel
        GUIStyle panelStyle = skin.GetStyle( "TipPanel" );
        panelStyle.normal.background = levelTexture;

        // figure out the desired width & height
        // the level frame width/height (none when the level has no tip image)
        float  panelWidth  = levelTexture != null ? panelStyle.normal.background.width * imageScale : 0f;
        float  panelHeight = levelTexture != null ? panelStyle.normal.background.height * imageScale : 0f;

        // figure out the position
        panelRect = new Rect( borderRect.x + (87f * imageScale), borderRect.y + (130f * imageScale), panelWidth, panelHeight );

        // the goal label panel
        GUIStyle goalLabelStyle = skin.GetStyle( "GoalLabelPanel" );
        goalLabelStyle.normal.background = goalLabelTexture;

        // figure out the desired width & height
        // the goal label width/height
        float  goalLabelWidth  = goalLabelStyle.normal.background.width * imageScale;
        float  goalLabelHeight = goalLabelStyle.normal.background.height * imageScale;

        // figure out the position
        goalLabelRect = new Rect( borderRect.x + 160f * imageScale, borderRect.y + 65f * imageScale, 
                                    goalLabelWidth, goalLabelHeight );

        // the tip label
        tipLabelRect = new Rect( panelRect.x + 11f * imageScale, panelRect.yMax + 17f * imageScale,
                                 463f * imageScale, 30f * imageScale );
        if( tipLabel != string.Empty ) {
            // The font grows until one line of the tip reaches 30 scaled pixels in height.
            calculateFontSize( skin.GetStyle( "TipsLabel" ), 30f * imageScale, tipLabel );
        }

        // the close button
        GUIStyle closeStyle = skin.GetStyle( "CloseButton" );
        float btnWidth = closeStyle.normal.background.width * ImageScale;
        float btnHeight = closeStyle.normal.background.height * ImageScale;
        closeButtonRect = new Rect( borderRect.xMax - btnWidth - (83f * imageScale), 
                                    borderRect.y + (25f * imageScale), btnWidth, btnHeight );
    }

    /*
        Calculating needed font size in GUIStyle to fit text in the area
    */
    private void calculateFontSize( GUIStyle style, float limit, string text ) {
        GUIContent content = new GUIContent( text );
        // This loop only grows the font from the style's current size and stops at the first size
        // reaching the limit, so the result can exceed it. It tops out at 47. Because the style is
        // shared, later calls start from the size left here and never shrink it.
        for( int i = style.fontSize; i < 48; i++ ) {
            style.fontSize = i;
            if( style.CalcSize( content ).y >= limit ) {
                break;
            }
        }
    }

    /**
        load the border frame, level and goal label textures
    */
    private void LoadTexture( string levelName ) {
        string levelPath = TIPS_FOLDER + levelName;
        // load the image
        borderFrameTexture = Resources.Load( TIPS_FOLDER + YOUR_GOAL_IMG, typeof( Texture2D ) ) as Texture2D;
        levelTexture = Resources.Load( levelPath, typeof( Texture2D ) ) as Texture2D;
        // The goal label is the only texture loaded through the localized path.
        goalLabelTexture = Strings.LoadLocalizedResource( TIPS_FOLDER + YOUR_GOAL_LABEL_IMG, typeof( Texture2D ) ) as Texture2D;
    }

    // paint the menu
    public override LevelManager.MenuResult OnPaint() {
        LevelManager.MenuResult result = LevelManager.MenuResult.None;
        // show the texture only if its there
        if( levelTexture != null ) {
            GUI.skin = skin;
            GUI.Box( backgroundRect, string.Empty, "BackgroundPanel" );
            if( GUI.Button( borderRect, string.Empty, "BorderFramePanel" ) ) {
                result = LevelManager.MenuResult.CloseTipWindow;
                // After a close the textures are null, so the next paint draws nothing until
                // Initialize runs again.
                FlushTexture();
            }
            GUIStyle panelStyle = skin.GetStyle( "TipPanel" );
            panelStyle.normal.background = levelTexture;
            if( GUI.Button( panelRect, string.Empty, "TipPanel" ) ) {
                result = LevelManager.MenuResult.CloseTipWindow;
                FlushTexture();
            }
            if( GUI.Button( closeButtonRect, string.Empty, "CloseButton" ) ) {
                result = LevelManager.MenuResult.CloseTipWindow;
                FlushTexture();
            }
            if( GUI.Button( goalLabelRect, string.Empty, "GoalLabelPanel" ) ) {
                result = LevelManager.MenuResult.CloseTipWindow;
                FlushTexture();
            }

            // An empty tip draws no label box.
            if( tipLabel != string.Empty ) {
                GUI.Box( tipLabelRect, tipLabel, "TipsLabel" );
            }
        }
        return result;
    }

    /**
        Check if we have a level texture
    */
    public bool LevelHasTexture() {
        return levelTexture != null;
    }

    /**
        Getter/setter for the level name
    */
    public string LevelName {
        get { return levelName; }
        set { levelName = value; }
    }

    /**
        Remove our textures.
    */
    private void FlushTexture() {
        // free up the border frame resource
        if( borderFrameTexture != null ) {
            // Each field is nulled after unloading, so a second flush skips it and OnPaint stops
            // drawing.
            Resources.UnloadAsset( borderFrameTexture );
            borderFrameTexture = null;
        }
        // free up the level frame resource
        if( levelTexture != null ) {
            Resources.UnloadAsset( levelTexture );
            levelTexture = null;
        }
        // free up the goal label
        if( goalLabelTexture != null ) {
            Resources.UnloadAsset( goalLabelTexture );
            goalLabelTexture = null;
        }
    }
}
