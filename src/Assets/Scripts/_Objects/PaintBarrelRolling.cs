/*
 * Rolls a barrel back and forth along x at 2 units per second, turning it about its forward axis
 * and restarting its sound whenever it ends, until the ball hits it; then it stops and falls
 * silent.
 */
using UnityEngine;

public class PaintBarrelRolling : MonoBehaviour {
	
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
			// left means moving toward +x; the direction flips past -4.4 or 4.4, so the barrel
			// overshoots those bounds by at most one frame's step.
			if(left)
			{
				transform.position += new Vector3(2 * Time.deltaTime, 0, 0);
				transform.RotateAround(transform.forward, -1.5f *Time.deltaTime);
			} else {
				transform.position -= new Vector3(2 * Time.deltaTime, 0, 0);
				transform.RotateAround(transform.forward, 1.5f *Time.deltaTime);
			}
			
			if (transform.position.x < -4.4f)
			{
				left = true;
			} else if(transform.position.x > 4.4f) {
				left = false;
			}
			
			//Play the rolling sound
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
