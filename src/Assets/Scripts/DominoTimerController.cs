/*
 * Shows the camera named CollisionCamera while the ball is inside this trigger, or until an
 * optional timer runs out. It works like the bullet-time trigger but leaves the time scale
 * unchanged.
 */
using UnityEngine;

public class DominoTimerController : MonoBehaviour {
	private const string TIME_ON_CAMERA_EXPIRED = "TimeOnCameraExpired";
	private const string COLLISION_CAMERA = "CollisionCamera";
	public bool StayOnCamera = false;
	public float TimeOnCollisionCamera = 0; //seconds
	public bool OnlyOnce = true;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		// Entry is checked by tag, while exit is checked by whether the name contains Ball.
		if("Ball".Equals(other.gameObject.tag)) {
			GameObject collisionCamera = GameObject.Find(COLLISION_CAMERA);
			if(collisionCamera != null) {					
				collisionCamera.camera.enabled = true;
				if(TimeOnCollisionCamera > 0) {
					Invoke(TIME_ON_CAMERA_EXPIRED, TimeOnCollisionCamera);
				}
			}
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(other.name.Contains("Ball")) {
			if(StayOnCamera == false) {
				GameObject collisionCamera = GameObject.Find(COLLISION_CAMERA);
				if(collisionCamera != null) {
					collisionCamera.camera.enabled = false;
					// Cancelling stops a pending expiry from running after the ball has already
					// left.
					CancelInvoke(TIME_ON_CAMERA_EXPIRED);
				}
			}
			
			if(OnlyOnce) {
				// Disabling the trigger collider stops any later enter or exit events, so the
				// camera switch happens only once.
				collider.enabled = false;
			}
		}
	}
	
	void TimeOnCameraExpired() {
		if(StayOnCamera == false) {
			GameObject collisionCamera = GameObject.Find(COLLISION_CAMERA);
			if(collisionCamera != null) {
				collisionCamera.camera.enabled = false;
			}
		}
		
		if(OnlyOnce) {
			collider.enabled = false;
		}	
	}
}
