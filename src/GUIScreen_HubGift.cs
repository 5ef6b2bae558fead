/// <summary>
/// Shows the zone's rewarded ad on opening; a completed ad leaves its reward pending until the hub
/// shows it, which adds it to the coins.
/// </summary>
public class GUIScreen_HubGift : GUIScreen
{
	string m_zoneId = string.Empty;
	int m_pendingReward = 0;

	public void SetZoneId(string zoneId)
	{
		m_zoneId = zoneId;
	}

	public override void OnOpened()
	{
		base.OnOpened();
		AdManager.Instance.ShowAd(m_zoneId, OnAdCompleted);
	}

	void OnAdCompleted(bool hasCompleted, int reward)
	{
		if (hasCompleted)
		{
			m_pendingReward += reward;
		}
	}

	public bool HasPendingRewards()
	{
		return m_pendingReward > 0;
	}

	public void ShowPendingRewards()
	{
		SaveGameManager.Coins += m_pendingReward;
		m_pendingReward = 0;
	}
}
