/// <summary>
/// A shared GUI piece, looked up by its type through GUIPiece.Get.
/// </summary>
public class GUIPiece_GamePowerup : GUIPiece
{
}
