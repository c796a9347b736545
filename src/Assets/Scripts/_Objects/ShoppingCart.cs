/*
 * Slides a cart back and forth along x at 2 units per second, restarting its sound whenever it
 * ends, until the ball hits it; then it stops and its sound is cut.
 */
using UnityEngine;

public class ShoppingCart : MonoBehaviour {
	
	private bool left;
	
	private bool movementEnabled = true;
	
	private AudioSource MyAudio;
	
	// Use this for initialization
	void Start () {
		MyAudio = audio;
	}
	
	// Update is called once per frame
	void Update () {
		if (movementEnabled) {
			if(left)
			{
				transform.position += new Vector3(2 * Time.deltaTime, 0, 0);
			} else {
				transform.position -= new Vector3(2 * Time.deltaTime, 0, 0);
			}
			
			// Direction flips once x passes -7 or 7, so the cart patrols between those bounds.
			if (transform.position.x < -7)
			{
				left = true;
			} else if(transform.position.x > 7) {
				left = false;
			}
			
			//Play shopping cart scratch sound
			if (AudioManager.Instance && AudioManager.Instance.IsSoundEnabled() && MyAudio && !MyAudio.isPlaying){
				MyAudio.Play();
			}
			
		} else {
			if (MyAudio)
			{
				MyAudio.Stop();
			}
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		if ("Ball".Equals(other.gameObject.tag))
		{
			this.movementEnabled = false;
		}
	}
}
