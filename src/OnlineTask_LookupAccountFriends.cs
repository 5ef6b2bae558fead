using System.Collections.Generic;

/// <summary>
/// Finds the players linked to an account's friends.
/// </summary>
public class OnlineTask_LookupAccountFriends : OnlineTask
{
	public OnlineAccount Account { get; private set; }
	public List<OnlinePlayer> ResultPlayers { get; private set; }

	public OnlineTask_LookupAccountFriends(OnlineAccount account)
	{
		Account = account;
	}

	public override void Run()
	{
		List<OnlinePlayer> players;
		LastResult = OnlineClient.LookupAccountFriends(Account.accountType, Account.FriendAccountIds, out players);
		ResultPlayers = players;
	}
}
