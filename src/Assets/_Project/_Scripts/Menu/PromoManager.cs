/*
 * Keeps a promotional campaign in step with a remote server. On the first instance's Awake it
 * queries the server with the system language and compares the returned numeric id with the
 * version stored in PlayerPrefs. On a newer id it saves the campaign's links and settings and
 * downloads menu and level images into persistentDataPath; otherwise it reuses the files already
 * saved there. Images are loaded back from disk through the same download coroutine and handed to
 * OnPromoMenuReady or OnPromoLevelReady subscribers. Other menu scripts read the stored version,
 * click version, probability and target link through the public getters.
 */
using UnityEngine;
using System.Collections;

public class PromoManager : MonoBehaviour
{

    /// <summary>
    /// PlayerPrefs keys; comparing the version with the click version decides whether the player
    /// has yet to click a campaign.
    /// </summary>
    private const string PROMO_VERSION_KEY = "__promo_version__";

    private const string PROMO_URL_KEY = "__promo_url__";
    private const string PROMO_FACEBOOK_URL_KEY = "__facebook_url__";
    private const string PROMO_VERSION_CLICK_KEY = "__promo_click_version__";
    private const string PROMO_DISABLE_CLIK_KEY = "__promo_disable_click__";
    private const string PROMO_PROBABILITY_KEY = "__promo_probability__";

	private const string PROMO_MENU_FILE = "promo_menu.png";
	private const string PROMO_LEVEL_FILE = "promo_level.png";

	public delegate void PromoTextureCallBack(Texture2D imageTexture);
    public event PromoTextureCallBack OnPromoMenuReady;
    public event PromoTextureCallBack OnPromoLevelReady;
	
	/// <summary>
	/// Set once an image file is expected on disk, either freshly downloaded or saved earlier;
	/// GetMenuTexture and GetLevelTexture do nothing until then.
	/// </summary>
	private bool promoMenuReady = false;
	private bool promoLevelReady = false;
	
    public bool makePersistent = true;

    private static string PROMO_URL_BASE = "http://promo-server.example/promo/";
    private static string PROMO_URL = PROMO_URL_BASE + "promo";

    private static PromoManager instance;

    public static PromoManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // Only the first instance becomes the singleton and starts the check; later instances
        // leave it untouched.
        if (!Instance)
        {
            instance = this;
            if (makePersistent)
            {
                DontDestroyOnLoad(instance.gameObject);
            }

            Init();
        }
    }

    void Init()
    {
        StartCoroutine(CheckPromoUpdate(UpdateTextures));
    }

    void Update()
    {
    }
    
    /// <summary>
    /// Static, so any MonoBehaviour can start it. The callback runs once the request completes and
    /// receives the parsed response text; checking for fields is left to the callback.
    /// </summary>
    public static IEnumerator CheckPromoUpdate(System.Action<JSONObject> callback)
    {
        // check for promo update (the server sends the language, to target product name)                
        string queryUrl = PROMO_URL + "?lang=" + Application.systemLanguage;
        WWW url = new WWW(queryUrl);
        yield return url;

        if (callback != null)
        {
            JSONObject json = new JSONObject(url.text);
            callback(json);
        }
    }

    /// <summary>
    /// Compares the server's id with the stored version, which defaults to -1, so any non-negative
    /// id counts as new on first run; a newer id is persisted at once through SaveData. Example:
    /// stored 4 with server id 5 saves and returns true, while server id 4 returns false.
    /// </summary>
    bool isNewVersion(JSONObject json)
    {
        bool result = false;

        if (json == null)
        {
            return result;
        }

        if (!json.HasField("id"))
        {
            return result;
        }
        
        JSONObject idJson = json.GetField("id");               
        
		int version = GetVersion();

        // The JSON number is truncated to int, so an id of 5.9 compares as 5.
        int newVersion = (int)idJson.n;
        if (newVersion > version)
        {
            SaveData(newVersion, json);
            result = true;
        }

        return result;
    }

    public static IEnumerator GetPromoTexture(string textureUrl, System.Action<Texture2D> callback)
    {
        LogNative("GetPromoTexture - texture: " + textureUrl);
        if (textureUrl == null)
        {
            yield break;
        }

        WWW imageTexture = new WWW(textureUrl);
        yield return imageTexture;

        LogNative("GetPromoTexture - imageTexture.error: " + imageTexture.error);

        if (imageTexture.error == null)
        {
            if (callback != null)
            {
                callback(imageTexture.texture);
            }
        }
    }

    void UpdateTextures(JSONObject json)
    {
        if (json == null)
        {
            return;
        }
		
        // A campaign that is not newer skips downloading and marks both images as already on disk,
        // loading the menu image at once if anyone is subscribed.
        if (!isNewVersion(json))
        {
			// notify texture is here
			promoMenuReady = true;
			promoLevelReady = true;
			if (OnPromoMenuReady != null)
			{
				GetMenuTexture();
			}
			
            return;
        }

        if (json.HasField("menu_texture"))
        {
            JSONObject jsonMainMenuTexture = json.GetField("menu_texture");
            Debug.Log("menu_texture: " + jsonMainMenuTexture);
            
            // Image names from the server are relative to the base promo path.
            StartCoroutine(GetPromoTexture((PROMO_URL_BASE + jsonMainMenuTexture.str), HandleMenuPromo));
        }

        if (json.HasField("level_texture"))
        {
            JSONObject jsonLevelTexture = json.GetField("level_texture");
            Debug.Log("level_texture: " + jsonLevelTexture);
            StartCoroutine(GetPromoTexture((PROMO_URL_BASE + jsonLevelTexture.str), HandleLevelPromo));
        }
    }
	
	private void HandleMenuPromo(Texture2D imageTexture)
	{
		Debug.Log("HandleMenuPromo....");
		// Saves the fresh image before raising the event, so later GetMenuTexture calls find it on
		// disk.
		SaveTexture(PROMO_MENU_FILE, imageTexture);
		promoMenuReady = true;
		if (OnPromoMenuReady != null)
		{
			OnPromoMenuReady(imageTexture);
		}
	}
	
	private void HandleLevelPromo(Texture2D imageTexture)
	{
        Debug.Log("HandleLevelPromo....");
		// Unlike the menu image, this raises no event; subscribers get the level image only
		// through GetLevelTexture.
		promoLevelReady = true;
		SaveTexture(PROMO_LEVEL_FILE, imageTexture);
	}

    private static void SaveTexture(string fileName, Texture2D imageTexture)
    {
        // Overwrites any earlier file of the same name, so only the newest campaign's image is
        // kept.
        var file = Application.persistentDataPath + "/" + fileName;
        var bytes = imageTexture.EncodeToPNG();
        System.IO.File.WriteAllBytes(file, bytes);
    }

    /// <summary>
    /// Returns true when a load was started, not when it finished. The image arrives later through
    /// OnPromoMenuReady, and nothing is raised if the file read reports an error.
    /// </summary>
    public bool GetMenuTexture()
	{
		bool result = false;
		LogNative("PromoManager.GetMenuTexture - promoMenuReady: " + promoMenuReady);
		if (promoMenuReady)
		{
           string bgPromoTextureUrl = "file://" + Application.persistentDataPath + "/" + PROMO_MENU_FILE;
			StartCoroutine(GetPromoTexture(bgPromoTextureUrl, NotifyMenuTextureReady));
			result = true;
		}
	
		return result;
	}
	
	public bool GetLevelTexture()
	{
		bool result = false;
		if (promoLevelReady)
		{
           string bgPromoTextureUrl = "file://" + Application.persistentDataPath + "/" + PROMO_LEVEL_FILE;
			StartCoroutine(GetPromoTexture(bgPromoTextureUrl, NotifyLevelTextureReady));
			result = true;
		}
	
		return result;
	}
	
	private void NotifyMenuTextureReady(Texture2D imageTexture)
	{
		if (OnPromoMenuReady != null)
		{
			OnPromoMenuReady(imageTexture);
		}
	}
	
	private void NotifyLevelTextureReady(Texture2D imageTexture)
	{
		if (OnPromoLevelReady != null)
		{
			OnPromoLevelReady(imageTexture);
		}
	}

    /// <summary>
    /// Fields missing from the response fall back to null links, clicks enabled and a probability
    /// of 0.5; the version is written in the same Save as these values, so they stay together.
    /// </summary>
    void SaveData(int version, JSONObject json)
    {
        string promoUrl = null;
        string facebookUrl = null;
        int promoDisable = 0;
        float pProbability = 0.5f;


        if (json.HasField("promo_url"))
        {
            JSONObject promoJsonUrl = json.GetField("promo_url");
            promoUrl = promoJsonUrl.str;
        }
 
        if (json.HasField("facebook_url"))
        {
            JSONObject facebookJsonUrl = json.GetField("facebook_url");
            facebookUrl = facebookJsonUrl.str;
        }

        if (json.HasField("disable_promo_click"))
        {
            JSONObject promoDisableJson = json.GetField("disable_promo_click");
            promoDisable = (int)promoDisableJson.n;
        }

        if (json.HasField("promo_probability"))
        {
            JSONObject promoPropJson = json.GetField("promo_probability");
            pProbability = promoPropJson.n;
        }

        PlayerPrefs.SetInt(PROMO_VERSION_KEY, version);

        PlayerPrefs.SetString(PROMO_URL_KEY, promoUrl);
        PlayerPrefs.SetString(PROMO_FACEBOOK_URL_KEY, facebookUrl);
        PlayerPrefs.SetInt(PROMO_DISABLE_CLIK_KEY, promoDisable);
        PlayerPrefs.SetFloat(PROMO_PROBABILITY_KEY, pProbability);
        PlayerPrefs.Save();
    }

    public int GetVersion()
    {
        return PlayerPrefs.GetInt(PROMO_VERSION_KEY, -1);
    }

    /// <summary>
    /// Prefers the Facebook link when the Facebook app is installed and a non-empty link is stored;
    /// otherwise returns the general promo link.
    /// </summary>
    public string GetPromoUrl()
    {
        string promoUrl = PlayerPrefs.GetString(PROMO_URL_KEY);
        string facebookUrl = PlayerPrefs.GetString(PROMO_FACEBOOK_URL_KEY);

        if (FacebookManager.Instance.IsFacebookInstalled())
        {
            if (facebookUrl != null && facebookUrl.Length > 0)
            {
                promoUrl = facebookUrl;
            }
        }

        return promoUrl;
    }

    public int GetClickedPromoVersion()
    {
        return PlayerPrefs.GetInt(PROMO_VERSION_CLICK_KEY, -1);
    }

    /// <summary>
    /// Records the current campaign as clicked, so callers comparing GetVersion with
    /// GetClickedPromoVersion stop showing it; skipped while clicks are disabled.
    /// </summary>
    public void SetClickedPromoVersion()
    {
        if (!IsPromoClickDisabled())
        {
            PlayerPrefs.SetInt(PROMO_VERSION_CLICK_KEY, GetVersion());
        }
    }

    public float GetProbability(float defaultValue)
    {
        return PlayerPrefs.GetFloat(PROMO_PROBABILITY_KEY, defaultValue);
    }

    public bool IsPromoClickDisabled()
    {
        // With no stored value, clicks count as disabled; SaveData writes 0 unless the server says
        // otherwise.
        return PlayerPrefs.GetInt(PROMO_DISABLE_CLIK_KEY, 1) != 0;
    }
    public string GetMenuFileUrl()
    {
		return null;
    }

    public string GetLevelFileUrl()
    {
        return null;
    }
	
	public static void LogNative(string message)
	{
	}
}
