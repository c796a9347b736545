/*
 * Plays the car's audio clip when the ball touches it, by trigger or by collision, if sound is
 * enabled and the clip is not already playing.
 */
using UnityEngine;

public class Car : MonoBehaviour {
	
	private AudioSource MyAudio;
	
	// Use this for initialization
	void Start () {
		MyAudio = audio;
	}
	
	protected void OnTriggerEnter(Collider other) 
	{
		if ("Ball".Equals(other.gameObject.tag))
		{
			PlaySound();
		}
		
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		if ("Ball".Equals(collision.gameObject.tag))
		{
			PlaySound();
		}
	}
	
	private void PlaySound() 
	{
		if (AudioManager.Instance && AudioManager.Instance.IsSoundEnabled() && !MyAudio.isPlaying)
		{
			MyAudio.Play();
		}
	}
}
