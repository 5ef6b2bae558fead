/// <summary>
/// Builds a mission's leaderboard group from the saved local board plus one entry for each friend
/// with a best score for that mission; friends without one are left out.
/// </summary>
public class LeaderboardManager : Singleton<LeaderboardManager>
{
	public LeaderboardGroup GetLeaderboardGroup(string missionId)
	{
		LeaderboardGroup group = new LeaderboardGroup { missionId = missionId, local = SaveGameManager.GetLeaderboard(missionId) };
		foreach (OnlinePlayer friend in OnlineManager.Instance.FriendPlayers)
		{
			int score;
			if (friend.bestScores.TryGetValue(missionId, out score))
			{
				group.friends.Add(new SaveGameLeaderboard.Entry { Name = friend.name, Score = score });
			}
		}
		return group;
	}
}
