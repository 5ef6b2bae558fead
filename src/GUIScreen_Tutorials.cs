/// <summary>
/// A screen that keeps every GUIScreen default and adds no members.
/// </summary>
public class GUIScreen_Tutorials : GUIScreen
{
}
