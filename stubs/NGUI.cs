// Working replacement for the parts of NGUI (the UI library) that the game calls: widgets, sprites,
// labels, the scroll view and UICamera's selection and event notification. Not NGUI's code.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int height = 100;
	[SerializeField] float m_alpha = 1.0f;

	public float alpha { get { return m_alpha; } set { m_alpha = Mathf.Clamp01(value); } }
}

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Flip flip = Flip.Nothing;
}

public class UISprite : UIBasicSprite
{
	public string spriteName = string.Empty;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UIScrollView : MonoBehaviour
{
	public Vector2 dragAmount;

	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		dragAmount = new Vector2(x, y);
	}

	public void RestrictWithinBounds(bool instant)
	{
		dragAmount = new Vector2(Mathf.Clamp01(dragAmount.x), Mathf.Clamp01(dragAmount.y));
	}
}

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }

	static GameObject s_selectedObject;
	static GameObject s_eventTarget;

	public static ControlScheme currentScheme = ControlScheme.Mouse;

	/// <summary>Gets a copy of every event sent through Notify.</summary>
	public static GameObject genericEventHandler;

	/// <summary>Gets the events that hit no other object.</summary>
	public static GameObject fallThrough;

	/// <summary>Setting it sends OnSelect(false) to the old object and OnSelect(true) to the new one.</summary>
	public static GameObject selectedObject
	{
		get { return s_selectedObject; }
		set
		{
			if (s_selectedObject == value) return;
			GameObject old = s_selectedObject;
			s_selectedObject = value;
			if (old) old.SendMessage("OnSelect", false);
			if (value) value.SendMessage("OnSelect", true);
		}
	}

	/// <summary>Whether the event being sent hit a widget rather than falling through.</summary>
	public static bool isOverUI { get { return s_eventTarget && s_eventTarget != fallThrough; } }

	/// <summary>Sends an event (OnClick, OnPress, OnDrag, OnScroll, OnKey, OnInput) to an object.</summary>
	public static void Notify(GameObject target, string eventName, object value)
	{
		s_eventTarget = target;
		if (target) target.SendMessage(eventName, value);
		if (genericEventHandler && genericEventHandler != target) genericEventHandler.SendMessage(eventName, value);
	}

	/// <summary>A touch or mouse click on an object: OnPress(true), OnPress(false), then OnClick.</summary>
	public static void Click(GameObject target)
	{
		Notify(target, "OnPress", true);
		Notify(target, "OnPress", false);
		Notify(target, "OnClick", null);
	}
}
