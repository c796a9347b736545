/*
 * Forwards its collisions to the nearest ancestor that carries an AudioPlayer, which adds this
 * component to its child colliders; nothing happens when no ancestor has one.
 */
using UnityEngine;

public class AudioTrigger : MonoBehaviour {
    
    void OnCollisionEnter(Collision collision)
	{
		notifyCollisionToParent(collision);
	}
    
    void notifyCollisionToParent(Collision collision)
	{
		for(Transform parent = transform.parent; parent != null; parent = parent.parent)
		{
			AudioPlayer player = parent.GetComponent<AudioPlayer>();
			if(player != null)
			{
				player.OnCollisionOnChildren(collision);
				return;
			}
		}
	}
}
