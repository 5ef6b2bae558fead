/// <summary>
/// A shared GUI piece registered by type and shown or hidden through GUIPiece.
/// </summary>
public class GUIPiece_GameNetChallenge : GUIPiece
{
}
