using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mission of the game. Instance is the current mission. Gameplay itself is not part of this
/// project: it sets Score and IsStopped and raises Finished at a mission's end.
/// </summary>
public class Mission : Item
{
	public string missionId = string.Empty;
	public Vector3 startPos = Vector3.zero;
	// Lowest score first
	public MissionMedal[] medals = new MissionMedal[0];

	public static Mission Instance = null;
	public static Action<Mission> Finished;
	public static Action MusicTrackLoaded;

	public string MissionId { get { return missionId; } }
	public Vector3 StartPos { get { return startPos; } }
	public bool MirrorMode { get; set; }
	public bool IsStopped { get; set; } = true;
	public int Score { get; set; }

	public int BestScore
	{
		get
		{
			SaveGameLeaderboard leaderboard = SaveGameManager.GetLeaderboard(missionId);
			return leaderboard.EntryCount > 0 ? leaderboard.GetEntry(0).Score : 0;
		}
	}

	public void Begin()
	{
		IsStopped = false;
		Score = 0;
		GUIScreenManager.PushScreen(null);
	}

	public List<Challenge> GenerateChallengeList()
	{
		return challenges.FindAll(c => c.mirrorMode == MirrorMode && !c.IsComplete);
	}

	public MissionMedal GetNextTargetMedal()
	{
		int bestScore = BestScore;
		return Array.Find(medals, m => bestScore < m.score);
	}
}
