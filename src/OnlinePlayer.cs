using System.Collections.Generic;

/// <summary>
/// A player on the game's server, with its best score of each mission.
/// </summary>
public class OnlinePlayer
{
	public string id = string.Empty;
	public string name = string.Empty;
	public Dictionary<string, int> bestScores = new Dictionary<string, int>();

	public override string ToString()
	{
		return name + " (" + id + ")";
	}
}
