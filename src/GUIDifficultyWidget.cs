/*
 * Shows the current difficulty on a label as a translated term.
 */
using UnityEngine;

public class GUIDifficultyWidget : MonoBehaviour
{
	public UILabel label = null;

	public void Refresh()
	{
		// Easy becomes the term DIFFICULTY_EASY, and Hard becomes DIFFICULTY_HARD.
		GUIUtils.SetTerm(label, "DIFFICULTY_" + Singleton<RankManager>.Instance.CurrentDifficulty.ToString().ToUpperInvariant());
	}
}
