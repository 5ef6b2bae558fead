/// <summary>
/// Links an account to the online player. ResultPlayer is the player that the account is linked
/// to, which is another player when the account was linked to it before.
/// </summary>
public class OnlineTask_LinkAccount : OnlineTask
{
	OnlineAccount m_account;
	OnlinePlayer m_resultPlayer = null;

	public OnlineAccount Account { get { return m_account; } }
	public OnlinePlayer ResultPlayer { get { return m_resultPlayer; } }

	public OnlineTask_LinkAccount(OnlineAccount account)
	{
		m_account = account;
	}

	public override void Run()
	{
		m_lastResult = OnlineClient.LinkAccount(OnlineManager.Instance.Player.id, m_account.accountType, m_account.AccountId, out m_resultPlayer);
	}
}
