/// <summary>
/// A hub screen with no behaviour beyond the GUIScreen defaults.
/// </summary>
public class GUIScreen_HubPhotos : GUIScreen
{
}
