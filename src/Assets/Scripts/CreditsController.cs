/*
 * Shows a localized full-screen credits image that fades in, waits for a touch or click, and then
 * opens the main menu. The object survives that load, stops its audio, fades out and destroys
 * itself.
 */
using UnityEngine;

public class CreditsController : MonoBehaviour {
	
    enum FadeStatus
    {
        Paused = 0,
        FadeIn,
		FadeWaiting,
		FadeOut,
        
    }
	
    FadeStatus status = FadeStatus.FadeIn;
    float fadeSpeed = 2.0f;
    float alpha;
	
	public Texture2D creditsTexture;
	
	AudioSource audioSource;
	AudioListener audioListener;
	
	// Use this for initialization
	void Awake () {
		// Swaps the assigned texture for its localized version before anything is drawn.
		creditsTexture = Strings.LoadLocalizedResource (creditsTexture, true) as Texture2D;
		
		// When no SoundMenu object exists, music is played from the main camera's audio source
		// instead.
		Object sm = GameObject.Find("SoundMenu");
		if(sm == null) {
			//From a level whithout music
			PlayAudio ();
		}
	}
	
	// Use this for initialization
	void Start () {
		status = FadeStatus.FadeIn;
		// Kept across the level load so it can fade out over the next scene.
		DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () {
		switch (status)
        {
            case FadeStatus.FadeIn:
                // At a fadeSpeed of 2, the fade-in takes about half a second.
                alpha += fadeSpeed * Time.deltaTime;
                break;
            case FadeStatus.FadeWaiting:
                if (Input.touchCount > 0 ||Input.GetMouseButtonDown(0)) {
					LevelManager.Instance.GotoMainMenu();
                }
                break;
            case FadeStatus.FadeOut:
                alpha += -fadeSpeed * Time.deltaTime;
                break;
        }	
	}
	
	void OnGUI() {
		GUI.depth = 0;
		if(creditsTexture != null) {
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, Mathf.Clamp01(alpha));
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), creditsTexture, ScaleMode.ScaleAndCrop);
            // The state changes happen here in OnGUI rather than in Update. Passing 1 starts the
            // wait, and dropping below 0 frees the texture and destroys the object.
            if (alpha > 1)
            {
                status = FadeStatus.FadeWaiting;
                alpha = 1;
            }
            if (alpha < 0)
            {
				FlushTexture ();
				Destroy (gameObject);
				Destroy (this);
            }
		}
	}
	
	void OnLevelWasLoaded (int level) {
		StopAudio ();
		// Any level load, such as the main menu opened by a tap, starts the fade-out.
		status = FadeStatus.FadeOut;
	}

	void FlushTexture() {
        creditsTexture = null;
        Resources.UnloadUnusedAssets();
    }
	
	void PlayAudio () {
		
		audioListener = Camera.main.GetComponent("AudioListener") as AudioListener;
        audioListener.enabled = true;
		
		audioSource = Camera.main.GetComponent("AudioSource") as AudioSource;
        audioSource.enabled = true;
        audioSource.Play();
    }
	
    void StopAudio()
    {
        // Stops and disables only the source and listener that PlayAudio turned on.
        if (audioSource != null)
        {
            if (audioSource.enabled == true)
            {
                audioSource.Stop();

                audioSource.enabled = false;
				audioListener.enabled = false;
                audioSource = null;
				audioListener = null;
            }
		}
	}
}
