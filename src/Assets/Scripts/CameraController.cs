/*
 * Moves the camera smoothly after a target transform along x and z, and optionally along y. Each
 * axis is clamped to a range set from the start position, the first object tagged Goal, and the
 * target's x when it is assigned. Nothing moves until SetTargetObject gives it a target.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	
	private float CamDist = 9.25f;
	public float XPosRange = 4.5f;
	
	private float MinCamX;
	private float MaxCamX;
	
	private Transform Target;
	private float FollowDistance;
	
	private Vector3 StartPos;
	private Vector3 TargetPos;
	
	private float MaxCamZ;
	private float MinCamZ;
	
	public bool keepYDistance = false;
	
	// Use this for initialization
	void Start () {
		StartPos = transform.position;
		TargetPos = StartPos;
		FollowDistance = CamDist;
		
		GameObject[] goals = GameObject.FindGameObjectsWithTag("Goal");
		
		MinCamZ = StartPos.z;
		
		if(goals.Length > 0) {
			// The camera may advance until it is CamDist short of the goal. Without a goal, the
			// limit is z = 10.
			MaxCamZ = goals[0].transform.position.z - CamDist;
		}else {
			MaxCamZ = 10;
		}
	}
	
	
	void Update () {
		if(Target != null) {
			
			TargetPos = Target.transform.position;
			
			Vector3 t = transform.position;
			
			float desiredZ = TargetPos.z - FollowDistance;
			float desiredX = TargetPos.x;
			
			desiredZ = Mathf.Clamp(desiredZ,MinCamZ,MaxCamZ);
			desiredX = Mathf.Clamp(desiredX, MinCamX, MaxCamX);
			
			// X only follows while the target is being rendered.
			if(Target.renderer.isVisible) {
				// Using Time.deltaTime as the Lerp factor closes that fraction of the gap each
				// frame, so the camera eases toward the target rather than snapping to it.
				t.x = Mathf.Lerp(transform.position.x, desiredX, Time.deltaTime);//to be visible
			}
			
			if(Target.rigidbody.velocity.z >= 0) {
				t.z = Mathf.Lerp(transform.position.z, desiredZ, Time.deltaTime);
			}else {
				//Adjust camera velocity to ball velocity according to direction in z axis
				t.z = Mathf.Lerp(transform.position.z, desiredZ, Time.deltaTime * (-1f) * Target.rigidbody.velocity.z);
			}
			
			//Adjust Y axis
			if(keepYDistance) {
				//Just before kick start action
				float desiredY = TargetPos.y + 2f;
				// The height stays 2 above the target, but never below the start height or more
				// than 3.25 above it.
				desiredY = Mathf.Clamp(desiredY, StartPos.y, StartPos.y + 3.25f);
				t.y = Mathf.Lerp(transform.position.y, desiredY, 0.5f * Time.deltaTime);
			}
			
			transform.position = t;
		}
	}
	
	public void ResetPosition () {
		transform.position = StartPos;
		TargetPos = StartPos;
	}
	
	public void SetTargetObject(Transform t) {
		Target = t;
		if(Target != null) {
			TargetPos = Target.transform.position;
			// The x range is fixed at ±XPosRange around the target's x at the moment it is
			// assigned.
			MinCamX = TargetPos.x - XPosRange;
			MaxCamX = TargetPos.x + XPosRange;
		}else {
			ResetPosition();
		}
	}
	
	public void StopFollowing () {
		Target = null;
	}
}
