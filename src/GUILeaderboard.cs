using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Lists a leaderboard group's entries for a scope, one line an entry, best first.
/// </summary>
public class GUILeaderboard : MonoBehaviour
{
	public UserScope scope = UserScope.FriendsOnly;
	public UILabel entriesLabel = null;

	public UserScope LeaderboardScope { get { return scope; } }

	// highlight: the name whose entries are marked
	public void Setup(LeaderboardGroup group, UserScope scope, string highlight)
	{
		this.scope = scope;
		StringBuilder text = new StringBuilder();
		List<ILeaderboardEntry> entries = group.GetEntries(scope);
		for (int i = 0; i < entries.Count; i++)
		{
			text.AppendFormat("{0}{1}. {2} {3}\n", entries[i].Name == highlight ? ">" : string.Empty, i + 1, entries[i].Name, entries[i].Score);
		}
		entriesLabel.text = text.ToString().TrimEnd();
	}
}
