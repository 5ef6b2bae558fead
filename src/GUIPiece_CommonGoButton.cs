/// <summary>
/// A shared GUI piece holding one go button, reached through GUIPiece.Get.
/// </summary>
public class GUIPiece_CommonGoButton : GUIPiece
{
	public GUIButton button = null;
}
