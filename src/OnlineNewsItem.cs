/// <summary>
/// Plain id and text of one news item, filled in by OnlineClient.GetNews.
/// </summary>
public class OnlineNewsItem
{
	public string id;
	public string text;
}
