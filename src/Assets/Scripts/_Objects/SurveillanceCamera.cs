/*
 * Aims MovingCamera at the ball each frame and plays a sound after each yaw swing over 6 degrees
 * while the camera is on screen and sound is on.
 */
using UnityEngine;

public class SurveillanceCamera : MonoBehaviour {
	
	private Transform Ball;
	private Transform MovingCamera;
	private AudioSource CameraAudio;
	private Renderer CameraRenderer;
	
	private Vector3 LastCamRotation;
	
	// Use this for initialization
	void Start () {
		Ball = GameObject.Find("Ball").transform;
		MovingCamera = GameObject.Find("MovingCamera").transform;
		CameraAudio = audio;
		CameraRenderer = GetComponentInChildren<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if (Ball != null)
		{
			MovingCamera.LookAt(Ball);
			// LastCamRotation moves only when the yaw differs by over 6 degrees, even if no sound
			// plays; e.g. going from 0 to 7 resets the reference to 7.
			if (Mathf.Abs(MovingCamera.rotation.eulerAngles.y - LastCamRotation.y) > 6){
				LastCamRotation = MovingCamera.rotation.eulerAngles;
				if (CameraRenderer.isVisible && !CameraAudio.isPlaying)
				{
					if (AudioManager.Instance && AudioManager.Instance.IsSoundEnabled())
					{
						CameraAudio.Play();
					}
				}
			}
		}
	}
}
