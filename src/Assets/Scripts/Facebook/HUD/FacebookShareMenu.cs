/*
 * Draws the share dialog and returns the choice made in this GUI pass. The dialog has Yes, No and
 * Never buttons, a close button and a tag-a-friend toggle. The panel texture loads lazily on the
 * first OnPaint after creation or after any button press, and that reload also rebuilds the layout
 * and resets the toggle to checked. Yes becomes PostTrickShotWithTag when the toggle is on. No and
 * close just close, and Never also records a preference in PlayerPrefs before closing.
 */
using UnityEngine;

public class FacebookShareMenu : HudMenu<FacebookMenuOptions.ShareMenuEnum>
{
    private const string BORDER_FRAME_IMAGE = "Images/Popup/Facebook/Dialogue_0004_Share_Tag-your-friend";

    private Rect shareRect;
    private Rect yesButtonRect;
    private Rect noButtonRect;
    private Rect neverButtonRect;
    private Rect closeButtonRect;
    private Rect tagButtonRect;

    private Texture2D borderFrameTexture;

    private bool tagFriend;

    public FacebookShareMenu(GUISkin skin) : base (skin)
    {
    }

    public bool TagFriend {
        get { return tagFriend; }
        set { tagFriend = value; }
    }

    public void Initialize()
    {
        LoadTexture();
        InitializeGUIElements();
    }

    private void InitializeGUIElements()
    {
        // The background must be assigned before the panel size is read from it. A failed load
        // makes the width read fail.
        skin.GetStyle("SharePanel").normal.background = borderFrameTexture;
        this.shareRect = new Rect(0f, 0f, skin.GetStyle("SharePanel").normal.background.width * ImageScale, skin.GetStyle("SharePanel").normal.background.height * ImageScale);
        this.shareRect.x = (Screen.width - shareRect.width) / 2;
        // Centres the panel horizontally but places it 131 scaled pixels from the top of the
        // screen.
        this.shareRect.y = 131f * ImageScale;

        this.yesButtonRect = new Rect(0f, 0f, skin.GetStyle("YesButton").normal.background.width * ImageScale, skin.GetStyle("YesButton").normal.background.height * ImageScale);
        // The three answer buttons run left to right from 110 scaled pixels left of the panel
        // centre, 25 scaled pixels apart. Each y is a fixed scaled screen coordinate, not an
        // offset from the panel.
        this.yesButtonRect.x = shareRect.center.x - yesButtonRect.width - 110f * ImageScale;
        this.yesButtonRect.y = 376f * ImageScale;

        this.noButtonRect = new Rect(0f, 0f, skin.GetStyle("NoButton").normal.background.width * ImageScale, skin.GetStyle("NoButton").normal.background.height * ImageScale);
        this.noButtonRect.x = yesButtonRect.xMax + 25f * ImageScale;
        this.noButtonRect.y = 370f * ImageScale;

        this.neverButtonRect = new Rect(0f, 0f, skin.GetStyle("NeverButton").normal.background.width * ImageScale, skin.GetStyle("NeverButton").normal.background.height * ImageScale);
        this.neverButtonRect.x = noButtonRect.xMax + 25f * ImageScale;
        this.neverButtonRect.y = 364f * ImageScale;

        this.closeButtonRect = new Rect(0f, 0f, skin.GetStyle("CloseButton").normal.background.width * ImageScale, skin.GetStyle("CloseButton").normal.background.height * ImageScale);
        // Only 76 scaled pixels are subtracted from the panel's right edge, whatever the button's
        // own width is.
        this.closeButtonRect.x = shareRect.xMax - 76f * ImageScale;
        this.closeButtonRect.y = shareRect.y;

        this.tagButtonRect = new Rect(0f, 0f, skin.GetStyle("TagButton").normal.background.width * ImageScale, skin.GetStyle("TagButton").normal.background.height * ImageScale);
        // Unlike the answer buttons, the toggle is placed relative to the panel's top-left corner.
        this.tagButtonRect.x = shareRect.x + 183 * ImageScale;
        this.tagButtonRect.y = shareRect.y + 350 * ImageScale;

        // Runs on every Initialize, so every reload after a button press turns the tag toggle back
        // on.
        TagFriend = true;
    }

    public override FacebookMenuOptions.ShareMenuEnum OnPaint()
    {
        FacebookMenuOptions.ShareMenuEnum selectedOption = FacebookMenuOptions.ShareMenuEnum.None;

        if (borderFrameTexture == null) {
            Initialize();
        }

        GUI.skin = skin;
        GUI.Box(shareRect, string.Empty, "SharePanel");

        if (GUI.Button(yesButtonRect, string.Empty, "YesButton")) {
            selectedOption = FacebookMenuOptions.ShareMenuEnum.PostTrickShot;
            FlushTexture();
        }

        if (GUI.Button(noButtonRect, string.Empty, "NoButton")) {
            selectedOption = FacebookMenuOptions.ShareMenuEnum.CloseMenu;
            FlushTexture();
        }

        if (GUI.Button(neverButtonRect, string.Empty, "NeverButton")) {
            selectedOption = FacebookMenuOptions.ShareMenuEnum.CloseMenu;
            // Saving at once writes the preference out immediately instead of leaving it pending
            // in PlayerPrefs.
            PlayerPrefs.SetInt(FacebookManager.FB_NEVER_SHARE_CONTENT, 0);
            PlayerPrefs.Save();
            FlushTexture();
        }

        if (GUI.Button(closeButtonRect, string.Empty, "CloseButton")) {
            selectedOption = FacebookMenuOptions.ShareMenuEnum.CloseMenu;
            FlushTexture();
        }

        // The toggle's state is read back on every pass and stored in the field, which TagFriend
        // exposes to callers.
        this.tagFriend = GUI.Toggle(tagButtonRect, tagFriend, string.Empty, "TagButton");

        // Upgrades a Yes press to the tagged variant when the toggle is on. FlushTexture here does
        // nothing, because the Yes branch has already unloaded the texture.
        if (selectedOption == FacebookMenuOptions.ShareMenuEnum.PostTrickShot && tagFriend) {
            selectedOption = FacebookMenuOptions.ShareMenuEnum.PostTrickShotWithTag;
            FlushTexture();
        }

        return selectedOption;
    }

    private void LoadTexture() {
        this.borderFrameTexture = (Texture2D)Strings.LoadLocalizedResource(BORDER_FRAME_IMAGE, typeof(Texture2D));
    }

    private void FlushTexture() {
        if (borderFrameTexture != null) {
            Resources.UnloadAsset(borderFrameTexture);
            this.borderFrameTexture = null;
        }
    }
}
