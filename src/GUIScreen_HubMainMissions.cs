/// <summary>
/// A hub screen that remembers which mission the player selected.
/// </summary>
public class GUIScreen_HubMainMissions : GUIScreen
{
	Mission m_selectedMission = null;

	public Mission SelectedMission { get { return m_selectedMission; } }

	public void SelectMission(Mission mission)
	{
		m_selectedMission = mission;
	}
}
