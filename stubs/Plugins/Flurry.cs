// Stand-in for the Flurry analytics plugin wrapper (not the real plugin): nothing is sent; each call prints the event.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryBinding
{
	public static void logEvent(string eventName)
	{
		Debug.Log("Flurry: logEvent " + eventName);
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		Debug.Log("Flurry: logEvent " + eventName + (isTimed ? " (timed)" : ""));
	}

	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		string pairs = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
		Debug.Log("Flurry: logEvent " + eventName + " {" + pairs + "}" + (isTimed ? " (timed)" : ""));
	}
}
