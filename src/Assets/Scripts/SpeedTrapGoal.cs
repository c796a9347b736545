using UnityEngine;

/// <summary>
/// Speed trap: shows the ball's speed on the scene's sign and is achieved above the threshold
/// </summary>
public class SpeedTrapGoal : Goal {

	public float SpeedThreshold = 85f;

	protected override void OnTriggerEnter(Collider other) {
		if(!"Ball".Equals(other.gameObject.tag)) {
			return;
		}
		// m/s to km/h
		float speed = other.rigidbody.velocity.magnitude * 3.6f;
		YourSpeedSign sign = (YourSpeedSign) FindObjectOfType(typeof(YourSpeedSign));
		if(sign != null) {
			sign.setSpeed(speed);
		}
		if(speed > SpeedThreshold) {
			Achieve();
		}
	}
}
