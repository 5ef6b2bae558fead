/*
 * Fills a hub challenge row from an objective. Setting Objective rewrites the label at once. A
 * medal shows its score inside the translated description, and any other objective shows the
 * description alone.
 */
using UnityEngine;

/// <summary>
/// A challenge, with a skip button, or the next medal's target score.
/// </summary>
public class GUIElement_HubChallenge : MonoBehaviour
{
	public UILabel label = null;
	public GUIButton skipButton = null;

	MissionObjective m_objective = null;
	Item_ChallengeStar m_challengeStar = null;

	public Item_ChallengeStar ChallengeStar { get { return m_challengeStar; } set { m_challengeStar = value; } }

	public MissionObjective Objective
	{
		get { return m_objective; }
		set
		{
			m_objective = value;
			MissionMedal medal = value as MissionMedal;
			if (medal != null)
			{
				// The score is the format argument, so a term holding {0} with score 500 reads
				// 500.
				GUIUtils.SetTerm(label, medal.description, medal.score);
			}
			else
			{
				GUIUtils.SetTerm(label, value.description);
			}
			// Only challenges get the skip button, and medals hide it.
			skipButton.gameObject.SetActive(value is Challenge);
		}
	}
}
