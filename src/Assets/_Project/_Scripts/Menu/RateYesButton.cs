/*
 * Child button of the rate panel that acts on a yes. It records the answer, opens the promo link
 * in promo mode or the platform store in rate mode, and then slides the parent panel away.
 */
using UnityEngine;

public class RateYesButton : Clickable 
{
	public override void OnDown()
	{
		RateUsBtn rateBtn = transform.parent.GetComponent<RateUsBtn>();
		rateBtn.setRateUsClicked();

        if (rateBtn.GetState() == RateUsBtn.PanelStateEnum.Promo)
        {
            string promoUrl = PromoManager.Instance.GetPromoUrl();
            if (promoUrl != null)
            {
                Application.OpenURL(promoUrl);
            }
        }
        else if(LevelManager.Instance)
        {
            LevelManager.Instance.LaunchPlatformStore();
        }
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
