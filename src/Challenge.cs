using System;

/// <summary>
/// A challenge of a mission or item, in one mirror mode. Its completion is saved in the save game.
/// </summary>
[Serializable]
public class Challenge : MissionObjective
{
	public string id = string.Empty;
	public bool mirrorMode = false;
	public int stars = 1;

	public bool IsComplete { get { return SaveGameManager.Current.completedChallenges.Contains(id); } }
}
