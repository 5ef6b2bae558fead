/// <summary>
/// Versus games. Opened to host, it starts the server and connects to it; to join, it connects to
/// a hosting server; to choose, it waits for the player.
/// </summary>
public class GUIScreen_HubVersus : GUIScreen
{
	public enum DiscoverMode
	{
		Host,
		AutoJoin,
		Choose
	}

	DiscoverMode m_mode = DiscoverMode.Host;

	public DiscoverMode Mode { get { return m_mode; } }

	public void SetInitialMode(DiscoverMode mode)
	{
		m_mode = mode;
	}

	public override void OnOpened()
	{
		base.OnOpened();
		if (m_mode == DiscoverMode.Host)
		{
			Singleton<NetServer>.Instance.StartHosting();
		}
		if (m_mode != DiscoverMode.Choose)
		{
			Singleton<NetClient>.Instance.Connect(Singleton<NetServer>.Instance);
		}
	}
}
