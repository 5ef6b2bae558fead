/*
 * xUnit tests that drive the hub title screen's settings and profile menus with simulated clicks
 * and check the visible and saved results. The constructor opens the hub before each test.
 * OpenSetting expands the settings menu if needed, then opens one of its entries. The tests cover
 * several behaviours: only one of the two menus stays expanded, the news badge moves between
 * icons, the language switch is logged, and Info starts credits or pushes screens. They also check
 * that toggles survive a reload through HubScene.Load and that the difficulty chooser returns to
 * whichever panel opened it.
 */
using UnityEngine;
using Xunit;

public class SettingsTests : HubTest
{
	public SettingsTests()
	{
		Open();
	}

	void OpenSetting(GUIButton button)
	{
		// The guard means repeated calls within one test never click the settings button while it
		// is already selected.
		if (!title.settingsButton.IsSelected) Click(title.settingsButton);
		Click(button);
		// Lets 0.3 seconds of frames pass before the caller asserts on the opened panel.
		Engine.Run(0.3f, Frame);
	}

	[Fact]
	public void SettingsAndProfileMenusExpandOneAtATimeAndAPressCollapsesThem()
	{
		Click(title.settingsButton);
		Assert.True(title.settingsExpandedTransitions[0].IsShowing);
		// While settings is expanded its badge shows 0, but the news entry still counts 2 unread
		// items.
		Assert.Equal(0, title.settingsNotificationIndicator.Count);
		Assert.Equal(2, title.news.notificationIndicator.Count);

		Click(title.profileButton);
		Assert.False(title.settingsExpandedTransitions[0].IsShowing);
		Assert.True(title.profileExpandedTransitions[0].IsShowing);
		// Once settings collapses, its badge takes over the 2 unread news items.
		Assert.Equal(2, title.settingsNotificationIndicator.Count);

		// A press that hits nothing (fallThrough) collapses the open profile menu and deselects
		// its button.
		UICamera.Notify(UICamera.fallThrough, "OnPress", true);
		Engine.Step(Frame);
		Assert.False(title.profileExpandedTransitions[0].IsShowing);
		Assert.False(title.profileButton.IsSelected);
	}

	[Fact]
	public void ChoosingAnotherLanguageSwitchesTheTexts()
	{
		string logged = null;
		// Keeps only the latest log message, so the analytics line can be compared exactly.
		Application.logMessageReceived += (message, stack, type) => logged = message;
		OpenSetting(title.languages.button);
		Assert.True(title.languages.languageButtons[0].languageButton.IsSelected);

		// Entry 2 is the German button, as the next asserts confirm.
		Click(title.languages.languageButtons[2].languageButton);
		Assert.False(title.languages.transition.IsShowing);
		Assert.True(LocManager.Instance.IsCurrentLanguage("German"));
		Assert.Equal("[ANALYTICS] language_change language=German", logged);

		OpenSetting(title.generalSettings.button);
		// The difficulty label is now in German, so texts outside the language panel switched as
		// well.
		Assert.Equal("Leicht", title.generalSettings.difficultyWidget.label.text);
	}

	[Fact]
	public void InfoStartsTheCreditsOrPushesTutorialsAndSupport()
	{
		OpenSetting(title.info.button);
		Click(title.info.tutorialsButton);
		Assert.IsType<GUIScreen_Tutorials>(GUIScreenManager.CurrentScreen);
		Back();
		Click(title.info.supportButton);
		Assert.IsType<GUIScreen_HubSupport>(GUIScreenManager.CurrentScreen);
		Back();

		Click(title.info.creditsButton);
		// Credits start a mission instead of pushing a screen, which leaves no current screen.
		Assert.Same(MissionManager.Instance.creditsMission, Mission.Instance);
		Assert.False(Mission.Instance.IsStopped);
		Assert.Null(GUIScreenManager.CurrentScreen);
	}

	[Fact]
	public void ReadNewsNoLongerCountInTheBadge()
	{
		OpenSetting(title.news.button);
		Assert.IsType<GUIScreen_HubNews>(GUIScreenManager.CurrentScreen);
		Assert.Equal("New canyon mission\nDouble coins weekend", GUIScreen.Get<GUIScreen_HubNews>().label.text);
		Back();
		// Viewing the news clears both the settings badge and the static unread count.
		Assert.Equal(0, title.settingsNotificationIndicator.Count);
		Assert.Equal(0, GUIScreen_HubNews.NewNewsCount);
	}

	[Fact]
	public void GeneralSettingsAreSavedAndMusicStopsAndStarts()
	{
		OpenSetting(title.generalSettings.button);
		Click(title.generalSettings.showChallengesButton);
		Click(title.generalSettings.automaticPhotosButton);
		Click(title.generalSettings.highQualityPhotosButton);
		Click(title.generalSettings.sfxButton);
		Click(title.generalSettings.musicButton);
		Assert.False(SoundManager.Instance.musicSource.isPlaying);
		Click(title.generalSettings.musicButton);
		Assert.True(SoundManager.Instance.musicSource.isPlaying);
		Assert.Equal("title_theme", SoundManager.Instance.musicSource.clip.name);
		// The third click leaves music off, which the reload below must preserve.
		Click(title.generalSettings.musicButton);

		// Reloading from dataPath makes the asserts check the saved values rather than the
		// in-memory state.
		HubScene.Load(dataPath);
		Assert.False(ChallengeManager.Instance.AutoShowChallenges);
		Assert.True(TrickShotManager.Instance.DisableAutomaticPhotos);
		Assert.True(ScreenshotManager.Instance.HighQualityPhotosEnabled);
		Assert.False(SoundManager.Instance.SFXEnabled);
		Assert.False(SoundManager.Instance.MusicEnabled);
	}

	[Fact]
	public void TheDifficultyChooserGoesBackToWhereItWasOpened()
	{
		OpenSetting(title.generalSettings.button);
		Click(title.generalSettings.difficultyButton);
		Assert.True(GUIPiece.Get<GUIPiece_HubChooseDifficulty>().IsShowing);
		Click(GUIPiece.Get<GUIPiece_HubChooseDifficulty>().hardButton);
		// Back from the chooser returns to general settings, where it was opened.
		Back();
		Assert.True(title.generalSettings.transition.IsShowing);
		Assert.Equal("Hard", title.generalSettings.difficultyWidget.label.text);
		Back();

		Click(title.profileButton);
		Click(title.progress.button);
		Click(title.progress.difficultyButton);
		// Here Back returns to progress, because the chooser was opened from there; the earlier
		// Hard choice shows as the combo addon.
		Back();
		Assert.False(GUIPiece.Get<GUIPiece_HubChooseDifficulty>().IsShowing);
		Assert.True(title.progress.transition.IsShowing);
		Assert.False(title.generalSettings.transition.IsShowing);
		Assert.True(title.progress.hardComboAddonObject.activeSelf);
	}
}
