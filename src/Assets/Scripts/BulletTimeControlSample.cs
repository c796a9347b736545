/*
 * Slows game time while the ball is inside this trigger and shows the camera named
 * CollisionCamera. The slow time ends when the ball leaves or the optional timer expires. The time
 * scale goes through ApplicationManager when an instance exists, and otherwise is set directly.
 */
using UnityEngine;

public class BulletTimeControlSample : MonoBehaviour {
	private const string TIME_ON_CAMERA_EXPIRED = "TimeOnCameraExpired";
	private const string COLLISION_CAMERA = "CollisionCamera";
	public bool StayOnCamera = false;
	/// <summary>
	/// When positive, TimeOnCameraExpired runs after this many seconds. Since Invoke counts scaled
	/// time, it takes longer in real time while time is slowed.
	/// </summary>
	public float TimeOnCollisionCamera = 0; //seconds
	public bool OnlyOnce = true;
		
	public float BulletTimeScale = 0.4f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		// Entry is checked by tag, while exit is checked by whether the name contains Ball.
		if("Ball".Equals(other.gameObject.tag)) {
			
			if(ApplicationManager.Instance) {
				ApplicationManager.Instance.SetTimeScale( BulletTimeScale);
			}else {
				Time.timeScale = BulletTimeScale;
				// fixedDeltaTime is scaled along with timeScale. For example, 0.4 gives 0.008,
				// which keeps physics at 50 steps per real second.
				Time.fixedDeltaTime = 0.02f * Time.timeScale;
			}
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
			
			if(ApplicationManager.Instance) {
				ApplicationManager.Instance.RestartTimeScale();
			}else {
				Time.timeScale = 1f;
				Time.fixedDeltaTime = 0.02f * Time.timeScale;
			}
			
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
				// Disabling the trigger collider stops any later enter or exit events.
				collider.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Does the same restore as OnTriggerExit when the camera time runs out first.
	/// </summary>
	void TimeOnCameraExpired() {
		if(ApplicationManager.Instance) {
			ApplicationManager.Instance.RestartTimeScale();
		}else {
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f * Time.timeScale;
		}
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
