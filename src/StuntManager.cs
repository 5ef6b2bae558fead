/*
 * The fill ratio is the saved max combo divided by fullFillCombo, clamped to 0–1; for example, 10
 * of 20 gives 0.5.
 */
using UnityEngine;

public class StuntManager : Singleton<StuntManager>
{
	public int fullFillCombo = 20;

	public int MaxCombo { get { return SaveGameManager.Current.maxCombo; } }
	public float MaxComboFillRatio { get { return Mathf.Clamp01((float)MaxCombo / fullFillCombo); } }
}
