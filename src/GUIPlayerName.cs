using UnityEngine;

/// <summary>
/// Shows the player's name. A click starts editing it; the typed text is stored as the name when
/// the editing stops.
/// </summary>
public class GUIPlayerName : MonoBehaviour
{
	public UILabel label = null;

	string m_typedName = string.Empty;
	bool m_isEditing = false;

	public bool IsEditing { get { return m_isEditing; } }

	public void StopEditing()
	{
		m_isEditing = false;
		OnlineManager.Instance.PlayerName = m_typedName;
	}

	void OnClick()
	{
		m_typedName = string.Empty;
		m_isEditing = true;
		UICamera.selectedObject = gameObject;
	}

	void OnInput(string text)
	{
		if (m_isEditing)
		{
			m_typedName += text;
		}
	}

	void Update()
	{
		label.text = m_isEditing ? m_typedName + "|" : OnlineManager.Instance.PlayerName;
	}
}
