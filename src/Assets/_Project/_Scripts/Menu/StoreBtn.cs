/*
 * Store tile: with in-app purchases disabled it shows a coming-soon GUI built on first press;
 * otherwise it moves the menu camera to the store view. OnCurtainClosed flips whether it is
 * visible and clickable.
 */
using UnityEngine;

public class StoreBtn : Tile3D 
{
    public GUISkin comingSoonSkin;
    private ComingSoonMenu comingSoonMenu;

    public override void Start()
    {
        comingSoonSkin = Strings.LoadLocalizedResource(comingSoonSkin) as GUISkin;
        base.Start();
    }

    void Update()
    {
    }

	public override void DoSelectedVisual()
    {
        base.DoSelectedVisual();
    }

    public override void DoSelectedAction()
    {
        FlurryManager.Instance.TrackEvent("StoreButtonClicked.");
		if(!IAPManager.Instance.IsIAPEnabled)
		{
			if(comingSoonMenu == null)
			{
				// Created once and reused; OnGUI paints it on every GUI pass after that.
				comingSoonMenu = new ComingSoonMenu(comingSoonSkin);
                comingSoonMenu.Initialize();
			}
			comingSoonMenu.ShowComingSoon = true;
		}
		else
		{
	        MMenuCamera.GoToStoreView();
		}
    }

    void OnGUI()
    {
        if (comingSoonMenu != null)
        {
            comingSoonMenu.OnPaint();
        }
    }

    /// <summary>
    /// Each call inverts the current state, so callers must pair calls to keep it in step.
    /// </summary>
    public void OnCurtainClosed()
    {
        if (renderer.enabled)
        {
            disableBtn();
        }
        else
        {
            enableBtn();
        }
    }
    
    private void disableBtn()
    {
        collider.enabled = false;
        renderer.enabled = false;
    }
    
    private void enableBtn()
    {
        collider.enabled = true;
        renderer.enabled = true;
    }
}
