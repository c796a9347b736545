/*
 * On the first Ball hit, flips this object half a turn, turns and enables the water emitter below
 * it, and plays its audio. In scenes whose name contains "fire" it also fades out the Fire1
 * emitters.
 */
using UnityEngine;
using System.Collections;
using System;

public class TanqueTorneira : MonoBehaviour {

	private ParticleEmitter WaterSource;
	private AudioSource MyAudio;

	// Use this for initialization
	void Start () {
		this.WaterSource = GetComponentInChildren<ParticleEmitter>();
		this.MyAudio = this.audio;
	}

	void OnCollisionEnter(Collision collision) 
	{
		// Enabling the emitter below makes later hits fail this check, so the reaction happens
		// only once.
		if(("Ball".Equals(collision.gameObject.tag)) && this.WaterSource && (!this.WaterSource.enabled))
		{
			this.transform.Rotate(new Vector3(180, 0, 0));

			if(Application.loadedLevelName.Contains("fire"))
			{
				this.WaterSource.transform.Rotate(new Vector3(180, 0, 45), Space.World);
				
				StartCoroutine(ExtinghishFire());
			}
			else
			{
				this.WaterSource.transform.Rotate(new Vector3(180, 45, 45), Space.World);
			}
				this.WaterSource.enabled = true;

				if(AudioManager.Instance && AudioManager.Instance.IsSoundEnabled() && this.MyAudio)
				{
					this.MyAudio.Play();
				}

		}
	}

	/// <summary>
	/// Waits 0.4 s, then halves every Fire1 emitter's energy range 15 times at 0.3 s intervals.
	/// Fire1's audio stops once a max energy reaches 0.5 or less; a max of 8 gets there on the
	/// fourth pass.
	/// </summary>
	IEnumerator ExtinghishFire()
	{
		yield return new WaitForSeconds(0.4f);

		GameObject Fire = GameObject.Find("Fire1");
		ParticleEmitter[] PEArray = Fire.GetComponentsInChildren<ParticleEmitter>();

		for(int i = 0; i < 15; i++)
		{
			foreach(ParticleEmitter pe in PEArray)
			{
				pe.minEnergy /= 2;
				pe.maxEnergy /= 2;

				if(pe.maxEnergy <= 0.5f)
				{
					Fire.audio.Stop();
				}
			}

			yield return new WaitForSeconds(0.3f);
		}
	}
}
