using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The save game, kept in a file through the platform's file manager and synchronised with the
/// player's copy on the server. Each save raises the revision; a synchronisation sends the save
/// when only it changed since the last one, takes the server's copy when only that changed, and
/// finds a conflict when both did.
/// </summary>
public static class SaveGameManager
{
	[Serializable]
	public class Data
	{
		public int revision;
		public int syncedRevision;
		public int coins;
		public int maxCombo;
		public List<string> unlockedItems = new List<string>();
		public Dictionary<string, string> equippedItems = new Dictionary<string, string>();
		public List<string> completedChallenges = new List<string>();
		public Dictionary<string, List<int>> scores = new Dictionary<string, List<int>>();
		public List<string> friendIds = new List<string>();
	}

	const string FileName = "savegame.json";
	static readonly JsonSerializerOptions s_jsonOptions = new JsonSerializerOptions { IncludeFields = true };

	static Data s_data;
	static FileManager_Local s_fileManager;
	static GameServer.SaveGame s_conflict;

	public static Data Current
	{
		get
		{
			if (s_data == null)
			{
				Load();
			}
			return s_data;
		}
	}

	public static GameServer.SaveGame Conflict { get { return s_conflict; } }

	public static int Coins
	{
		get { return Current.coins; }
		set
		{
			Current.coins = value;
			Save();
		}
	}

	public static void Load()
	{
		s_fileManager = Application.platform == RuntimePlatform.IPhonePlayer ? new FileManager_iCloud() : new FileManager_Local();
		string text = s_fileManager.Load(FileName);
		s_data = text != null ? JsonSerializer.Deserialize<Data>(text, s_jsonOptions) : new Data();
		s_conflict = null;
	}

	public static void Save()
	{
		Current.revision++;
		Write();
	}

	static void Write()
	{
		s_fileManager.Save(FileName, JsonSerializer.Serialize(Current, s_jsonOptions));
	}

	public static SaveGameLeaderboard GetLeaderboard(string missionId)
	{
		List<int> scores;
		Current.scores.TryGetValue(missionId, out scores);
		return new SaveGameLeaderboard(OnlineManager.Instance.PlayerName, scores ?? new List<int>());
	}

	public static void RemoveFriend(string playerId)
	{
		Current.friendIds.Remove(playerId);
		Save();
	}

	public static void AddFriend(string playerId)
	{
		if (!Current.friendIds.Contains(playerId))
		{
			Current.friendIds.Add(playerId);
			Save();
		}
	}

	// force: sends the save even over a newer or conflicting copy on the server
	public static void Synchronise(bool force)
	{
		if (!OnlineManager.Instance.IsLoggedIn)
		{
			return;
		}
		string playerId = OnlineManager.Instance.Player.id;
		GameServer.SaveGame remote;
		if (OnlineClient.GetSaveGame(playerId, out remote) != OnlineClient.Result.Success)
		{
			return;
		}

		Data local = Current;
		bool localChanged = local.revision != local.syncedRevision;
		bool remoteChanged = remote != null && remote.revision != local.syncedRevision;

		if (remoteChanged && !localChanged && !force)
		{
			s_data = JsonSerializer.Deserialize<Data>(remote.data, s_jsonOptions);
			s_data.revision = s_data.syncedRevision = remote.revision;
			Write();
		}
		else if (remoteChanged && !force)
		{
			s_conflict = remote;
		}
		else if (remote == null || localChanged || force)
		{
			int revision = local.revision, syncedRevision = local.syncedRevision;
			local.revision = local.syncedRevision = Math.Max(local.revision, remote != null ? remote.revision + 1 : 0);
			if (OnlineClient.PutSaveGame(playerId, JsonSerializer.Serialize(local, s_jsonOptions), local.revision) == OnlineClient.Result.Success)
			{
				s_conflict = null;
				Write();
			}
			else
			{
				local.revision = revision;
				local.syncedRevision = syncedRevision;
			}
		}
	}
}
