/*
 * Plays the AudioSource on each collision with a Ball-tagged object while sound is enabled; each
 * such hit calls Play again, restarting a clip that is already playing.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Collider))]
public class StandardHitByBallSound : MonoBehaviour
{
	private AudioSource MyAudioSource;

	// Use this for initialization
	void Start ()
	{
		this.MyAudioSource = this.audio;
	}

	void OnCollisionEnter(Collision collision)
	{
		if (AudioManager.Instance && AudioManager.Instance.IsSoundEnabled() &&
		    "Ball".Equals(collision.gameObject.tag) && this.MyAudioSource) {
			this.MyAudioSource.Play();
		}
	}
}
