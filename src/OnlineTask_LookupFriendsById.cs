using System.Collections.Generic;

/// <summary>
/// Finds the players with the given ids.
/// </summary>
public class OnlineTask_LookupFriendsById : OnlineTask
{
	List<string> m_playerIds;

	public List<OnlinePlayer> ResultPlayers { get; private set; }

	public OnlineTask_LookupFriendsById(List<string> playerIds)
	{
		m_playerIds = new List<string>(playerIds);
	}

	public override void Run()
	{
		List<OnlinePlayer> players;
		LastResult = OnlineClient.LookupPlayers(m_playerIds, out players);
		ResultPlayers = players;
	}
}
