using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

/// <summary>
/// A mission's leaderboards: the local best scores, and the player's best among the friends' best.
/// </summary>
public class LeaderboardGroup
{
	public string missionId;
	public SaveGameLeaderboard local;
	public List<ILeaderboardEntry> friends = new List<ILeaderboardEntry>();

	public List<ILeaderboardEntry> GetEntries(UserScope scope)
	{
		List<ILeaderboardEntry> entries = new List<ILeaderboardEntry>();
		for (int i = 0; i < local.EntryCount && (i == 0 || scope == UserScope.Global); i++)
		{
			entries.Add(local.GetEntry(i));
		}
		if (scope == UserScope.FriendsOnly)
		{
			entries.AddRange(friends);
		}
		entries.Sort((a, b) => b.Score.CompareTo(a.Score));
		return entries;
	}
}
