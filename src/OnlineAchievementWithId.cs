/*
 * Serializable pair binding an id to an OnlineAchievement component.
 */
using System;

[Serializable]
public class OnlineAchievementWithId
{
	public string id;
	public OnlineAchievement achievement;
}
