/// <summary>
/// A shop item that completes a challenge for the player.
/// </summary>
public class Item_ChallengeStar : Item
{
}
