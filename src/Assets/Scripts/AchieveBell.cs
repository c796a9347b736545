/*
 * Unlocks the bell-ring achievement when a Ball-tagged object collides with this object.
 */
using UnityEngine;

public class AchieveBell : MonoBehaviour {

	void OnCollisionEnter(Collision collision) 
	{
		if("Ball".Equals(collision.gameObject.tag))
		{
			SocialManager.Instance.UnlockAchievement(AchievementsIds.BELL_RING);
		}
	}
}
