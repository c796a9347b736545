/*
 * Plays menu music on this object's AudioSource, following AudioManager's sound on and off events.
 * When playback starts, the volume fades up to 0.75 at 0.15 per second.
 */
using UnityEngine;

public class SoundMenu : MonoBehaviour 
{
	public 	AudioClip	MenuClip;
	
	private	bool		fadeOut = false;
    private	bool		fadeIn = false;

	private float fadeSpeed = 0.15f;
	// Use this for initialization
	void Start () 
	{
		// Volume starts at zero, so the fade-in in PlayMusic rises from silence.
		audio.volume = 0f;
		fadeOut = false;
		fadeIn = false;
		
		AudioManager am = AudioManager.Instance;
		if(am != null)
		{
			AudioManager.Instance.OnSoundEnabled += OnSoundEnabled;
			AudioManager.Instance.OnSoundDisabled += OnSoundDisabled;
			
			if(am.IsSoundEnabled())
			{
		        PlayMusic();
		    }
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(fadeOut)
		{
            audio.volume += -fadeSpeed * Time.deltaTime;
            if (audio.volume <= 0)
            {
                audio.volume = 0;
                fadeOut = false;
            }
		}
		else if(fadeIn)
		{
            audio.volume += fadeSpeed * Time.deltaTime;
            // At 0.15 per second, a fade from 0 reaches the 0.75 cap in about five seconds.
            if (audio.volume >= 0.75f)
            {
                audio.volume = 0.75f;
                fadeIn = false;
            }
		}
	}
	
	void OnDestroy()
	{
		// Unsubscribes so the singleton's events no longer reach this destroyed object.
		AudioManager am = AudioManager.Instance;
		if (am != null)
		{
            AudioManager.Instance.OnSoundEnabled -= OnSoundEnabled;
            AudioManager.Instance.OnSoundDisabled -= OnSoundDisabled;
		}
	}

    public void OnSoundEnabled()
    {
        PlayMusic();
    }
    
    public void OnSoundDisabled()
    {
        StopMusic();
    }

    public void PlayMusic()
    {
        // The guard keeps repeated enable events from restarting the clip.
        if(!audio.isPlaying)
		{
			fadeIn = true;
			fadeOut = false;
            audio.Play();
		}
    }
	
	public void StopMusic()
    {
		if(audio.isPlaying)
		{
			fadeIn = false;
			fadeOut = true;
            audio.Stop();
		}
    }
}
