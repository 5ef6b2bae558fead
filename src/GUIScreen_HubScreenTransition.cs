/// <summary>
/// Leaves the hub for another hub screen. The camera move named by the transition is not part of
/// this project.
/// </summary>
public class GUIScreen_HubScreenTransition : GUIScreen
{
	public void TransitionTo(GUIScreen screen, string transitionName, bool instant, bool modal)
	{
		GUIScreenManager.PushScreen(screen);
	}
}
