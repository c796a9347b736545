/*
 * Stores the global sound on/off state in PlayerPrefs and applies it to AudioListener.volume. It
 * is a scene-persistent singleton that other scripts query through Instance and IsSoundEnabled.
 * Start reapplies the saved state, and each state change raises OnSoundEnabled or OnSoundDisabled
 * after the volume is set.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public delegate void AudioManagerCallBack();

	private const string SOUND_ENABLED_KEY = "SOUND_ENABLED";
	private const string SOUND_VOLUME_KEY = "SOUND_VOLUME";
	private static AudioManager instance;
	public bool makePersistent = true;

	public event AudioManager.AudioManagerCallBack OnSoundEnabled;
	public event AudioManager.AudioManagerCallBack OnSoundDisabled;

	public static AudioManager Instance {
		get {
			return AudioManager.instance;
		}
	}
	
	//Awake is always called before any Start functions
	void Awake()
	{		
		//Check if instance already exists
		if (AudioManager.Instance == false)
		{
			// The first instance to wake becomes the singleton; a later copy leaves it unchanged
			// and is not destroyed.
			AudioManager.instance = this;
			
			//Sets this to not be destroyed when reloading scene
			if(makePersistent)
				DontDestroyOnLoad(AudioManager.instance.gameObject);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		RestoreSoundVolume();
	}

	public static AudioSource FindOtherAudioSource(Collision c) {
		if (c.collider.audio != null)
			return c.collider.audio;
		else
			return FindParentAudioSource(c.collider.transform);
	}

	/// <summary>
	/// The search starts at the parent, so the child's own AudioSource is never returned; the
	/// result is null when no ancestor has one.
	/// </summary>
	public static AudioSource FindParentAudioSource(Transform child) {
		for (Transform currentParent = child.parent; currentParent != null; currentParent = currentParent.parent) {
			if (currentParent.audio != null)
				return currentParent.audio;
		}
		return null;
	}

	public void EnableSound ()
	{
		PlayerPrefs.SetInt(AudioManager.SOUND_ENABLED_KEY, 1);
		PlayerPrefs.Save();
		// Restores the volume saved by DisableSound, or 100 if none was ever saved.
		AudioListener.volume = PlayerPrefs.GetInt(AudioManager.SOUND_VOLUME_KEY, 100);
				
		if (this.OnSoundEnabled != null) this.OnSoundEnabled();
	}

	public void DisableSound ()
	{
		// The volume is saved as a whole number before muting, so that EnableSound can restore it.
		int currentVolume = Mathf.RoundToInt(AudioListener.volume);
		
		PlayerPrefs.SetInt(AudioManager.SOUND_ENABLED_KEY, 0);
		PlayerPrefs.SetInt(AudioManager.SOUND_VOLUME_KEY, currentVolume);
		PlayerPrefs.Save();

		AudioListener.volume = 0;
		
		if (this.OnSoundDisabled != null) this.OnSoundDisabled();
	}
	
	public void RestoreSoundVolume ()
	{
		if (IsSoundEnabled())
		{
			AudioListener.volume = PlayerPrefs.GetInt(AudioManager.SOUND_VOLUME_KEY, 100);
		
			if (this.OnSoundEnabled != null) this.OnSoundEnabled();
		}
		else 
		{
			AudioListener.volume = 0;
			
			if (this.OnSoundDisabled != null) this.OnSoundDisabled();
		}
	}

	public bool IsSoundEnabled ()
	{
		// An unset key counts as enabled, so sound is on at first launch.
		return PlayerPrefs.GetInt(AudioManager.SOUND_ENABLED_KEY, 1) != 0;
	}
}
