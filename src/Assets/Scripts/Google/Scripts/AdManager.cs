using System;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    private bool isInitilized = false;

    // Declare private instance of our conponent
    private static AdManager instance;

    // Declare our member variables
    private bool isEnabled = true;

    [SerializeField]
    public bool makePersistent = true;

    // Static publisher Id
	public static String ADMOB_PUBLISHER_ID = "YOUR_ADMOB_PUBLISHER_ID";

    // Getter for private AdManager instance
    public static AdManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // Check if instance exists
        if (!Instance)
        {
            // Assign this to instance
            instance = this;
            // If it's supposed to be made persistent
            if (makePersistent)
                // Don't destroy it on between levels
                DontDestroyOnLoad(instance.gameObject);
            // Ads start off. Because nothing is initialised yet, nothing is destroyed here; ads
            // stay off until Enable(true).
            Enable(false);
        }
    }

    void Init ()
    {
        isInitilized = true;
        AdPluginAndroid.Init (ADMOB_PUBLISHER_ID);
	}

    // Whether or not we're enabled
    public bool IsEnabled()
    {
        return isEnabled;
    }

    // Sets whether or not we're enabled
    public void Enable(bool enabled)
    {
        isEnabled = enabled;
        if (isEnabled)
        {
            showAd ();
        }
        else if (!isEnabled && isInitilized)
        {
            // Resets isInitilized, so the next showAd initialises the plugin again.
            destroyAdView();
        }
    }

    public void destroyAdView()
    {
        isInitilized = false;
        AdPluginAndroid.destroyAd ();	
	}

    public void setRelativeAdPosition(float x, float y)
    {
        if (isEnabled)
        {}
    }

    public void setAbsoluteAdPosition(int x, int y)
    {
        if (isEnabled)
        { }
    }

    public void showAd()
    {
        if (isEnabled)
        {
            // The first call only initialises the plugin; an ad is shown on a later call.
            if (!isInitilized)
            {
                Init();
            }
            else
            {
                AdPluginAndroid.ShowAd();
            }
        }
    }
	
	public void hideAd ()
	{	
		if (isEnabled)
		{		
        	AdPluginAndroid.HideAd ();
		}
	}

    void OnDestroy ()
    {
        // Runs whether or not the plugin was initialised.
        this.destroyAdView ();
    }

    // These are our Callbacks invoked from Java
    //--------------------------------
    public void DidReceiveAd(string notused)
    {
    }

    public void WillPresentFullScreenModal(string notused)
    {
    }

    public void DidDismissFullScreenModal(string notused)
    {
    }
    //--------------------------------
}
