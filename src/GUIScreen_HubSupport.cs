/// <summary>
/// A hub screen that adds nothing to the GUIScreen defaults.
/// </summary>
public class GUIScreen_HubSupport : GUIScreen
{
}
