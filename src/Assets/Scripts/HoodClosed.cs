/*
 * Plays this object's audio from the start the first time a collider named Hood enters its trigger
 * with sound enabled; later entries are ignored.
 */
using UnityEngine;

public class HoodClosed : MonoBehaviour {

	private AudioSource MyAudioSource;
	private bool Play = true;

	// Use this for initialization
	void Start () {
		this.MyAudioSource = this.audio;
	}

	void OnTriggerEnter(Collider other)
	{
		if (Play && AudioManager.Instance && AudioManager.Instance.IsSoundEnabled() &&
		    "Hood".Equals(other.gameObject.name) && this.MyAudioSource) 
		{
			if(this.MyAudioSource.isPlaying)
				this.MyAudioSource.Stop();

			this.MyAudioSource.Play();
			this.Play = false;
		}
	}
}
