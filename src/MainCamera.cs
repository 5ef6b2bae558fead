using UnityEngine;

/// <summary>
/// Every frame asks the open screen where the camera should be and places itself there. The target
/// that a screen starts from is where the camera was when that screen opened.
/// </summary>
public class MainCamera : Singleton<MainCamera>
{
	CameraTarget m_initialTarget = new CameraTarget();
	CameraTarget m_currentTarget = new CameraTarget();
	GUIScreen m_targetScreen = null;

	public bool FlipHorizontal { get { return Mission.Instance && Mission.Instance.MirrorMode; } }

	void Update()
	{
		GUIScreen screen = GUIScreenManager.CurrentScreen;
		if (!screen)
		{
			return;
		}
		if (screen != m_targetScreen)
		{
			m_targetScreen = screen;
			m_initialTarget.Copy(m_currentTarget);
		}
		if (screen.UpdateCameraTarget(Time.deltaTime, screen.TimeSinceOpen, m_initialTarget, ref m_currentTarget))
		{
			transform.localPosition = m_currentTarget.pos + m_currentTarget.offset;
			transform.localEulerAngles = m_currentTarget.rotation;
		}
	}
}
