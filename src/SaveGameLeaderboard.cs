/*
 * One entry is made per saved score, all under the given player name, and the entries are then
 * sorted so the highest score comes first.
 */
using System.Collections.Generic;

/// <summary>
/// A mission's best scores in the save game, best first.
/// </summary>
public class SaveGameLeaderboard
{
	public class Entry : ILeaderboardEntry
	{
		string m_name;
		int m_score;

		public string Name { get { return m_name; } set { m_name = value; } }
		public int Score { get { return m_score; } set { m_score = value; } }
	}

	List<Entry> m_entries = new List<Entry>();

	public SaveGameLeaderboard(string playerName, List<int> scores)
	{
		scores.ForEach(s => m_entries.Add(new Entry { Name = playerName, Score = s }));
		// Comparing b to a sorts descending. For example, scores 3, 9, 5 become 9, 5, 3, so index
		// 0 holds the best.
		m_entries.Sort((a, b) => b.Score.CompareTo(a.Score));
	}

	public int EntryCount { get { return m_entries.Count; } }

	public ILeaderboardEntry GetEntry(int index)
	{
		return m_entries[index];
	}
}
