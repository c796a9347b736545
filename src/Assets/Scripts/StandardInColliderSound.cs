/*
 * Plays the AudioSource when a Ball-tagged collider enters this trigger with sound enabled,
 * restarting the clip if it is already playing. With Once set, only the first entry plays.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Collider))]
public class StandardInColliderSound : MonoBehaviour
{
	public bool Once = false;
	private bool Played = false;
	private AudioSource MyAudioSource;

	// Use this for initialization
	void Start ()
	{
		this.MyAudioSource = this.audio;
	}

	void OnTriggerEnter(Collider other)
	{
		if ("Ball".Equals(other.tag) && !Played && AudioManager.Instance && AudioManager.Instance.IsSoundEnabled()) {
			if(this.MyAudioSource.isPlaying)
				this.MyAudioSource.Stop();
			this.MyAudioSource.Play();
			Played = Once;
		}
	}
}
