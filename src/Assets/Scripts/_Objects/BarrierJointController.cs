/*
 * When one joint breaks, sets every fixed joint under the parent that still has a positive break
 * force to 0 and nudges its body, so the barrier comes apart together.
 */
using UnityEngine;

public class BarrierJointController : MonoBehaviour {
	
	void OnJointBreak(float breakForce) {
		
		FixedJoint[] fixedJoints = transform.parent.GetComponentsInChildren<FixedJoint>();
		
		foreach (FixedJoint joint in fixedJoints) 
		{
			if (joint != null && joint.breakForce > 0)
			{
				Destroy(joint.gameObject.GetComponent<BarrierJointController>());
				joint.breakForce = 0;
				joint.rigidbody.AddForce(0, -0.001f, 0);
			}
		}
    }
}
