using UnityEngine;

public class TireFollower : MonoBehaviour {

	private GameObject tire;

	// Use this for initialization
	void Start () {
		// Requires a sibling named "Tire" when Start runs.
		tire = transform.parent.FindChild("Tire").gameObject;
	
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the world pose every frame, so this object ignores its own physics.
		transform.position = tire.transform.position;
		transform.rotation = tire.transform.rotation;
	}
}
