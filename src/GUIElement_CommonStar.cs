/*
 * Shows a star count as current over max, for example 2/5.
 */
using UnityEngine;

public class GUIElement_CommonStar : MonoBehaviour
{
	public UILabel label = null;

	public void Setup(int current, int max)
	{
		label.text = current + "/" + max;
	}
}
