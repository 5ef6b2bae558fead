using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A full screen of the GUI. Screens register themselves on Awake and are opened and closed by
/// GUIScreenManager.
/// </summary>
public class GUIScreen : MonoBehaviour
{
	public AudioClip music = null;

	static Dictionary<Type, GUIScreen> s_screens = new Dictionary<Type, GUIScreen>();

	float m_openTime = 0.0f;

	public bool IsOpen { get { return GUIScreenManager.CurrentScreen == this; } }
	public float TimeSinceOpen { get { return Time.realtimeSinceStartup - m_openTime; } }

	public static T Get<T>() where T : GUIScreen
	{
		GUIScreen screen;
		s_screens.TryGetValue(typeof(T), out screen);
		return (T)screen;
	}

	protected virtual void Awake()
	{
		s_screens[GetType()] = this;
	}

	public virtual void OnOpening()
	{
		m_openTime = Time.realtimeSinceStartup;
	}

	public virtual void OnOpened()
	{
	}

	public virtual void OnClosing()
	{
	}

	public virtual void OnUpdate()
	{
	}

	public virtual void OnPress(bool isPressed)
	{
	}

	// Returning false lets GUIScreenManager go back to the previous screen.
	public virtual bool OnBack()
	{
		return false;
	}

	public virtual bool UpdateCameraTarget(float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget)
	{
		return false;
	}
}
