using UnityEngine;

/// <summary>
/// When fallen to a non-trigger object, it plays the sound
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour {
	
	public bool Sensibility = false;
	/// <summary>
	/// With Sensibility this becomes 25/3 ≈ 8.33, so softer hits reach full volume.
	/// </summary>
	float MaxVelocityForSound = 25;
	
	// Use this for initialization
	void Start () {
		
		if(Sensibility)
			MaxVelocityForSound /= 3;
		
		addAudioTriggerOnChildren(transform);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnCollisionEnter(Collision collision)
	{
		PlayAudioOnCollision(collision);
	}
	
	public void OnCollisionOnChildren(Collision collision)
	{
		PlayAudioOnCollision(collision);
	}
	
	void PlayAudioOnCollision(Collision collision)
	{
		// A hit while the clip is still playing is ignored instead of restarting it.
		if(audio.isPlaying)
			return;

		
		// Hits slower than 1.5 are silent unless Sensibility is set, which has no minimum speed.
		if(collision == null || (!Sensibility && collision.relativeVelocity.magnitude < 1.5f))
			return;
		
		if(audio != null && audio.clip != null)
		{
			// Volume grows with the square root of impact speed. Speed 6.25 against max 25 gives
			// sqrt(0.25) = 0.5, and any speed at or above the max gives 1.
			audio.volume = Mathf.Clamp(Mathf.Sqrt(collision.relativeVelocity.magnitude / MaxVelocityForSound), 0f, 1f);
			
			audio.Play();
		}
	}
	
	/// <summary>
	/// Walks the whole hierarchy depth first. Each solid collider, or trigger with a rigidbody,
	/// gets one AudioTrigger, and existing ones are not duplicated.
	/// </summary>
	void addAudioTriggerOnChildren(Transform parent)
	{
		for(int i=0; i<parent.childCount;i++)
		{
			Transform child = parent.GetChild(i);
			if(child != null)
			{
				Collider collider = child.collider;
				if(collider != null)
				{
					if(!collider.isTrigger || collider.rigidbody != null)
					{
						// a non-convex mesh gets no trigger, its siblings and children still do
						bool concaveMesh = collider.GetType() == typeof(MeshCollider) && !((MeshCollider)collider).convex;
						
						if(!concaveMesh && child.gameObject.GetComponent<AudioTrigger>() == null)
						{
							child.gameObject.AddComponent<AudioTrigger>();
						}
					}                   
				}        
				addAudioTriggerOnChildren(child);              
			}                
		}
	}
}
