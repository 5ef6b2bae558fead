using UnityEngine;

/// <summary>
/// A badge with a number; hidden at 0.
/// </summary>
public class GUINotificationIndicator : MonoBehaviour
{
	public UILabel label = null;

	int m_count = 0;

	public int Count
	{
		get { return m_count; }
		set
		{
			m_count = value;
			label.text = value.ToString();
			label.gameObject.SetActive(value > 0);
		}
	}
}
