/// <summary>
/// Arrow-key directions that GUIButton passes to CustomNavigate.
/// </summary>
public enum GUINavigationDir
{
	Left,
	Right,
	Up,
	Down
}
