using System;
using UnityEngine;

/// <summary>
/// An achievement of an online account. While loaded (the account is authenticated), progress
/// reaches the account through Changed, and Unlocked once the total is reached. Progress is saved.
/// </summary>
public class OnlineAchievement : MonoBehaviour
{
	public int total = 1;

	public Action<OnlineAchievement, int, int> Changed;
	public Action<OnlineAchievement> Unlocked;

	bool m_isLoaded = false;
	string m_id = string.Empty;
	OnlineAccount m_account = null;

	public string Id { get { return m_id; } set { m_id = value; } }
	public OnlineAccount Account { get { return m_account; } set { m_account = value; } }
	public bool IsLoaded { get { return m_isLoaded; } }
	public int Progress { get { return PlayerPrefs.GetInt(ProgressKey); } }

	string ProgressKey { get { return "achievement_" + m_account.accountType + "_" + m_id; } }

	public void Load()
	{
		m_isLoaded = true;
	}

	public void Unload()
	{
		m_isLoaded = false;
	}

	public void SetProgress(int value)
	{
		value = Mathf.Min(value, total);
		if (!m_isLoaded || value <= Progress)
		{
			return;
		}
		PlayerPrefs.SetInt(ProgressKey, value);
		if (Changed != null)
		{
			Changed(this, value, total);
		}
		if (value >= total && Unlocked != null)
		{
			Unlocked(this);
		}
	}
}
