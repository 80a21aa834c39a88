// Stand-in for the Flurry analytics plugin (FlurryAnalytics): events are only logged.
using System.Collections.Generic;
using UnityEngine;

public class FlurryAnalytics
{
	static FlurryAnalytics instance;

	public static FlurryAnalytics Instance()
	{
		if (instance == null)
			instance = new FlurryAnalytics();
		return instance;
	}

	public void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed)
	{
		List<string> pairs = new List<string>();
		if (parameters != null)
			foreach (KeyValuePair<string, string> p in parameters)
				pairs.Add(p.Key + "=" + p.Value);
		Debug.Log("Flurry: " + eventName + " {" + string.Join(", ", pairs) + "}" + (timed ? " (timed)" : ""));
	}
}
