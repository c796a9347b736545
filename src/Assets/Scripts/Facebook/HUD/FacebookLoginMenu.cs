/*
 * Draws a centred login panel with a login button and a close button, and separately draws a
 * connection-error banner along the bottom of the screen. OnPaint loads the panel texture lazily
 * through Initialize, sizes every rectangle by ImageScale, and returns which button was pressed in
 * this GUI pass. Pressing either button unloads the texture and nulls the field, so the next
 * OnPaint call reloads the texture and recomputes the layout.
 */
using UnityEngine;

public class FacebookLoginMenu : HudMenu<FacebookMenuOptions.LoginMenuEnum>
{
    /// <summary>
    /// Loaded through Strings.LoadLocalizedResource, so an image with the same file name under the
    /// current language's Localization folder replaces this one.
    /// </summary>
    private const string BORDER_FRAME_IMAGE = "Images/Popup/Facebook/Dialogue_0008_Login_Vector-Smart-Object";

    private Rect panelRect;
    private Rect loginButtonRect;
    private Rect closeButtonRect;
    private Rect connectionErrorRect;

    private Texture2D borderFrameTexture;

    public FacebookLoginMenu(GUISkin skin) : base (skin)
    {
    }

    public void Initialize()
    {
        LoadTexture();
        InitializeGUIElements();
    }

    private void InitializeGUIElements()
    {
        // The panel style's background is set first because the rectangle below takes its size
        // from that background. The image must load, or reading its width fails.
        skin.GetStyle("LoginPanel").normal.background = borderFrameTexture;
        this.panelRect = new Rect(0f, 0f, skin.GetStyle("LoginPanel").normal.background.width * ImageScale, skin.GetStyle("LoginPanel").normal.background.height * ImageScale);
        // Centres the panel. For example, on a 1024x768 screen, an 800x600 panel at scale 1 lands
        // at x = 112, y = 84.
        this.panelRect.x = (Screen.width - panelRect.width) / 2;
        this.panelRect.y = (Screen.height - panelRect.height) / 2;

        this.loginButtonRect = new Rect(0f, 0f, skin.GetStyle("LoginButton").normal.background.width * ImageScale, skin.GetStyle("LoginButton").normal.background.height * ImageScale);
        // Right-aligns the login button 32 scaled pixels inside the panel's right edge. Its y of
        // 390 scaled pixels is measured from the top of the screen, not from the panel.
        this.loginButtonRect.x = panelRect.xMax - loginButtonRect.width - 32f * ImageScale;
        this.loginButtonRect.y = 390f * ImageScale;

        this.closeButtonRect = new Rect(0f, 0f, skin.GetStyle("CloseButton").normal.background.width * ImageScale, skin.GetStyle("CloseButton").normal.background.height * ImageScale);
        // Puts the close button flush in the panel's top-right corner.
        this.closeButtonRect.x = panelRect.xMax - closeButtonRect.width;
        this.closeButtonRect.y = panelRect.y;

        InitializeGUIErrorElements();
    }

    private void InitializeGUIErrorElements()
    {
        Rect parentRect = new Rect(0, 0, Screen.width, Screen.height);

        this.connectionErrorRect = new Rect(0f, 0f, skin.GetStyle("ConnectionError").normal.background.width * ImageScale, skin.GetStyle("ConnectionError").normal.background.height * ImageScale);
        // Centres the banner horizontally and rests its bottom on the screen's bottom edge. For
        // example, a 400-pixel-wide banner on a 1024-wide screen gets x = 312.
        this.connectionErrorRect.x = parentRect.center.x - connectionErrorRect.width / 2;
        this.connectionErrorRect.y = Screen.height - connectionErrorRect.height;
    }

    public override FacebookMenuOptions.LoginMenuEnum OnPaint()
    {
        FacebookMenuOptions.LoginMenuEnum selectedOption = FacebookMenuOptions.LoginMenuEnum.None;

        if (borderFrameTexture == null) {
            Initialize();
        }

        GUI.skin = skin;
        GUI.Box(panelRect, string.Empty, "LoginPanel");
        
        if (GUI.Button(loginButtonRect, string.Empty, "LoginButton")) {
            selectedOption = FacebookMenuOptions.LoginMenuEnum.Login;
            // Unloading here makes the next OnPaint reload the texture and rebuild the layout, so
            // reopening the menu starts fresh.
            FlushTexture();
        }
        
        if (GUI.Button(closeButtonRect, string.Empty, "CloseButton")) {
            selectedOption = FacebookMenuOptions.LoginMenuEnum.CloseMenu;
            FlushTexture();
        }
        
        return selectedOption;
    }

    public FacebookMenuOptions.LoginMenuEnum PaintConnectionError()
    {
        FacebookMenuOptions.LoginMenuEnum selectedOption = FacebookMenuOptions.LoginMenuEnum.None;
        
        GUI.skin = skin;
        GUI.Box(connectionErrorRect, string.Empty, "ConnectionError");
        
        // No button is drawn here, so the result is always None.
        return selectedOption;
    }

    private void LoadTexture() {
        this.borderFrameTexture = (Texture2D)Strings.LoadLocalizedResource(BORDER_FRAME_IMAGE, typeof(Texture2D));
    }

    private void FlushTexture() {
        // The guard makes repeated calls do nothing once the texture is gone.
        if (borderFrameTexture != null) {
            Resources.UnloadAsset(borderFrameTexture);
            this.borderFrameTexture = null;
        }
    }
}
