/*
 * Four sibling pieces named LuminariaVidros05 to 08 have gravity turned off at start; a ball hit
 * makes this body kinematic and hides those four pieces.
 */
using UnityEngine;

public class Luminaria : MonoBehaviour {

	private Transform[] vidros;
	
	// Use this for initialization
	void Start () {
		vidros = new Transform[4];
		vidros[0] = transform.parent.FindChild("LuminariaVidros05");
		vidros[1] = transform.parent.FindChild("LuminariaVidros06");
		vidros[2] = transform.parent.FindChild("LuminariaVidros07");
		vidros[3] = transform.parent.FindChild("LuminariaVidros08");
		
		foreach (Transform t in vidros) {
			t.rigidbody.useGravity = false;
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if("Ball".Equals(collision.gameObject.tag))
		{
			rigidbody.isKinematic = true;
			foreach (Transform t in vidros) {
				t.renderer.enabled = false;
			}
		}
	}
}
