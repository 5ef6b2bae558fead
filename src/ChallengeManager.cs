/*
 * Totals challenge stars over the main missions and the items of every item set, using one
 * selector, so the current and maximum totals cover the same items. The credits mission is not
 * counted. The auto-show flag is kept in PlayerPrefs and defaults to on.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stars over the main missions and every item set's items.
/// </summary>
public class ChallengeManager : Singleton<ChallengeManager>
{
	public bool AutoShowChallenges
	{
		get { return PlayerPrefs.GetInt("auto_show_challenges", 1) != 0; }
		set { PlayerPrefs.SetInt("auto_show_challenges", value ? 1 : 0); }
	}

	public int TotalCurrentStars { get { return CountStars(i => i.CurrentStars); } }
	public int TotalMaxStars { get { return CountStars(i => i.MaxStars); } }
	/// <summary>
	/// This is also true when there are no stars to earn, since 0 &gt;= 0.
	/// </summary>
	public bool HasAllStars { get { return TotalCurrentStars >= TotalMaxStars; } }

	int CountStars(System.Func<Item, int> stars)
	{
		int total = 0;
		Singleton<MissionManager>.Instance.mainMissions.ForEach(m => total += stars(m));
		foreach (ItemSet itemSet in ItemManager.Instance.itemSets)
		{
			foreach (Item item in itemSet.items)
			{
				total += stars(item);
			}
		}
		return total;
	}
}
