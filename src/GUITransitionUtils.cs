/// <summary>
/// Shows or hides each transition in an array without snapping, so newly shown ones wait their
/// showDuration before IsShown.
/// </summary>
public static class GUITransitionUtils
{
	public static void ShowAll(GUITransition[] transitions)
	{
		SetVisibleAll(transitions, true);
	}

	public static void HideAll(GUITransition[] transitions)
	{
		SetVisibleAll(transitions, false);
	}

	public static void SetVisibleAll(GUITransition[] transitions, bool visible)
	{
		foreach (GUITransition transition in transitions)
		{
			transition.SetVisible(visible);
		}
	}
}
