/// <summary>
/// A timed event that the server offers.
/// </summary>
public class OnlineEvent
{
	public string id;
	public string name;
}
