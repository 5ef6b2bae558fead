/*
 * Exercises the title screen's panels through clicks, Escape presses and notifications sent to the
 * UI camera, one frame at a time. GameServer, FacebookSignIn and the iOS notification services are
 * driven from the test. Tests toggle GameServer.Offline to hold back or release the login, then
 * run ten seconds so queued work can finish. Most asserts read the transitions' IsShowing flags
 * and GUIScreenManager.CurrentScreen to learn which panel is in front.
 */
using Prime31;
using UnityEngine;
using Xunit;

public class HubPanelTests : HubTest
{
	/// <summary>
	/// Row 0's toggle opens the Facebook sign-in dialog in these tests.
	/// </summary>
	GUIElement_HubSettingsAccount AccountElement(int index)
	{
		return title.accountList.GetElementAt<GUIElement_HubSettingsAccount>(index);
	}

	[Fact]
	public void TheAccountsPanelShowsTheIntroOnceThenLinksAndNamesThePlayer()
	{
		GameServer.Offline = true;
		Open();
		Click(title.accountsButton);
		// The intro shows on the first visit only, so after Okay and Back the second click goes
		// straight to the list.
		Assert.True(title.accountsIntroTransition.IsShowing);
		Click(title.accountsIntroOkayButton);
		Assert.True(title.accountsTransition.IsShowing);
		Assert.Equal(AccountElement(0).toggleButton.gameObject, UICamera.selectedObject);
		Back();
		Click(title.accountsButton);
		Assert.True(title.accountsTransition.IsShowing);

		Click(title.playerName);
		UICamera.Notify(UICamera.selectedObject, "OnInput", "Kit");
		Back();
		Assert.True(title.accountsTransition.IsShowing);
		Assert.Equal("Kit", OnlineManager.Instance.PlayerName);

		GameServer.Offline = false;
		// Going online and running ten seconds lets the login finish, and the typed name must
		// survive it and reach the server's player record.
		Engine.Run(10.0f, Frame);
		Assert.Equal("Kit", OnlineManager.Instance.PlayerName);
		Assert.Equal("Kit", GameServer.Players.Find(p => p.id == OnlineManager.Instance.Player.id).name);
	}

	[Fact]
	public void AccountErrorsShowOneAfterAnotherAndBackReturnsToTheList()
	{
		Open();
		Click(title.accountsButton);
		Click(title.accountsIntroOkayButton);
		Click(AccountElement(0).toggleButton);
		Assert.True(FacebookSignIn.IsDialogOpen);
		FacebookSignIn.Fail("No network");
		Engine.Step(Frame);
		Assert.True(title.accountErrorTransition.IsShowing);
		Assert.Equal("Sign-in failed: No network", title.accountErrorLabel.text);

		// A second failure arrives while the first error is showing. The first Back reveals that
		// second error instead of returning to the list, and only the next Back closes the error
		// panel.
		scene.facebook.ManualLink();
		FacebookSignIn.Fail("Denied");
		Back();
		Assert.Equal("Sign-in failed: Denied", title.accountErrorLabel.text);
		Assert.True(title.accountErrorTransition.IsShowing);
		Back();
		Assert.True(title.accountsTransition.IsShowing);
		Assert.False(title.accountErrorTransition.IsShowing);
	}

	[Fact]
	public void VersusOpensInTheChosenModeWhenTheNetIsReady()
	{
		GameServer.Offline = true;
		Open();
		Click(title.versus.button);
		// Both versus buttons stay disabled while the server is offline and enable once it is
		// reachable.
		Assert.True(title.versus.joinGameButton.IsDisabled && title.versus.hostGameButton.IsDisabled);
		GameServer.Offline = false;
		Engine.Run(10.0f, Frame);
		Assert.False(title.versus.joinGameButton.IsDisabled || title.versus.hostGameButton.IsDisabled);

		Click(title.versus.hostGameButton);
		GUIScreen_HubVersus versus = GUIScreen.Get<GUIScreen_HubVersus>();
		Assert.Same(versus, GUIScreenManager.CurrentScreen);
		Assert.Equal(GUIScreen_HubVersus.DiscoverMode.Host, versus.Mode);
		Assert.True(NetClient.Instance.IsConnected);
		Back();
		Assert.True(title.versus.hostGameButton.IsDisabled);
		Click(title.versus.chooseGameButton);
		Assert.Equal(GUIScreen_HubVersus.DiscoverMode.Choose, versus.Mode);
	}

	[Fact]
	public void LocationShopAndGiftLeaveTheHubAndACompletedAdRewardsCoins()
	{
		Open();
		Click(title.locationButton);
		Assert.IsType<GUIScreen_HubMainMissions>(GUIScreenManager.CurrentScreen);
		Back();
		Click(title.shopButton);
		Assert.IsType<GUIScreen_HubShop>(GUIScreenManager.CurrentScreen);
		Back();
		Click(title.adGiftButton);
		Assert.IsType<GUIScreen_HubGift>(GUIScreenManager.CurrentScreen);
		Back();
		// The coins are counted a frame after the gift screen closes, and the completed ad is
		// expected to give 50.
		Engine.Step(Frame);
		Assert.Equal(50, SaveGameManager.Coins);
	}

	[Fact]
	public void BackClosesTheInnermostPanelThenAsksToQuit()
	{
		bool quit = false;
		// Application.quitting records a confirmed quit, so the test can tell Cancel from Okay.
		Application.quitting += () => quit = true;
		Open();
		Click(title.profileButton);
		Click(title.progress.button);
		Back();
		Assert.False(title.progress.transition.IsShowing);
		Assert.True(title.mainTransitions[0].IsShowing);

		Back();
		Assert.True(title.quitConfirmTransition.IsShowing);
		Assert.Equal("COMMENT_QUIT", CommentManager.Instance.label.text);
		Click(title.quitConfirmCancelButton);
		Assert.True(title.mainTransitions[0].IsShowing);
		Assert.False(quit);
		Back();
		Click(title.quitConfirmOkayButton);
		Assert.True(quit);
	}

	[Fact]
	public void PendingPopUpsOpenOneAtATimeInOrder()
	{
		Open();
		GameServer.Links["facebook:fb-sam"] = "ann";
		Click(title.accountsButton);
		Click(AccountElement(0).toggleButton);
		FacebookSignIn.Accept();
		SaveGameManager.Current.coins = 5;
		SaveGameManager.Save();
		GameServer.PutSaveGame(OnlineManager.Instance.Player.id, "{}", 7);
		SaveGameManager.Synchronise(false);
		// Each step queues one pop-up: a Facebook link already owned by ann, a server save at
		// revision 7 against the local save, a photos deep link and a promo id. None may open
		// until Back leaves the accounts panel.
		UnityEngine.iOS.NotificationServices.Open(new UnityEngine.iOS.LocalNotification { userInfo = { { "deeplink", "photos" } } });
		OnlineManager.Instance.PromoIds.Add("summer");
		Back();

		System.Type[] expected = { typeof(GUIScreen_AccountLinkConflict), typeof(GUIScreen_SaveGameConflict), typeof(GUIScreen_HubPhotos), typeof(GUIScreen_Promo) };
		foreach (System.Type screen in expected)
		{
			// Each pop-up keeps the screen manager blocked until the next frame shows it, and Back
			// dismisses it so the next one follows in this order.
			Assert.True(GUIScreenManager.IsBlocked);
			Engine.Step(Frame);
			Assert.IsType(screen, GUIScreenManager.CurrentScreen);
			Back();
		}
		Engine.Run(1.0f, Frame);
		Assert.Same(title, GUIScreenManager.CurrentScreen);
	}

	[Fact]
	public void DeepLinksOpenTheGiftWithTheHubsAdZoneAndVersusToChoose()
	{
		Open();
		foreach (string link in new[] { "gift", "versus" })
		{
			UnityEngine.iOS.NotificationServices.Open(new UnityEngine.iOS.LocalNotification { userInfo = { { "deeplink", link } } });
			Engine.Run(0.1f, Frame);
			Back();
			Engine.Step(Frame);
		}
		Assert.Equal(50, SaveGameManager.Coins);
		Assert.Equal(GUIScreen_HubVersus.DiscoverMode.Choose, GUIScreen.Get<GUIScreen_HubVersus>().Mode);
		// Opening versus in Choose mode is expected to leave the net server in its initial state.
		Assert.Equal(NetServer.StateType.Initial, NetServer.Instance.State);
	}

	[Fact]
	public void ControllerNavigationMovesBetweenTheHubButtons()
	{
		Open();
		UICamera.currentScheme = UICamera.ControlScheme.Controller;
		UICamera.selectedObject = title.settingsButton.gameObject;
		foreach (KeyCode key in new[] { KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.LeftArrow })
		{
			// Each arrow key is pressed before its OnKey notification, and right twice then left
			// twice must return to the settings button.
			Input.SetKey(key, false);
			UICamera.Notify(UICamera.selectedObject, "OnKey", key);
		}
		Assert.Equal(title.settingsButton.gameObject, UICamera.selectedObject);

		Click(title.settingsButton);
		Click(title.generalSettings.button);
		Assert.Equal(title.generalSettings.difficultyButton.gameObject, UICamera.selectedObject);
		UICamera.selectedObject = title.backButton.gameObject;
		UICamera.Notify(UICamera.selectedObject, "OnKey", KeyCode.RightArrow);
		Assert.Equal(title.generalSettings.difficultyButton.gameObject, UICamera.selectedObject);
	}
}
