/*
 * Keeps the AudioSource playing while the rigidbody moves or spins, and stops it once both
 * velocities are zero; the check runs every frame. Start caches the needed components and hands
 * itself to each StandardMovingChild below it, and those children forward their own motion here.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class StandardMovingSound : MonoBehaviour
{
	protected Rigidbody ObjectRigidbody;
	public AudioSource ObjectAudio;
	protected bool Ready = false;
	protected AudioManager AudioManagerInstance;
	private Vector3 VectorZero;
	private StandardMovingSound Child;

	// Use this for initialization
	protected virtual void Start ()
	{
		this.ObjectRigidbody = this.rigidbody;
		// An AudioSource assigned in the inspector takes precedence over the one on this object.
		if (!this.ObjectAudio) 
			this.ObjectAudio = this.audio;
		this.VectorZero = Vector3.zero;
		this.AudioManagerInstance = AudioManager.Instance;
		// AudioManager is read only here; if no instance exists yet, Ready stays false and Update
		// never plays.
		this.Ready = this.ObjectRigidbody != null && this.ObjectAudio != null && this.AudioManagerInstance != null;
		StandardMovingChild[] children = this.GetComponentsInChildren<StandardMovingChild>();
		foreach(StandardMovingChild child in children)
		{
			child.ParentLoaded(this);
		}
	}

	void Update ()
	{
		if (this.Ready) { 
			if (this.ObjectRigidbody.angularVelocity != this.VectorZero || this.ObjectRigidbody.velocity != this.VectorZero)
				this.ObjectMoving();
			else
				this.ObjectStopped();
		}
	}

	private void ObjectMoving()
	{
		if (AudioManagerInstance && AudioManagerInstance.IsSoundEnabled())
			this.ExecuteSound();
	}

	private void ObjectStopped()
	{
		// With sound disabled neither branch acts, so a clip that is already playing keeps
		// playing.
		if (AudioManagerInstance && AudioManagerInstance.IsSoundEnabled())
			this.StopSound();
	}

	public virtual void ExecuteSound()
	{
		if (!this.ObjectAudio.isPlaying)
			this.ObjectAudio.Play();
	}
	
	public virtual void StopSound()
	{
		if (this.ObjectAudio.isPlaying)
			this.ObjectAudio.Stop();
	}
}
