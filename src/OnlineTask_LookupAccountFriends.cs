/*
 * Run passes the account's type and friend ids to OnlineClient and stores the outcome in
 * LastResult. ResultPlayers is null before Run and after a failed Run.
 */
using System.Collections.Generic;

/// <summary>
/// Finds the players linked to an account's friends.
/// </summary>
public class OnlineTask_LookupAccountFriends : OnlineTask
{
	OnlineAccount m_account;
	List<OnlinePlayer> m_resultPlayers = null;

	public List<OnlinePlayer> ResultPlayers { get { return m_resultPlayers; } }

	public OnlineTask_LookupAccountFriends(OnlineAccount account)
	{
		m_account = account;
	}

	public override void Run()
	{
		m_lastResult = OnlineClient.LookupAccountFriends(m_account.accountType, m_account.FriendAccountIds, out m_resultPlayers);
	}
}
