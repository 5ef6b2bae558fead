/// <summary>
/// Tells that an account is linked to another player.
/// </summary>
public class GUIScreen_AccountLinkConflict : GUIScreen
{
	OnlinePlayer m_shownPlayer = null;

	public bool ShouldShow
	{
		get { return OnlineManager.Instance.LinkConflictPlayer != null && OnlineManager.Instance.LinkConflictPlayer != m_shownPlayer; }
	}

	public override void OnOpening()
	{
		base.OnOpening();
		m_shownPlayer = OnlineManager.Instance.LinkConflictPlayer;
	}
}
