using UnityEngine;

/// <summary>
/// The news from the server. Opening it marks them read.
/// </summary>
public class GUIScreen_HubNews : GUIScreen
{
	public static int NewNewsCount
	{
		get { return ListUtils.Count(OnlineManager.Instance.NewsItems, n => PlayerPrefs.GetInt("news_read_" + n.id) == 0); }
	}

	public override void OnOpening()
	{
		base.OnOpening();
		foreach (OnlineNewsItem newsItem in OnlineManager.Instance.NewsItems)
		{
			PlayerPrefs.SetInt("news_read_" + newsItem.id, 1);
		}
	}
}
