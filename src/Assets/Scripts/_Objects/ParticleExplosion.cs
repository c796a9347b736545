using UnityEngine;

public class ParticleExplosion : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void FixedUpdate()
	{
		// The same (1, 0, 1) push is applied on every physics step, so the body keeps accelerating
		// that way.
		rigidbody.AddForce(new Vector3(1, 0, 1));
	}
}
