/*
 * Relays trigger and collision events from a child collider to the CollisionAudio on its parent,
 * ignoring contacts with objects that share that parent.
 */
using UnityEngine;

public class CollisionAudioChild : MonoBehaviour
{
	private CollisionAudio ParentAudio;

	void Start ()
	{
		this.ParentAudio = this.transform.parent.GetComponent<CollisionAudio>();
	}

	void OnTriggerEnter(Collider other)
	{
		if (this.transform.parent != other.transform.parent) 
			this.ParentAudio.ExecuteTrigger(other);
	}

	void OnCollisionEnter(Collision collision)
	{
		if (this.transform.parent != collision.gameObject.transform.parent) 
			this.ParentAudio.ExecuteCollision(collision);
	}
}
