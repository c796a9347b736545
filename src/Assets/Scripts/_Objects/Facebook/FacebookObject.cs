using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// A level prop showing a Facebook friend's picture; the ball hitting it offers to share a screenshot
public abstract class FacebookObject : MonoBehaviour
{
	public string CurrentFriendId;
	protected bool screenOnce;

	public abstract void setTextureCallback(Texture2D tex);

	// Shows a random friend other than the current one
	protected IEnumerator GetRandomFriendPhotoTexture()
	{
		List<Dictionary<string, string>> friends = FacebookManager.Instance.FriendsList;
		if (friends == null)
			yield break;
		List<string> ids = new List<string>();
		foreach (Dictionary<string, string> friend in friends)
			if (friend["id"] != CurrentFriendId) ids.Add(friend["id"]);
		if (ids.Count == 0)
			yield break;
		string id = ids[Random.Range(0, ids.Count)];
		Texture2D picture = FacebookPluginAndroid.GetPicture(id);
		yield return null;
		CurrentFriendId = id;
		setTextureCallback(picture);
	}

	protected void requestScreenshotAndPost()
	{
		screenOnce = true;
		FacebookManager.Instance.RequestScreenshotAndPost(CurrentFriendId);
	}
}
