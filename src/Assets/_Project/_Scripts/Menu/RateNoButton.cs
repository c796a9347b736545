/*
 * Child button of the rate panel: on press it records the panel as answered and starts the
 * parent's slide-out and removal.
 */
using UnityEngine;

public class RateNoButton : Clickable 
{
	public override void OnDown()
	{
		RateUsBtn rateBtn = transform.parent.GetComponent<RateUsBtn>();
		rateBtn.setRateUsClicked();
		rateBtn.onClickAction();
	}
	
	public override void OnCancel()
	{
		
	}
	
    public override void DoSelectedVisual() 
    {
    }

    public override void DoSelectedAction() 
    {
    }
}
