/*
 * A moving child part that runs its own motion check but forwards play and stop to its parent's
 * StandardMovingSound.
 */
using UnityEngine;

public class StandardMovingChild : StandardMovingSound
{
	private StandardMovingSound Parent;

	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
		// This runs after base.Start, which also passes this object to its own ParentLoaded
		// because GetComponentsInChildren includes the object itself.
		this.Parent = this.transform.parent.GetComponent<StandardMovingSound>();
		this.Ready = this.ObjectRigidbody != null && this.AudioManagerInstance != null;
	}

	public void ParentLoaded(StandardMovingSound ParentSound)
	{
		this.Ready = this.Ready && ParentSound.ObjectAudio != null;
		this.Parent = ParentSound;
	}

	public override void ExecuteSound()
	{
		this.Parent.ExecuteSound();
	}

	public override void StopSound()
	{
		this.Parent.StopSound();
	}
}
