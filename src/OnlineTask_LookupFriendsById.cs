/*
 * Run looks up the copied ids, and ResultPlayers stays null unless the lookup succeeds.
 */
using System.Collections.Generic;

/// <summary>
/// Finds the players with the given ids.
/// </summary>
public class OnlineTask_LookupFriendsById : OnlineTask
{
	List<string> m_playerIds;
	List<OnlinePlayer> m_resultPlayers = null;

	public List<OnlinePlayer> ResultPlayers { get { return m_resultPlayers; } }

	public OnlineTask_LookupFriendsById(List<string> playerIds)
	{
		// The ids are copied, so later changes to the caller's list don't alter this lookup.
		m_playerIds = new List<string>(playerIds);
	}

	public override void Run()
	{
		m_lastResult = OnlineClient.LookupPlayers(m_playerIds, out m_resultPlayers);
	}
}
