/*
 * Plays the parent's animation each time the ball collides with the strut.
 */
using UnityEngine;

public class HoodStrut : MonoBehaviour {

	void OnCollisionEnter(Collision collision)
	{
		if ("Ball".Equals(collision.gameObject.tag))
		{
			transform.parent.GetComponent<Animation>().Play();
		}
	}
}
