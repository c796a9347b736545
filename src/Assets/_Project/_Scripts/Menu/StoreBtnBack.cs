/*
 * Back button in the store view that returns the menu camera to scene selection; its visibility
 * toggles along with its first child on OnCurtainClosed.
 */
using UnityEngine;

public class StoreBtnBack : Tile3D 
{
    public override void Start()
    {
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
        FlurryManager.Instance.TrackEvent("StoreButton - Back Clicked.");
		// Checked so a press during a transition or outside the store does nothing.
		if(MMenuCamera.isOnStoreView())
		{
		    MMenuCamera.GoToSceneSelection();
		}
    }
	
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
		// Expects a first child with a renderer, which is hidden and shown together with the
		// button.
		transform.GetChild(0).renderer.enabled = false;
    }
    
    private void enableBtn()
    {
        collider.enabled = true;
        renderer.enabled = true;
		transform.GetChild(0).renderer.enabled = true;
    }
}
