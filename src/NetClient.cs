/// <summary>
/// This device's client of a versus game. It is ready to connect once logged in online.
/// </summary>
public class NetClient : Singleton<NetClient>
{
	NetServer m_server = null;
	NetClientBlackboard m_blackboard;
	int m_uid = 0;

	public bool IsConnected { get { return m_server; } }
	public bool IsReadyToConnect { get { return !IsConnected && OnlineManager.Instance.IsLoggedIn; } }
	public int Uid { get { return m_uid; } }
	public NetServer Server { get { return m_server; } }
	public NetClientBlackboard ClientBlackboard { get { return m_blackboard; } }

	protected override void Awake()
	{
		base.Awake();
		m_blackboard = new NetClientBlackboard(this);
	}

	public void Connect(NetServer server)
	{
		if (server.State == NetServer.StateType.Hosting)
		{
			m_server = server;
			m_uid = server.AddClient(this);
		}
	}
}
