/*
 * Once the friends list exists, periodically requests a random friend photo and puts it on the
 * second material; a ball hit requests a screenshot post and stops the main camera's
 * CameraController from following.
 */
using UnityEngine;

/// <summary>
/// Represents a facebook friend framed.
/// </summary>
public class FacebookFriendFrame : FacebookObject 
{
	private float lastCallTime;

    private bool logOnce = true;
	
	void Start()
	{
		lastCallTime = 0.0f;
		CurrentFriendId = null;
	}
	
	void Update()
	{
        if (FacebookManager.Instance == null)
        {
            //This should be replaced with a prefab that has not facebook related
            // script
            if (logOnce)
            {
                logOnce = false;
            }
            return;
        }
		// lastCallTime starts at 0, so the first request waits until Time.time passes 10; after
		// that, requests are at least 10 seconds apart, e.g. one at 10.5, the next after 20.5.
		if (FacebookManager.Instance.FriendsList != null 
			&& Time.time - lastCallTime > 10.0f)
		{
			StartCoroutine(GetRandomFriendPhotoTexture());
			lastCallTime = Time.time;
		}

	}
	
	public override void setTextureCallback(Texture2D tex) 
	{
		renderer.materials[1].mainTexture = tex;
	}
	
	protected void OnCollisionEnter(Collision collision) 
	{
		if ("Ball".Equals(collision.gameObject.tag))
		{
			if (FacebookManager.Instance && !screenOnce)
			{
				requestScreenshotAndPost();
				if(Camera.main.GetComponent<CameraController>() != null)
				{
					Camera.main.GetComponent<CameraController>().StopFollowing();
				}
			}
		}
	}
}
