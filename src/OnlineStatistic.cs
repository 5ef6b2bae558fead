using System;
using UnityEngine;

/// <summary>
/// A statistic of an online account; while loaded, increments reach the account.
/// </summary>
public class OnlineStatistic : MonoBehaviour
{
	public Action<OnlineStatistic, int> Incremented;

	bool m_isLoaded = false;

	public string Id { get; set; }
	public OnlineAccount Account { get; set; }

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
