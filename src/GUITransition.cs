using UnityEngine;

/// <summary>
/// Shows and hides a part of a screen. It is showing from Show until Hide, and shown once its show
/// time is over (at once when snapped). Its game object is active while it shows. It starts as the
/// scene left its game object.
/// </summary>
public class GUITransition : MonoBehaviour
{
	public float showDuration = 0.25f;

	float m_shownTime = 0.0f;

	public bool IsShowing { get { return gameObject.activeSelf; } }
	public bool IsShown { get { return IsShowing && Time.realtimeSinceStartup >= m_shownTime; } }

	public void Show()
	{
		SetVisible(true);
	}

	public void Hide()
	{
		SetVisible(false);
	}

	public void SnapHide()
	{
		SetVisible(false, true);
	}

	public void SetVisible(bool visible, bool snap = false)
	{
		if (visible && (!IsShowing || snap))
		{
			m_shownTime = snap ? Time.realtimeSinceStartup : Time.realtimeSinceStartup + showDuration;
		}
		gameObject.SetActive(visible);
	}
}
