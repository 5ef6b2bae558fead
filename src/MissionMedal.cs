using System;

/// <summary>
/// A medal of a mission (Medal_Bronze, Medal_Silver, Medal_Gold) and the score that earns it.
/// </summary>
[Serializable]
public class MissionMedal : MissionObjective
{
	public string name = string.Empty;
	public int score = 0;
}
