/*
 * Checks online accounts against the hub: the Facebook sign-in flow, link intents that persist
 * across reloads, a scripted TestAccount built in code, conflicts with server links, and save-game
 * synchronisation. TestAccount authenticates at once and records each achievement, statistic and
 * score call as a string, so the calls and their order can be compared as a list. Some tests
 * reload the scene on the same data folder to see what persists. Others switch the platform or
 * device type before loading to change which accounts exist.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using Xunit;

public class OnlineTests : HubTest
{
	// An account that authenticates at once, with the token it is given; it records what reaches it.
	public class TestAccount : OnlineAccount
	{
		/// <summary>
		/// The token starts empty, so a link is refused with a validation error until a test sets
		/// one.
		/// </summary>
		public string token = string.Empty;
		public List<string> calls = new List<string>();

		public override string VerifyIdentityToken { get { return token; } }
		public override string AccountId { get { return "test-1"; } }
		protected override void DoAuthenticate() { HandleAuthenticateSucceeded(); }
		protected override void DoDeauthenticate() { HandleDeauthenticate(); }
		protected override void DoSetAchievementProgress(OnlineAchievement achievement, int value, int total) { calls.Add("progress " + achievement.Id + " " + value + "/" + total); }
		protected override void DoUnlockAchievement(OnlineAchievement achievement) { calls.Add("unlock " + achievement.Id); }
		protected override void DoIncrementStatistic(OnlineStatistic statistic, int amount) { calls.Add("increment " + statistic.Id + " " + amount); }
		protected override void DoSubmitHighScore(OnlineAccountLeaderboard leaderboard, int score) { calls.Add("score " + leaderboard.id + " " + score); }
	}

	TestAccount CreateTestAccount()
	{
		Scene.BeginLoad();
		TestAccount account = Scene.Create<TestAccount>("test");
		account.accountType = "test";
		account.achievements[0].id = "combo";
		// A total of 3 caps progress, so SetProgress(5) is reported as 3/3 and then unlocks.
		account.achievements[0].achievement.total = 3;
		account.statistics[0].id = "stunts";
		account.leaderboards = new OnlineAccountLeaderboard[] { new OnlineAccountLeaderboard { id = "lb.harbour", missionId = "harbour" } };
		Scene.EndLoad();
		Engine.Step(Frame);
		return account;
	}

	[Fact]
	public void ALinkIntentLinksOnLoginAndThePlayerTakesTheAccountsName()
	{
		// A stored Link intent makes the next open start Facebook sign-in by itself.
		PlayerPrefs.SetInt("user_intent_facebook", (int)OnlineAccount.UserIntent.Link);
		Open();
		Assert.True(FacebookSignIn.IsDialogOpen);
		FacebookSignIn.Accept();
		Engine.Step(Frame);

		Assert.True(scene.facebook.IsLinked);
		Assert.Equal("Sam", OnlineManager.Instance.PlayerName);
		// The server link maps the Facebook id fb-sam to the local player's id.
		Assert.Equal(OnlineManager.Instance.Player.id, GameServer.Links["facebook:fb-sam"]);
		Assert.Equal("Bristol", scene.facebook.ExtraUserData["fb_location"]);
		Assert.Equal(new List<string> { "fb-ann", "fb-bo", "fb-nobody" }, scene.facebook.FriendAccountIds);
	}

	[Fact]
	public void AManualUnlinkIsSavedAndKeepsTheAccountOutOfTheNextLogin()
	{
		Open();
		Assert.False(FacebookSignIn.IsDialogOpen);
		scene.facebook.ManualLink();
		FacebookSignIn.Accept();
		Engine.Step(Frame);
		scene.facebook.ManualUnlink();
		Assert.False(scene.facebook.IsLinked || scene.facebook.IsAuthenticated);
		Assert.False(FacebookCombo.isSessionValid());

		// Reloading on the same data folder shows that the Unlink intent was saved and that no
		// sign-in dialog opens.
		scene = HubScene.Load(dataPath);
		Engine.Run(0.5f, Frame);
		Assert.Equal(OnlineAccount.UserIntent.Unlink, scene.facebook.LastUserIntent);
		Assert.False(FacebookSignIn.IsDialogOpen);
	}

	[Fact]
	public void AnAccountWithoutATokenRequestsOneAndFailsWithoutIt()
	{
		Open();
		TestAccount account = CreateTestAccount();
		account.ManualLink();
		// With an empty token the link fails straight away with the validation error. Setting a
		// token and linking again succeeds a frame later.
		Assert.True(account.HasError);
		Assert.Equal("Validation error", account.LastAuthFailReason);

		account.token = "signed";
		account.ManualLink();
		Engine.Step(Frame);
		Assert.True(account.IsLinked);
		Assert.False(account.HasError);
	}

	[Fact]
	public void AchievementsStatisticsAndScoresReachTheAccountWhileAuthenticated()
	{
		Open();
		TestAccount account = CreateTestAccount();
		OnlineAchievement achievement = account.GetComponentsInChildren<OnlineAchievement>()[1];
		OnlineStatistic statistic = account.GetComponentsInChildren<OnlineStatistic>()[1];
		Mission.Instance.Score = 4200;
		account.token = "signed";
		account.ManualLink();
		achievement.SetProgress(1);
		achievement.SetProgress(5);
		statistic.Increment(2);
		Mission.Finished(scene.missions[0]);
		// The expected list opens with a score submission made on linking, because the mission
		// score was set first. Finishing mission 0, harbour, submits the score again at the end.
		Assert.Equal(new List<string> { "score lb.harbour 4200", "progress combo 1/3", "progress combo 3/3", "unlock combo", "increment stunts 2", "score lb.harbour 4200" }, account.calls);
		Assert.True(account.CanShowLeaderboard("harbour"));
		Assert.False(account.CanShowLeaderboard("forest"));

		account.ManualUnlink();
		// After unlinking, calls no longer reach the account, so the count stays at six.
		statistic.Increment(1);
		Assert.Equal(6, account.calls.Count);
	}

	[Fact]
	public void FacebookFailuresAreTheAccountsError()
	{
		Open();
		scene.facebook.ManualLink();
		FacebookSignIn.Cancel();
		// Cancelling the dialog turns the intent back to Unlink and records CANCELED as the
		// reason.
		Assert.Equal(OnlineAccount.UserIntent.Unlink, scene.facebook.LastUserIntent);
		Assert.Equal("CANCELED", scene.facebook.LastAuthFailReason);

		// A profile or friends request error set on FacebookSignIn fails the sign-in with that
		// text, even though the dialog is accepted.
		FacebookSignIn.RequestError = "profile unavailable";
		scene.facebook.ManualLink();
		FacebookSignIn.Accept();
		Assert.Equal("profile unavailable", scene.facebook.LastAuthFailReason);

		FacebookSignIn.RequestError = null;
		FacebookSignIn.FriendsError = "friends unavailable";
		scene.facebook.ManualLink();
		FacebookSignIn.Accept();
		Assert.Equal("friends unavailable", scene.facebook.LastAuthFailReason);
		Assert.False(scene.facebook.IsAuthenticated);

		FacebookSignIn.FriendsError = null;
		scene.facebook.ManualLink();
		FacebookSignIn.Accept();
		Assert.True(scene.facebook.IsAuthenticated);
		// A graph request failing after authentication ends the authenticated state.
		FacebookSignIn.FailGraphRequest("session expired");
		Assert.False(scene.facebook.IsAuthenticated);
	}

	[Fact]
	public void LinkingAnAccountOfAnotherPlayerIsAConflict()
	{
		Open();
		// Pointing fb-sam at bo makes the link a conflict: bo becomes the conflict player and the
		// local player keeps its own id.
		GameServer.Links["facebook:fb-sam"] = "bo";
		scene.facebook.ManualLink();
		FacebookSignIn.Accept();
		Engine.Step(Frame);
		Assert.Equal("bo", OnlineManager.Instance.LinkConflictPlayer.id);
		Assert.NotEqual("bo", OnlineManager.Instance.Player.id);
	}

	[Fact]
	public void TheWebPageOpensThroughAndroidAndAndroidTvLeavesFacebookOut()
	{
		string logged = null;
		Application.logMessageReceived += (message, stack, type) => logged = message;
		scene.facebook.ShowWebPage();
		// On the default Linux platform, ShowWebPage goes through AndroidJavaClass, and that call
		// reaches the log with the app and web URLs.
		Assert.StartsWith("[AndroidJavaClass] ", logged);
		Assert.EndsWith("FacebookLink.open(" + scene.facebook.appUrl + ", " + scene.facebook.webUrl + ")", logged);

		Application.platform = RuntimePlatform.Android;
		SystemInfo.deviceType = DeviceType.Console;
		scene = HubScene.Load(dataPath);
		title = scene.title;
		Open();
		// The device type is restored only after the load. On an Android console, Game Center is
		// the only account listed and its icon is the one shown.
		SystemInfo.deviceType = DeviceType.Desktop;
		Assert.Equal("icon_gamecenter", title.accountsIconSprite.spriteName);
		Assert.Equal(new OnlineAccount[] { scene.gameCenter }, OnlineAccount.Instances);
	}

	[Fact]
	public void GameCenterKeepsTheDefaultsAndIsListedOnIos()
	{
		// On Linux no Game Center account exists, while on iPhone it is the second account row and
		// starts out processing.
		Assert.Null(scene.gameCenter);
		Application.platform = RuntimePlatform.IPhonePlayer;
		scene = HubScene.Load(dataPath);
		title = scene.title;
		Open();
		Assert.Equal(scene.gameCenter, title.accountList.GetElementAt<GUIElement_HubSettingsAccount>(1).Account);
		Assert.True(scene.gameCenter.IsProcessing);
	}

	[Fact]
	public void TheSaveGameIsSentOrTheServersNewerCopyIsTaken()
	{
		Open();
		string playerId = OnlineManager.Instance.Player.id;
		SaveGameManager.Coins = 30;
		SaveGameManager.Synchronise(false);
		Assert.Contains("\"coins\":30", GameServer.GetSaveGame(playerId).data);

		// A server copy at revision 9 is newer than the local one, so synchronising takes its 99
		// coins, saves them locally and leaves no conflict.
		GameServer.PutSaveGame(playerId, "{\"coins\":99,\"revision\":9}", 9);
		SaveGameManager.Synchronise(false);
		Assert.Equal(99, SaveGameManager.Coins);
		SaveGameManager.Load();
		Assert.Equal(99, SaveGameManager.Coins);
		Assert.Null(SaveGameManager.Conflict);
	}
}
