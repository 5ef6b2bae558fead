/*
 * Picks the first server promo id not yet flagged in PlayerPrefs, keeps it on opening and flags
 * it, so later checks move on to the next promo.
 */
using UnityEngine;

/// <summary>
/// A promo from the server, each shown once.
/// </summary>
public class GUIScreen_Promo : GUIScreen
{
	string m_promoId = null;

	public string PromoId { get { return m_promoId; } }

	string NextPromoId
	{
		// Find gives null when every id is flagged, which makes ShouldShow false.
		get { return OnlineManager.Instance.PromoIds.Find(id => PlayerPrefs.GetInt("promo_shown_" + id) == 0); }
	}

	public bool ShouldShow { get { return NextPromoId != null; } }

	public override void OnOpening()
	{
		base.OnOpening();
		m_promoId = NextPromoId;
		PlayerPrefs.SetInt("promo_shown_" + m_promoId, 1);
	}
}
