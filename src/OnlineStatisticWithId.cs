/*
 * Serializable pair binding an id to an OnlineStatistic component.
 */
using System;

[Serializable]
public class OnlineStatisticWithId
{
	public string id;
	public OnlineStatistic statistic;
}
