/*
 * Runs a slide-in panel that either promotes a new campaign or asks the player to rate the game.
 * In Start, an unclicked campaign that wins a random roll and has a saved image takes priority.
 * Otherwise the rate request appears from a set run count until the player answers it once. The
 * panel slides in, waits, slides out and destroys itself. Child yes and no buttons record the
 * answer through setRateUsClicked and cut the stay short with onClickAction.
 */
using UnityEngine;
using System.Collections;

public class RateUsBtn : MonoBehaviour 
{
	private const string RATE_US_KEY = "RATE_US_THANKS";
	
	public enum PanelStateEnum {Rate, Promo};
	
	public Texture2D defaultTexture;
	
	/// <summary>
	/// firstRunOn is the minimum run count before the rate request appears.
	/// </summary>
	public int firstRunOn = 3;
	public int thenOnEach = 3;
	
	private bool showRateUs = false;
	private Vector3 targetPos;
	
	private PanelStateEnum panelState = PanelStateEnum.Rate;
	
	// Use this for initialization
	void Start () 
    {
		defaultTexture = Strings.LoadLocalizedResource(defaultTexture, true) as Texture2D;
		renderer.material.mainTexture = defaultTexture;
		
        int runCount = ApplicationManager.Instance.GetRunCount();

        if (runCount >= 10 && SocialManager.Instance != null)
        {
            SocialManager.Instance.UnlockAchievement(AchievementsIds.TIMES_PLAYED);
        }

		
		// A promo needs a campaign newer than the last clicked one and a roll under the stored
		// probability, which defaults to 0.4. Example: with probability 0.4, a roll of 0.3 shows
		// it and 0.7 does not.
		if (PromoManager.Instance.GetVersion() > getClickedPromoVersion() && 
                Random.Range(0.01f, 1f) < PromoManager.Instance.GetProbability(0.4f))
		{
			RegisterPromoListener();
			// The listener is registered first, so the image raised by GetMenuTexture reaches
			// UpdateTexture; if no image is ready the listener is dropped and the rate path runs.
			if (PromoManager.Instance.GetMenuTexture())
			{
				FlurryManager.Instance.TrackEvent("Promotion_Displayed");
				setPanelState(PanelStateEnum.Promo);
				
				
				Enable(true);
			}
			else
			{
				UnregisterPromoListener();
			}
		}
		if (panelState != PanelStateEnum.Promo)
		{
			if (!getRateUsClicked()) 
	        {
	            int currentRunCount = ApplicationManager.Instance.GetRunCount();
	            if (currentRunCount >= firstRunOn)
	            {
					// This roll only decides whether the display is tracked; the panel is enabled
					// either way.
					float rand = Random.Range(0.01f, 1f);
					if(rand < 0.5f)
					{
						FlurryManager.Instance.TrackEvent("Rate_Displayed");
					}
	                
					Enable(true);
	            }
	
	            // With the run count below firstRunOn the panel never showed, so it is removed.
	            if (!showRateUs)
	            {
	                Destroy(gameObject);
	            }
	        }
	        else 
	        {
	            Destroy(gameObject);
	        }
		}
	}
	
	public void Enable(bool enable)
	{
	    showRateUs = enable;
	    if (showRateUs)
	    {
			StartCoroutine(MoveController());
	    }
	}
	
	// Update is called once per frame
	void Update () 
    {
    	if (showRateUs)
	    {
	        // Moves a fixed fraction of the remaining distance each frame, so the motion slows as
	        // it nears targetPos.
	        transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, 1.25f * Time.deltaTime);
	    }
	}
	
	/// <summary>
	/// Holds in place for 2 seconds, slides on screen for 9 seconds, slides off, then destroys the
	/// panel 2 seconds later.
	/// </summary>
	IEnumerator MoveController()
	{
		targetPos = transform.localPosition;
		
		yield return new WaitForSeconds(2);
		targetPos = new Vector3 (0.8f, -0.5f, 3.5f);
		
		yield return new WaitForSeconds(9);
		targetPos = new Vector3 (0.8f, -1.75f, 3.5f);
		
		yield return new WaitForSeconds(2);
		Destroy(gameObject);
	}
	
	public void setRateUsClicked()
	{
		if(panelState == PanelStateEnum.Promo)
		{
			FlurryManager.Instance.TrackEvent("Promotion_Clicked");
			PromoManager.Instance.SetClickedPromoVersion();
		}
		else
		{
			// 10 is the marker getRateUsClicked checks for; once it is stored, the rate request
			// never returns.
			PlayerPrefs.SetInt(RATE_US_KEY, 10);
			FlurryManager.Instance.TrackEvent("Rate_Clicked");
		}
		PlayerPrefs.Save();
	}

    /// <summary>
    /// Stops the timed sequence and slides straight off, destroying the panel after 2 seconds.
    /// </summary>
    public void onClickAction()
    {
		StopAllCoroutines();
		targetPos = new Vector3 (0.8f, -1.75f, 3.5f);
		
		Destroy(gameObject, 2);
    }
	
	private bool getRateUsClicked()
	{
		int rateUs = PlayerPrefs.GetInt(RATE_US_KEY, -1);
		return rateUs == 10;
	}
	
	private int getClickedPromoVersion()
	{
		return PromoManager.Instance.GetClickedPromoVersion();
	}
	
	private void setPanelState(PanelStateEnum newState)
	{
		this.panelState = newState;
	}
	
	public void UpdateTexture(Texture2D fileTexture)
    {
		// Ignores images for a campaign the player has already clicked.
		if (PromoManager.Instance.GetVersion() > getClickedPromoVersion())
		{
	        renderer.material.mainTexture = fileTexture;
		}
	}
	
	private void RegisterPromoListener()
	{
		PromoManager.Instance.OnPromoMenuReady += UpdateTexture;
	}
	
	private void UnregisterPromoListener()
	{
		PromoManager.Instance.OnPromoMenuReady -= UpdateTexture;
	}
	
	public void OnDestroy()
	{
		UnregisterPromoListener();
	}
	
	public PanelStateEnum GetState()
	{
		return this.panelState;
	}
}
