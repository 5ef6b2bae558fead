using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the zones' rewarded ads from the ad network at start and shows them.
/// </summary>
public class AdManager : Singleton<AdManager>
{
	public string[] zoneIds = new string[] { "cabin" };

	public static Action AdLoaded;

	HashSet<string> m_loadedZones = new HashSet<string>();

	void Start()
	{
		foreach (string zoneId in zoneIds)
		{
			AdNetwork.Load(zoneId, OnAdLoaded);
		}
	}

	void OnAdLoaded(string zoneId, bool isLoaded)
	{
		if (isLoaded && m_loadedZones.Add(zoneId) && AdLoaded != null)
		{
			AdLoaded();
		}
	}

	public bool IsAdLoaded(string zoneId)
	{
		return m_loadedZones.Contains(zoneId);
	}

	// completed(hasCompleted, reward); the next ad of the zone loads afterwards.
	public void ShowAd(string zoneId, Action<bool, int> completed)
	{
		m_loadedZones.Remove(zoneId);
		AdNetwork.Show(zoneId, completed);
		AdNetwork.Load(zoneId, OnAdLoaded);
	}
}
