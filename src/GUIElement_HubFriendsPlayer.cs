using System;
using UnityEngine;

/// <summary>
/// A player in the friends panel. Selecting it turns its toggle on and shows its remove button.
/// The local player sorts first, then the others by name.
/// </summary>
public class GUIElement_HubFriendsPlayer : MonoBehaviour
{
	public UILabel nameLabel = null;
	public GUIButton selectToggleButton = null;
	public GUIButton removeButton = null;

	OnlinePlayer m_player = null;
	bool m_isSelected = false;

	public OnlinePlayer Player { get { return m_player; } }
	public bool IsLocalPlayer { get { return m_player.id == OnlineManager.Instance.Player.id; } }

	public bool IsSelected
	{
		get { return m_isSelected; }
		set
		{
			m_isSelected = value;
			selectToggleButton.IsSelected = value;
			removeButton.gameObject.SetActive(value);
		}
	}

	public void Setup(OnlinePlayer player)
	{
		m_player = player;
		nameLabel.text = player.name;
		IsSelected = false;
	}

	public int CompareTo(GUIElement_HubFriendsPlayer other)
	{
		if (IsLocalPlayer != other.IsLocalPlayer)
		{
			return IsLocalPlayer ? -1 : 1;
		}
		return string.Compare(m_player.name, other.m_player.name, StringComparison.OrdinalIgnoreCase);
	}
}
