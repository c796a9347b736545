/*
 * A 3D store button that, when selected, records a tracking event and, if in-app purchases are
 * enabled, asks IAPManager to restore past transactions and shows a short localized toast.
 */
using UnityEngine;

public class StoreBtnRestore : Tile3D {

	// Use this for initialization
	public override void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public override void DoSelectedVisual()
	{
		base.DoSelectedVisual();
	}
	
	public override void DoSelectedAction()
	{
		FlurryManager.Instance.TrackEvent("StoreButton - Restore Clicked.");
		
		if (IAPManager.Instance.IsIAPEnabled)
		{
			IAPManager.Instance.RestoreTransactions();
			string restoreMsg = Strings.getLocalizedString(Strings.Id.REQUEST_RESTORE_MSG);
			ApplicationManager.Instance.showToast(restoreMsg, AndroidToolsPlugin.ToastLength.SHORT);
		}
	}
	
	public void OnCurtainClosed()
	{
		// The renderer's current state picks the direction, so each call flips the button between
		// shown-and-clickable and hidden-and-unclickable, its first child's renderer included.
		if (this.renderer.enabled)
		{
			disableBtn();
		} else {
			enableBtn();
		}
	}
	
	private void disableBtn()
	{
		this.collider.enabled = false;
		this.renderer.enabled = false;
		this.transform.GetChild(0).renderer.enabled = false;		
	}
	
	private void enableBtn()
	{
		this.collider.enabled = true;
		this.renderer.enabled = true;
		this.transform.GetChild(0).renderer.enabled = true;
	}
}
