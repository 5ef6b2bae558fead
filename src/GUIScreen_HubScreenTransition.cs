/// <summary>
/// Leaves the hub for another hub screen. The camera move named by the transition is not part of
/// this project.
/// </summary>
public class GUIScreen_HubScreenTransition : GUIScreen
{
	public string LastTransitionName { get; private set; }

	public void TransitionTo(GUIScreen screen, string transitionName, bool instant, bool modal)
	{
		LastTransitionName = transitionName;
		GUIScreenManager.PushScreen(screen);
	}
}
