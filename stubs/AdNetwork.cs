// Stand-in for the ad network (an ad service is not rebuilt): a zone with fill loads a rewarded ad,
// and showing it completes with the zone's reward. The program running the game sets the fill.
using System;
using System.Collections.Generic;

public static class AdNetwork
{
	/// <summary>Zone id to the coins its rewarded ad gives; zones not listed have no ad.</summary>
	public static Dictionary<string, int> Fill = new Dictionary<string, int>();

	public static void Load(string zoneId, Action<string, bool> loaded)
	{
		loaded(zoneId, Fill.ContainsKey(zoneId));
	}

	public static void Show(string zoneId, Action<bool, int> completed)
	{
		int reward;
		bool hasAd = Fill.TryGetValue(zoneId, out reward);
		completed(hasAd, hasAd ? reward : 0);
	}
}
