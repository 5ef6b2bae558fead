using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's missions. The current main mission is the last unlocked one. At start it becomes
/// the current mission and its music is loaded; after login the server's events are loaded.
/// </summary>
public class MissionManager : Singleton<MissionManager>
{
	public List<Mission> mainMissions = new List<Mission>();
	public Mission creditsMission = null;

	public Action<List<OnlineEvent>, OnlineClient.Result> EventsLoaded;

	public Mission CurrentMainMission
	{
		get
		{
			Mission current = mainMissions.Count > 0 ? mainMissions[0] : null;
			mainMissions.ForEach(m => current = m.Unlocked ? m : current);
			return current;
		}
	}

	void Start()
	{
		Mission.Instance = CurrentMainMission;
		if (Mission.MusicTrackLoaded != null)
		{
			Mission.MusicTrackLoaded();
		}
		OnlineManager.Instance.LoggedIn += OnLoggedIn;
	}

	void OnLoggedIn()
	{
		List<OnlineEvent> events;
		OnlineClient.Result result = OnlineClient.GetEvents(out events);
		if (EventsLoaded != null)
		{
			EventsLoaded(events, result);
		}
	}

	public void StartTemporaryMission(Mission mission)
	{
		Mission.Instance = mission;
		mission.Begin();
	}

	public int GetMedalCount(string medalName)
	{
		return ListUtils.Count(mainMissions, m => Array.Exists(m.medals, medal => medal.name == medalName && m.BestScore >= medal.score));
	}
}
