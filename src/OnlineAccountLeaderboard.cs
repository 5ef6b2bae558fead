/*
 * Serializable pair of a leaderboard id and a mission id.
 */
using System;

[Serializable]
public class OnlineAccountLeaderboard
{
	public string id;
	public string missionId;
}
