/*
 * Store button that logs each press and, when purchases are enabled, requests a fixed product
 * through IAPManager; OnCurtainClosed toggles its visibility and clickability.
 */
using UnityEngine;

public class StoreBtnBuy : Tile3D 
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
        FlurryManager.Instance.TrackEvent("StoreButton - Buy GoldenBall Clicked.");
		if(IAPManager.Instance.IsIAPEnabled)
		{
		    IAPManager.Instance.PurchaseProduct("trickyshot.store.bundleskip");
		}
    }
	
	/// <summary>
	/// Toggles rather than sets, like the other store buttons, so calls must stay paired.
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
