/*
 * Reports every trigger entry, and fails the mission when the entering object is tagged Goal.
 */
using UnityEngine;

public class CarEnterFailed : Goal {
	
	public CarEnterFailed () {
		
	}
	
	protected void OnTriggerEnter( Collider other) {
		GoalObserver.GoalHit(this);
		
		if("Goal".Equals(other.gameObject.tag)) {
			MissionFailed();
		}
	}
	
}
