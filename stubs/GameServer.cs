// Stand-in for the game's online server (a game's server is not rebuilt): players, account links,
// news, promos, online events and one stored save game per player, in process. Offline makes every
// call fail as a network error. The program running the game seeds it.
using System;
using System.Collections.Generic;

public static class GameServer
{
	public class NetworkException : Exception
	{
		public NetworkException() : base("network error") { }
	}

	public class Player
	{
		public string id;
		public string name = string.Empty;
		public string deviceId;
		public Dictionary<string, int> bestScores = new Dictionary<string, int>();
	}

	public class Item
	{
		public string id;
		public string text;
	}

	public class SaveGame
	{
		public string data;
		public int revision;
	}

	public static bool Offline;
	public static List<Player> Players = new List<Player>();
	public static Dictionary<string, string> Links = new Dictionary<string, string>();
	public static List<Item> News = new List<Item>();
	public static List<Item> Promos = new List<Item>();
	public static List<Item> Events = new List<Item>();
	public static Dictionary<string, SaveGame> SaveGames = new Dictionary<string, SaveGame>();

	public static void Reset()
	{
		Offline = false;
		Players.Clear();
		Links.Clear();
		News.Clear();
		Promos.Clear();
		Events.Clear();
		SaveGames.Clear();
	}

	static void Check()
	{
		if (Offline) throw new NetworkException();
	}

	static Player FindPlayer(string id)
	{
		return Players.Find(p => p.id == id);
	}

	/// <summary>The device's player, made on its first login.</summary>
	public static Player Login(string deviceId)
	{
		Check();
		Player player = Players.Find(p => p.deviceId == deviceId);
		if (player == null)
		{
			player = new Player { id = "p" + (Players.Count + 1), deviceId = deviceId };
			Players.Add(player);
		}
		return player;
	}

	public static void SetPlayerName(string playerId, string name)
	{
		Check();
		FindPlayer(playerId).name = name;
	}

	/// <summary>Links the account to the player, unless it is linked already: then its player is returned.</summary>
	public static Player LinkAccount(string playerId, string accountType, string accountId)
	{
		Check();
		string key = accountType + ":" + accountId;
		string linkedId;
		if (!Links.TryGetValue(key, out linkedId))
		{
			Links[key] = linkedId = playerId;
		}
		return FindPlayer(linkedId);
	}

	public static List<Player> LookupAccountFriends(string accountType, List<string> accountIds)
	{
		Check();
		List<Player> players = new List<Player>();
		foreach (string accountId in accountIds)
		{
			string playerId;
			if (Links.TryGetValue(accountType + ":" + accountId, out playerId)) players.Add(FindPlayer(playerId));
		}
		return players;
	}

	public static List<Player> LookupPlayers(List<string> playerIds)
	{
		Check();
		return Players.FindAll(p => playerIds.Contains(p.id));
	}

	public static List<Item> GetNews() { Check(); return News; }
	public static List<Item> GetPromos() { Check(); return Promos; }
	public static List<Item> GetEvents() { Check(); return Events; }

	public static SaveGame GetSaveGame(string playerId)
	{
		Check();
		SaveGame saveGame;
		return SaveGames.TryGetValue(playerId, out saveGame) ? saveGame : null;
	}

	public static void PutSaveGame(string playerId, string data, int revision)
	{
		Check();
		SaveGames[playerId] = new SaveGame { data = data, revision = revision };
	}
}
