/// <summary>
/// A timed event that the server offers.
/// </summary>
public class OnlineEvent
{
}
