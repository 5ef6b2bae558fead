using UnityEngine;

/// <summary>
/// Sends analytics events to the analytics back end, which here is the log.
/// </summary>
public static class AnalyticsManager
{
	public static void SendEvent(string eventName, string key, string value)
	{
		Debug.Log("[ANALYTICS] " + eventName + " " + key + "=" + value);
	}
}
