/// <summary>
/// Chooses the difficulty: a click on a difficulty's button sets and saves it.
/// </summary>
public class GUIPiece_HubChooseDifficulty : GUIPiece
{
	public GUIButton easyButton = null;
	public GUIButton hardButton = null;

	protected override void Awake()
	{
		base.Awake();
		easyButton.Clicked += this.OnDifficultyButtonClicked;
		hardButton.Clicked += this.OnDifficultyButtonClicked;
	}

	void OnDifficultyButtonClicked(GUIButton button)
	{
		Singleton<RankManager>.Instance.CurrentDifficulty = button == hardButton ? Difficulty.Hard : Difficulty.Easy;
	}
}
