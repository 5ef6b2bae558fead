using System;
using UnityEngine;

/// <summary>
/// The player's rank, from the stars earned against each rank's threshold, and the saved
/// difficulty.
/// </summary>
public class RankManager : Singleton<RankManager>
{
	[Serializable]
	public class RankDescriptor
	{
		public string name;
		public int stars;
	}

	// Lowest threshold first
	public RankDescriptor[] ranks = null;

	public int CurrentRank
	{
		get
		{
			int stars = ChallengeManager.Instance.TotalCurrentStars;
			return Mathf.Max(1, ListUtils.Count(ranks, r => stars >= r.stars));
		}
	}

	public RankDescriptor CurrentRankDescriptor { get { return ranks[CurrentRank - 1]; } }

	public Difficulty CurrentDifficulty
	{
		get { return (Difficulty)PlayerPrefs.GetInt("difficulty"); }
		set { PlayerPrefs.SetInt("difficulty", (int)value); }
	}
}
