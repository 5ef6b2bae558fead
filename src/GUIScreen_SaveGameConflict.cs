/// <summary>
/// Tells that the save game and the server's copy both changed.
/// </summary>
public class GUIScreen_SaveGameConflict : GUIScreen
{
	GameServer.SaveGame m_shownConflict = null;

	public bool ShouldShow
	{
		get { return SaveGameManager.Conflict != null && SaveGameManager.Conflict != m_shownConflict; }
	}

	public override void OnOpening()
	{
		base.OnOpening();
		m_shownConflict = SaveGameManager.Conflict;
	}
}
