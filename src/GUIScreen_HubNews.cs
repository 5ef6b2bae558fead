using UnityEngine;

/// <summary>
/// The news from the server, a text a line. Opening it marks them read.
/// </summary>
public class GUIScreen_HubNews : GUIScreen
{
	public UILabel label = null;

	public static int NewNewsCount
	{
		get { return ListUtils.Count(OnlineManager.Instance.NewsItems, n => PlayerPrefs.GetInt("news_read_" + n.id) == 0); }
	}

	public override void OnOpening()
	{
		base.OnOpening();
		label.text = string.Join("\n", OnlineManager.Instance.NewsItems.ConvertAll(n => n.text));
		foreach (OnlineNewsItem newsItem in OnlineManager.Instance.NewsItems)
		{
			PlayerPrefs.SetInt("news_read_" + newsItem.id, 1);
		}
	}
}
