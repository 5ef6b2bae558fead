/*
 * Each public method wraps one GameServer call in Call, which turns a normal return into Success
 * and thrown exceptions into NetworkError or ServerError. It also maps server types to
 * OnlinePlayer, OnlineNewsItem, OnlineEvent or id lists.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The calls to the game's server. Each gives a Result: Success, or the failure the server gave.
/// </summary>
public static class OnlineClient
{
	public enum Result
	{
		None,
		InProgress,
		Success,
		NetworkError,
		ServerError
	}

	/// <summary>
	/// Builds a term key from the enum name; for example, NetworkError gives
	/// ONLINE_ERROR_NETWORKERROR.
	/// </summary>
	public static string GetDisplayErrorMessage(Result result)
	{
		return "ONLINE_ERROR_" + result.ToString().ToUpperInvariant();
	}

	/// <summary>
	/// The out value is set to default first, so it stays null for reference types whenever the
	/// call throws. NetworkException is caught before Exception, so network failures are told apart
	/// from every other failure.
	/// </summary>
	static Result Call<T>(Func<T> call, out T value)
	{
		value = default(T);
		try
		{
			value = call();
			return Result.Success;
		}
		catch (GameServer.NetworkException)
		{
			return Result.NetworkError;
		}
		catch (Exception)
		{
			return Result.ServerError;
		}
	}

	static OnlinePlayer ToPlayer(GameServer.Player player)
	{
		// The scores are copied into a new dictionary, so later changes to the server player's
		// scores don't reach the OnlinePlayer.
		return new OnlinePlayer { id = player.id, name = player.name, bestScores = new Dictionary<string, int>(player.bestScores) };
	}

	static List<OnlinePlayer> ToPlayers(List<GameServer.Player> players)
	{
		return players.ConvertAll(ToPlayer);
	}

	public static Result Login(string deviceId, out OnlinePlayer player)
	{
		return Call(() => ToPlayer(GameServer.Login(deviceId)), out player);
	}

	public static Result SetPlayerName(string playerId, string name)
	{
		// Call needs a return value, so void server calls return true into a flag that is never
		// read.
		bool done;
		return Call(() => { GameServer.SetPlayerName(playerId, name); return true; }, out done);
	}

	public static Result LinkAccount(string playerId, string accountType, string accountId, out OnlinePlayer player)
	{
		return Call(() => ToPlayer(GameServer.LinkAccount(playerId, accountType, accountId)), out player);
	}

	public static Result LookupAccountFriends(string accountType, List<string> accountIds, out List<OnlinePlayer> players)
	{
		return Call(() => ToPlayers(GameServer.LookupAccountFriends(accountType, accountIds)), out players);
	}

	public static Result LookupPlayers(List<string> playerIds, out List<OnlinePlayer> players)
	{
		return Call(() => ToPlayers(GameServer.LookupPlayers(playerIds)), out players);
	}

	public static Result GetNews(out List<OnlineNewsItem> news)
	{
		return Call(() => GameServer.GetNews().ConvertAll(n => new OnlineNewsItem { id = n.id, text = n.text }), out news);
	}

	public static Result GetPromos(out List<string> promoIds)
	{
		return Call(() => GameServer.GetPromos().ConvertAll(p => p.id), out promoIds);
	}

	public static Result GetEvents(out List<OnlineEvent> events)
	{
		// Each server item becomes a new OnlineEvent with no fields copied, so only the number of
		// events carries over.
		return Call(() => GameServer.GetEvents().ConvertAll(e => new OnlineEvent()), out events);
	}

	/// <summary>
	/// Success can come with a null saveGame when the server holds no save for the player, and
	/// Synchronise treats that as a missing remote copy.
	/// </summary>
	public static Result GetSaveGame(string playerId, out GameServer.SaveGame saveGame)
	{
		return Call(() => GameServer.GetSaveGame(playerId), out saveGame);
	}

	public static Result PutSaveGame(string playerId, string data, int revision)
	{
		// Same pattern as SetPlayerName: the true value only satisfies Call's signature.
		bool done;
		return Call(() => { GameServer.PutSaveGame(playerId, data, revision); return true; }, out done);
	}
}
