// Stand-in for the Flurry analytics plugin: records each event it is given.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryPluginAndroid
{
	public static void LogEvent(string eventName)
	{
		Engine.Record("FlurryPluginAndroid.LogEvent " + eventName);
	}

	public static void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> p in parameters)
			pairs.Add(p.Key + "=" + p.Value);
		Engine.Record("FlurryPluginAndroid.LogEvent " + eventName + " {" + string.Join(", ", pairs) + "}");
	}
}
