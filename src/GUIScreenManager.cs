using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens one screen at a time. A pushed screen opens on the next frame; until then the manager is
/// blocked. The back key asks the open screen first and goes back to the previous one when it
/// declines. Presses on the background reach the open screen through NGUI's generic event
/// handler.
/// </summary>
public class GUIScreenManager : Singleton<GUIScreenManager>
{
	GUIScreen m_currentScreen = null;
	GUIScreen m_pendingScreen = null;
	bool m_hasPendingScreen = false;
	List<GUIScreen> m_history = new List<GUIScreen>();

	public static GUIScreen CurrentScreen { get { return Instance.m_currentScreen; } }
	public static bool IsBlocked { get { return Instance.m_hasPendingScreen; } }

	public static void PushScreen<T>() where T : GUIScreen
	{
		PushScreen(GUIScreen.Get<T>());
	}

	// A null screen closes the open one, as when gameplay takes over.
	public static void PushScreen(GUIScreen screen)
	{
		Instance.m_pendingScreen = screen;
		Instance.m_hasPendingScreen = true;
	}

	protected override void Awake()
	{
		base.Awake();
		UICamera.genericEventHandler = gameObject;
	}

	void Update()
	{
		if (m_hasPendingScreen)
		{
			m_hasPendingScreen = false;
			if (m_currentScreen)
			{
				m_history.Add(m_currentScreen);
			}
			OpenScreen(m_pendingScreen);
		}
		else if (Input.GetKeyDown(KeyCode.Escape) && m_currentScreen && !m_currentScreen.OnBack() && m_history.Count > 0)
		{
			GUIScreen previous = m_history[m_history.Count - 1];
			m_history.RemoveAt(m_history.Count - 1);
			OpenScreen(previous);
		}

		if (m_currentScreen)
		{
			m_currentScreen.OnUpdate();
		}
	}

	void OpenScreen(GUIScreen screen)
	{
		if (m_currentScreen)
		{
			m_currentScreen.OnClosing();
		}
		m_currentScreen = screen;
		if (screen)
		{
			screen.OnOpening();
			screen.OnOpened();
		}
	}

	void OnPress(bool isPressed)
	{
		if (m_currentScreen && !UICamera.isOverUI)
		{
			m_currentScreen.OnPress(isPressed);
		}
	}
}
