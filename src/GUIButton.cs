using System;
using UnityEngine;

/// <summary>
/// A button. A toggle button flips IsSelected on click before Clicked is raised. A navigation key
/// asks CustomNavigate first and otherwise selects the navigation object for that way; a key that
/// is held down rather than pressed this frame is a repeat.
/// </summary>
public class GUIButton : MonoBehaviour
{
	[Serializable]
	public class Navigation
	{
		public GameObject up;
		public GameObject down;
		public GameObject left;
		public GameObject right;
	}

	public bool isToggle = false;
	public Navigation navigation = new Navigation();

	public Action<GUIButton> Clicked;
	public Func<GUIButton, GUINavigationDir, bool, bool> CustomNavigate;
	public Action<GUIButton, bool> Focused;

	bool m_isSelected = false;
	bool m_isFocused = false;
	bool m_isDisabled = false;

	public bool IsSelected { get { return m_isSelected; } set { m_isSelected = value; } }
	public bool IsDisabled { get { return m_isDisabled; } set { m_isDisabled = value; } }

	public bool IsFocused
	{
		get { return m_isFocused; }
		set
		{
			m_isFocused = value;
			if (Focused != null)
			{
				Focused(this, value);
			}
		}
	}

	void OnClick()
	{
		if (m_isDisabled)
		{
			return;
		}
		if (isToggle)
		{
			m_isSelected = !m_isSelected;
		}
		if (Clicked != null)
		{
			Clicked(this);
		}
	}

	void OnSelect(bool selected)
	{
		IsFocused = selected;
	}

	void OnKey(KeyCode key)
	{
		GUINavigationDir dir;
		GameObject target;
		switch (key)
		{
			case KeyCode.LeftArrow: dir = GUINavigationDir.Left; target = navigation.left; break;
			case KeyCode.RightArrow: dir = GUINavigationDir.Right; target = navigation.right; break;
			case KeyCode.UpArrow: dir = GUINavigationDir.Up; target = navigation.up; break;
			case KeyCode.DownArrow: dir = GUINavigationDir.Down; target = navigation.down; break;
			default: return;
		}

		bool isRepeat = !Input.GetKeyDown(key);
		if (CustomNavigate != null && CustomNavigate(this, dir, isRepeat))
		{
			return;
		}
		if (target)
		{
			UICamera.selectedObject = target;
		}
	}
}
