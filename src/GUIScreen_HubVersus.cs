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

	public DiscoverMode Mode { get; private set; }

	public void SetInitialMode(DiscoverMode mode)
	{
		Mode = mode;
	}

	public override void OnOpened()
	{
		base.OnOpened();
		if (Mode == DiscoverMode.Host)
		{
			Singleton<NetServer>.Instance.StartHosting();
		}
		if (Mode != DiscoverMode.Choose)
		{
			Singleton<NetClient>.Instance.Connect(Singleton<NetServer>.Instance);
		}
	}
}
