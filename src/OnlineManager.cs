using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The connection to the game's server. It logs in when the game starts (and again after
/// loginRetryDelay while that fails) and then looks the friends up, runs the online tasks one frame
/// after they are added, and holds the player, the friends, the news and the promos.
/// </summary>
public class OnlineManager : Singleton<OnlineManager>
{
	class TaskEntry
	{
		public OnlineTask task;
		public Action<OnlineTask> onFinished;
	}

	public float loginRetryDelay = 10.0f;

	public Action LoggedIn;
	public Action LoggedOut;
	public Action<OnlineClient.Result> NewsItemsLoaded;
	public Action FriendPlayersChanged;

	List<TaskEntry> m_tasks = new List<TaskEntry>();
	OnlinePlayer m_player = new OnlinePlayer();
	List<OnlinePlayer> m_friendPlayers = new List<OnlinePlayer>();
	List<OnlineNewsItem> m_newsItems = new List<OnlineNewsItem>();
	List<string> m_promoIds = new List<string>();
	bool m_hasLoadedNews = false;
	float m_nextLoginTime = 0.0f;
	bool m_isLoggingIn = false;
	bool m_isLoggedIn = false;
	OnlineClient.Result m_lastLoginError = OnlineClient.Result.None;
	OnlineClient.Result m_lastFriendLookupError = OnlineClient.Result.None;
	OnlinePlayer m_linkConflictPlayer = null;

	public bool IsLoggingIn { get { return m_isLoggingIn; } }
	public bool IsLoggedIn { get { return m_isLoggedIn; } }
	public OnlineClient.Result LastLoginError { get { return m_lastLoginError; } }
	public OnlineClient.Result LastFriendLookupError { get { return m_lastFriendLookupError; } }

	public OnlinePlayer Player { get { return m_player; } }
	public List<OnlinePlayer> FriendPlayers { get { return m_friendPlayers; } }
	public List<OnlineNewsItem> NewsItems { get { return m_newsItems; } }
	public List<string> PromoIds { get { return m_promoIds; } }

	// The other player of the last link conflict
	public OnlinePlayer LinkConflictPlayer { get { return m_linkConflictPlayer; } }

	public string PlayerName
	{
		get { return m_player.name; }
		set
		{
			m_player.name = value;
			if (IsLoggedIn)
			{
				OnlineClient.SetPlayerName(m_player.id, value);
			}
		}
	}

	string DeviceId
	{
		get
		{
			if (!PlayerPrefs.HasKey("device_id"))
			{
				PlayerPrefs.SetString("device_id", Guid.NewGuid().ToString());
			}
			return PlayerPrefs.GetString("device_id");
		}
	}

	void Start()
	{
		m_isLoggingIn = true;
	}

	void Update()
	{
		if (!IsLoggedIn && Time.realtimeSinceStartup >= m_nextLoginTime)
		{
			Login();
		}

		foreach (TaskEntry entry in m_tasks.ToArray())
		{
			entry.task.Run();
			m_tasks.Remove(entry);
			if (entry.onFinished != null)
			{
				entry.onFinished(entry.task);
			}
		}
	}

	void Login()
	{
		OnlinePlayer player;
		OnlineClient.Result result = OnlineClient.Login(DeviceId, out player);
		m_isLoggingIn = false;
		if (result != OnlineClient.Result.Success)
		{
			#if LOCAL_DEBUG
			Debug.LogWarning("[ONLINE] Login failed: " + result);
			#endif
			m_lastLoginError = result;
			m_nextLoginTime = Time.realtimeSinceStartup + loginRetryDelay;
			return;
		}

		// A name typed before the login is kept and sent to the server.
		string typedName = m_player.name;
		m_player = player;
		m_lastLoginError = OnlineClient.Result.None;
		m_isLoggedIn = true;
		if (!string.IsNullOrEmpty(typedName))
		{
			PlayerName = typedName;
		}
		List<string> promoIds;
		if (OnlineClient.GetPromos(out promoIds) == OnlineClient.Result.Success)
		{
			m_promoIds = promoIds;
		}
		LoadNews(true);
		LookupFriends();
		if (LoggedIn != null)
		{
			LoggedIn();
		}
	}

	public void AddTask(OnlineTask task, Action<OnlineTask> onFinished)
	{
		m_tasks.Add(new TaskEntry { task = task, onFinished = onFinished });
	}

	public T FindTask<T>(Predicate<T> match = null) where T : OnlineTask
	{
		TaskEntry entry = m_tasks.Find(e => e.task is T && (match == null || match((T)e.task)));
		return entry != null ? (T)entry.task : null;
	}

	public void UpdatePlayerAfterLinkingAccount(OnlineAccount account, OnlinePlayer player)
	{
		if (player.id == m_player.id)
		{
			m_player.name = player.name;
		}
		else
		{
			m_linkConflictPlayer = player;
		}
	}

	public void LookupFriends()
	{
		if (!IsLoggedIn)
		{
			return;
		}
		foreach (OnlineAccount account in OnlineAccount.Instances)
		{
			if (account.IsLinked && account.FriendAccountIds.Count > 0)
			{
				AddTask(new OnlineTask_LookupAccountFriends(account), OnLookupFriendsFinished);
			}
		}
		AddTask(new OnlineTask_LookupFriendsById(SaveGameManager.Current.friendIds), OnLookupFriendsFinished);
	}

	void OnLookupFriendsFinished(OnlineTask task)
	{
		m_lastFriendLookupError = task.LastResult == OnlineClient.Result.Success ? OnlineClient.Result.None : task.LastResult;
		if (task.LastResult == OnlineClient.Result.Success)
		{
			OnlineTask_LookupAccountFriends accountTask = task as OnlineTask_LookupAccountFriends;
			List<OnlinePlayer> players = accountTask != null ? accountTask.ResultPlayers : ((OnlineTask_LookupFriendsById)task).ResultPlayers;
			foreach (OnlinePlayer player in players)
			{
				if (player.id != m_player.id)
				{
					m_friendPlayers.RemoveAll(f => f.id == player.id);
					m_friendPlayers.Add(player);
					SaveGameManager.AddFriend(player.id);
				}
			}
		}
		if (FriendPlayersChanged != null)
		{
			FriendPlayersChanged();
		}
	}

	public void LoadNews(bool force)
	{
		if (!IsLoggedIn || (m_hasLoadedNews && !force))
		{
			return;
		}
		List<OnlineNewsItem> newsItems;
		OnlineClient.Result result = OnlineClient.GetNews(out newsItems);
		if (result == OnlineClient.Result.Success)
		{
			m_newsItems = newsItems;
			m_hasLoadedNews = true;
		}
		if (NewsItemsLoaded != null)
		{
			NewsItemsLoaded(result);
		}
	}
}
