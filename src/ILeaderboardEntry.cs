/// <summary>
/// A name and a score; GetEntries sorts these by score, highest first.
/// </summary>
public interface ILeaderboardEntry
{
	string Name { get; }
	int Score { get; }
}
