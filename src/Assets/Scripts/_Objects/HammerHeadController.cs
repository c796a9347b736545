/*
 * Keeps a hammer head's x in line with the ball until the ball hits it, then eases it to 1.25
 * below the contact x and levels its tilt, always clamped between maxLeft and maxRight.
 */
using UnityEngine;

public class HammerHeadController : MonoBehaviour {
	
	private GameObject ball;
	
	private float xContactPoint;
	
	private bool movementEnabled = true;

	private float xDistanceFromBall = 2.5f;
	public float maxLeft = -0.3f;
	public float maxRight = 7.25f;
	
	// Use this for initialization
	void Start () {
		ball = GameObject.Find("Ball");
	}
	
	// Update is called once per frame
	void Update () {
		if (movementEnabled) {
			float zDistance = Mathf.Abs(transform.position.z - ball.transform.position.z);
			
			//we're too far
			if(zDistance > 5){
				this.xDistanceFromBall = 2.5f;
				var newPos = transform.position;
				newPos.x = Mathf.Lerp(transform.position.x, ball.transform.position.x + xDistanceFromBall, 2*Time.deltaTime);
				newPos.x = Mathf.Clamp(newPos.x, this.maxLeft+0.1f, this.maxRight);
				transform.position = newPos;
				transform.rotation = Quaternion.Euler(0, 180, 0);
			} else {
				var newPos = transform.position;
				// Close in, the x offset is the square root of the z distance and the tilt grows
				// as the ball nears: at distance 4, offset 2 and rotation (2, 198, 0); at 0,
				// offset 0 and rotation (10, 270, 0).
				newPos.x = ball.transform.position.x + Mathf.Sqrt(zDistance);
				newPos.x = Mathf.Clamp(newPos.x, this.maxLeft, this.maxRight);
				transform.position = newPos;
				transform.rotation = Quaternion.Euler(10-zDistance*2, 180+(90-zDistance*18), 0);
			}
			
		} else {
			var newPos = transform.position;
			newPos.x = Mathf.Lerp(transform.position.x, xContactPoint - 1.25f, 4*Time.deltaTime);
			newPos.x = Mathf.Clamp(newPos.x, this.maxLeft, this.maxRight);
			transform.position = newPos;
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0), 5 * Time.deltaTime);
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		if ("Ball".Equals(other.gameObject.tag))
		{
			this.movementEnabled = false;
			this.xContactPoint = transform.position.x;
		}
	}
}
