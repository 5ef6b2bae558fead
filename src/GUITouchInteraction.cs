/*
 * Turns press, drag and scroll events on the touch area into clamped drag angles and a zoom value
 * for other code to read.
 */
using System;
using UnityEngine;

/// <summary>
/// The touch area behind the hub: press, drag (turns, in degrees) and zoom (scroll or pinch).
/// </summary>
public class GUITouchInteraction : MonoBehaviour
{
	[Serializable]
	public class Zoom
	{
		public FloatRange limit = new FloatRange(0.0f, 6.0f);
		public float value = 0.0f;

		/// <summary>
		/// Lets a Zoom stand in directly for its float value.
		/// </summary>
		public static implicit operator float(Zoom zoom)
		{
			return zoom.value;
		}
	}

	public float dragDegreesPerPixel = 0.2f;
	public FloatRange dragLimitX = new FloatRange(-45.0f, 45.0f);
	public FloatRange dragLimitY = new FloatRange(-20.0f, 20.0f);
	public Zoom zoom = new Zoom();

	bool m_isPressed = false;
	float m_dragX = 0.0f;
	float m_dragY = 0.0f;

	public bool IsPressed { get { return m_isPressed; } }
	public float DragX { get { return m_dragX; } }
	public float DragY { get { return m_dragY; } }

	public void Reset()
	{
		m_isPressed = false;
		m_dragX = 0.0f;
		m_dragY = 0.0f;
		zoom.value = 0.0f;
	}

	void OnPress(bool isPressed)
	{
		m_isPressed = isPressed;
	}

	void OnDrag(Vector2 delta)
	{
		// Example: 50 pixels right at 0.2 adds 10 degrees, held within -45 to 45.
		m_dragX = Mathf.Clamp(m_dragX + delta.x * dragDegreesPerPixel, dragLimitX.min, dragLimitX.max);
		// Screen y grows upward, so dragging up lowers DragY, held within -20 to 20.
		m_dragY = Mathf.Clamp(m_dragY - delta.y * dragDegreesPerPixel, dragLimitY.min, dragLimitY.max);
	}

	void OnScroll(float delta)
	{
		// The scroll delta adds straight to zoom, held within 0 to 6 by default.
		zoom.value = Mathf.Clamp(zoom.value + delta, zoom.limit.min, zoom.limit.max);
	}
}
