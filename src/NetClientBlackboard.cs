using System.Collections.Generic;

/// <summary>
/// What a client shares with the server: speech sent goes through the server to the clients, and
/// the speech this client got is kept in receivedSpeech.
/// </summary>
public class NetClientBlackboard
{
	NetClient m_client;

	public List<string> receivedSpeech = new List<string>();

	public NetClientBlackboard(NetClient client)
	{
		m_client = client;
	}

	public void SendSpeech(int toUid, string line)
	{
		m_client.Server.RelaySpeech(m_client.Uid, toUid, line);
	}

	public void ReceiveSpeech(int fromUid, string line)
	{
		receivedSpeech.Add(fromUid + ": " + line);
	}
}
