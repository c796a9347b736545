/*
 * Draws a full-screen modal panel with immediate-mode GUI while ShowComingSoon is true. Setting
 * that property pauses the game, and clicking the backdrop, the centred panel or its close button
 * hides the panel and resumes. Initialize must run before the first OnPaint, because it sizes all
 * three rectangles from the skin's textures and ImageScale.
 */
using UnityEngine;

using ComingSoonMenuOptions;

public class ComingSoonMenu : HudMenu<ComingSoonMenuEnum>
{
	private bool showComingSoon = false;

    private Rect backgroundRect;
    private Rect comingSoonRect;
    private Rect closeButtonRect; 

	public ComingSoonMenu(GUISkin skin) : base(skin) {}
	
	public bool ShowComingSoon { 
		get { return showComingSoon; } 
		// The setter pauses on every assignment, including false; only the clicks in OnPaint
		// resume the game.
		set { showComingSoon = value; ApplicationManager.Instance.PauseGame(); } 
	}
	
	
	public void Initialize()
	{
		InitializeGUIElements();
	}
	
	public override ComingSoonMenuEnum OnPaint()
	{
		ComingSoonMenuEnum result = ComingSoonMenuEnum.None;
		
		if(showComingSoon)
		{
            GUI.skin = skin;
            if (GUI.Button(backgroundRect, string.Empty, "BackgroundPanel") || GUI.Button(comingSoonRect, string.Empty, "ComingSoonPanel"))
            {
                showComingSoon = false;
				ApplicationManager.Instance.ResumeGame();
            }

            if (GUI.Button(closeButtonRect, string.Empty, "CloseButton"))
            {
                showComingSoon = false;
				ApplicationManager.Instance.ResumeGame();
            }
    	    // Resets the skin so GUI drawn later in the frame falls back to the default skin
    	    // instead of this menu's styles.
    	    GUI.skin = null;
		}
		
		// Always None: closing is handled here rather than reported to the caller.
		return result;
	}
	
	private void InitializeGUIElements()
	{
        backgroundRect = new Rect(0, 0, Screen.width, Screen.height);

        GUIStyle comingSoon = skin.GetStyle("ComingSoonPanel");
        float width = (comingSoon.normal.background.width * ImageScale);
		float height = (comingSoon.normal.background.height * ImageScale);
        // Centres the panel, e.g. a 400-wide texture at ImageScale 1 on an 800-wide screen gets x
        // = 200.
        comingSoonRect = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);

        GUIStyle closeButton = skin.GetStyle("CloseButton");
		width = (closeButton.normal.background.width * ImageScale);
		height = (closeButton.normal.background.height * ImageScale);
        // Right-aligned with the panel's top edge, so the button sits in the panel's top-right
        // corner.
        closeButtonRect = new Rect(comingSoonRect.xMax - (width), comingSoonRect.y, width, height);
	}
}
