using System.Collections.Generic;

/// <summary>
/// The versus game's server, hosted by this device. It passes speech on to its clients.
/// </summary>
public class NetServer : Singleton<NetServer>
{
	public enum StateType
	{
		Initial,
		Hosting
	}

	List<NetClient> m_clients = new List<NetClient>();
	StateType m_state = StateType.Initial;

	public StateType State { get { return m_state; } }

	public void StartHosting()
	{
		m_state = StateType.Hosting;
	}

	// The uid of the new client
	public int AddClient(NetClient client)
	{
		m_clients.Add(client);
		return m_clients.Count;
	}

	// A toUid of 0 speaks to every client.
	public void RelaySpeech(int fromUid, int toUid, string line)
	{
		foreach (NetClient client in m_clients)
		{
			if (toUid == 0 || client.Uid == toUid)
			{
				client.ClientBlackboard.ReceiveSpeech(fromUid, line);
			}
		}
	}
}
