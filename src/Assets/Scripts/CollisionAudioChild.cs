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
		if (this.transform.transform.parent != other.transform.transform.parent) 
			this.ParentAudio.ExecuteTrigger(other);
	}

	void OnCollisionEnter(Collision collision)
	{
		if (this.transform.transform.parent != collision.gameObject.transform.transform.parent) 
			this.ParentAudio.ExecuteCollision(collision);
	}
}
