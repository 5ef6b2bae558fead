using UnityEngine;

/// <summary>
/// Shows the player's name. A click starts editing it; the typed text is stored as the name when
/// the editing stops.
/// </summary>
public class GUIPlayerName : MonoBehaviour
{
	public UILabel label = null;

	string m_typedName = string.Empty;

	public bool IsEditing { get; private set; }

	public void StopEditing()
	{
		IsEditing = false;
		OnlineManager.Instance.PlayerName = m_typedName;
	}

	void OnClick()
	{
		m_typedName = string.Empty;
		IsEditing = true;
		UICamera.selectedObject = gameObject;
	}

	void OnInput(string text)
	{
		if (IsEditing)
		{
			m_typedName += text;
		}
	}

	void Update()
	{
		label.text = IsEditing ? m_typedName + "|" : OnlineManager.Instance.PlayerName;
	}
}
