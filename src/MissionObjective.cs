using System;

/// <summary>
/// What a mission asks of the player: a challenge or a medal. The description is a term.
/// </summary>
[Serializable]
public class MissionObjective
{
	public string description = string.Empty;
}
