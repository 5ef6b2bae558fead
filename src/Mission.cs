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

	bool m_mirrorMode = false;
	bool m_isStopped = true;
	int m_score = 0;

	public string MissionId { get { return missionId; } }
	public Vector3 StartPos { get { return startPos; } }
	public bool MirrorMode { get { return m_mirrorMode; } set { m_mirrorMode = value; } }
	public bool IsStopped { get { return m_isStopped; } set { m_isStopped = value; } }
	public int Score { get { return m_score; } set { m_score = value; } }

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
		m_isStopped = false;
		m_score = 0;
		GUIScreenManager.PushScreen(null);
	}

	public List<Challenge> GenerateChallengeList()
	{
		return challenges.FindAll(c => c.mirrorMode == m_mirrorMode && !c.IsComplete);
	}

	public MissionMedal GetNextTargetMedal()
	{
		int bestScore = BestScore;
		return Array.Find(medals, m => bestScore < m.score);
	}
}
