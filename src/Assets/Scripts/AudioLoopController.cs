using UnityEngine;

public class AudioLoopController: MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Sound is checked only once at Start, so enabling sound later does not start this loop.
		if (AudioManager.Instance && AudioManager.Instance.IsSoundEnabled())
		    this.audio.Play();
	}
}
