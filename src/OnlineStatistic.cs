using System;
using UnityEngine;

/// <summary>
/// A statistic of an online account; while loaded, increments reach the account.
/// </summary>
public class OnlineStatistic : MonoBehaviour
{
	public Action<OnlineStatistic, int> Incremented;

	bool m_isLoaded = false;
	string m_id = string.Empty;
	OnlineAccount m_account = null;

	public string Id { get { return m_id; } set { m_id = value; } }
	public OnlineAccount Account { get { return m_account; } set { m_account = value; } }

	public void Load()
	{
		m_isLoaded = true;
	}

	public void Unload()
	{
		m_isLoaded = false;
	}

	public void Increment(int amount)
	{
		if (m_isLoaded && Incremented != null)
		{
			Incremented(this, amount);
		}
	}
}
