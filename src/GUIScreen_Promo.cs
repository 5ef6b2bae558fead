using UnityEngine;

/// <summary>
/// A promo from the server, each shown once.
/// </summary>
public class GUIScreen_Promo : GUIScreen
{
	public string PromoId { get; private set; }

	string NextPromoId
	{
		get { return OnlineManager.Instance.PromoIds.Find(id => PlayerPrefs.GetInt("promo_shown_" + id) == 0); }
	}

	public bool ShouldShow { get { return NextPromoId != null; } }

	public override void OnOpening()
	{
		base.OnOpening();
		PromoId = NextPromoId;
		PlayerPrefs.SetInt("promo_shown_" + PromoId, 1);
	}
}
