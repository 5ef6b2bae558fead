/// <summary>
/// Links an account to the online player. ResultPlayer is the player that the account is linked
/// to, which is another player when the account was linked to it before.
/// </summary>
public class OnlineTask_LinkAccount : OnlineTask
{
	public OnlineAccount Account { get; private set; }
	public OnlinePlayer ResultPlayer { get; private set; }

	public OnlineTask_LinkAccount(OnlineAccount account)
	{
		Account = account;
	}

	public override void Run()
	{
		OnlinePlayer player;
		LastResult = OnlineClient.LinkAccount(OnlineManager.Instance.Player.id, Account.accountType, Account.AccountId, out player);
		ResultPlayer = player;
	}
}
