/*
 * Keeps the first instance as a static singleton, which survives scene loads when makePersistent
 * is set, and forwards named events, with or without parameters, to FlurryPluginAndroid.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryManager : MonoBehaviour
{
	private static FlurryManager instance;
	public bool makePersistent = true;

	public static FlurryManager Instance {
		get { return instance; }
	}

	void Awake()
	{
		if (!instance)
		{
			instance = this;
			if (makePersistent)
				DontDestroyOnLoad(instance.gameObject);
		}
	}

	public void TrackEvent(string eventName)
	{
		FlurryPluginAndroid.LogEvent(eventName);
	}

	public void TrackEvent(string eventName, Dictionary<string, string> parameters)
	{
		FlurryPluginAndroid.LogEvent(eventName, parameters);
	}
}
