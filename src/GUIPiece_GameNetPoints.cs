/// <summary>
/// A shared GUI piece that GUIPiece registers by type on Awake.
/// </summary>
public class GUIPiece_GameNetPoints : GUIPiece
{
}
