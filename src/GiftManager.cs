/// <summary>
/// A gift ad counts as available once AdManager reports the zone's ad loaded.
/// </summary>
public class GiftManager : Singleton<GiftManager>
{
	public bool IsGiftAdAvailable(string zoneId)
	{
		return AdManager.Instance.IsAdLoaded(zoneId);
	}
}
