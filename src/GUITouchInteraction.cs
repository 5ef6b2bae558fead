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

		public static implicit operator float(Zoom zoom)
		{
			return zoom.value;
		}
	}

	public float dragDegreesPerPixel = 0.2f;
	public FloatRange dragLimitX = new FloatRange(-45.0f, 45.0f);
	public FloatRange dragLimitY = new FloatRange(-20.0f, 20.0f);
	public Zoom zoom = new Zoom();

	public bool IsPressed { get; private set; }
	public float DragX { get; private set; }
	public float DragY { get; private set; }

	public void Reset()
	{
		IsPressed = false;
		DragX = 0.0f;
		DragY = 0.0f;
		zoom.value = 0.0f;
	}

	void OnPress(bool isPressed)
	{
		IsPressed = isPressed;
	}

	void OnDrag(Vector2 delta)
	{
		DragX = Mathf.Clamp(DragX + delta.x * dragDegreesPerPixel, dragLimitX.min, dragLimitX.max);
		DragY = Mathf.Clamp(DragY - delta.y * dragDegreesPerPixel, dragLimitY.min, dragLimitY.max);
	}

	void OnScroll(float delta)
	{
		zoom.value = Mathf.Clamp(zoom.value + delta, zoom.limit.min, zoom.limit.max);
	}
}
