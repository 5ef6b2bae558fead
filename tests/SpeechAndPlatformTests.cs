/*
 * Tests for the speech bag's delivery to network clients and for iOS platform helpers. Host opens
 * the hub, starts hosting a versus game and keeps the scene's speech bag. Lines counted in the
 * client blackboard therefore only arrive while hosting. The platform tests overwrite
 * SystemInfo.operatingSystem or Application.platform to exercise iOS paths.
 */
using UnityEngine;
using Xunit;

public class SpeechAndPlatformTests : HubTest
{
	SpeechBag bag;

	void Host()
	{
		Open();
		Click(title.versus.button);
		Click(title.versus.hostGameButton);
		bag = scene.speechBag;
	}

	[Fact]
	public void SpeechReachesTheConnectedClientsAtOnceOrAfterTheDelay()
	{
		Open();
		scene.speechBag.Speak();
		// Without hosting, speaking reaches no client.
		Assert.Empty(NetClient.Instance.ClientBlackboard.receivedSpeech);

		Host();
		bag.Speak();
		Assert.Single(NetClient.Instance.ClientBlackboard.receivedSpeech);
		// Skips a three-character prefix, then the rest must be one of the bag's lines.
		Assert.Contains(NetClient.Instance.ClientBlackboard.receivedSpeech[0].Substring(3), bag.speechLines);

		bag.minDelayTime = 1.0f;
		bag.maxDelayTime = 2.0f;
		// With a 1 to 2 second delay, nothing has arrived at 0.9 s, but by 2.1 s in total the line
		// has.
		bag.Speak(1);
		Assert.True(bag.IsSpeaking);
		Engine.Run(0.9f, Frame);
		Assert.Single(NetClient.Instance.ClientBlackboard.receivedSpeech);
		Engine.Run(1.2f, Frame);
		Assert.Equal(2, NetClient.Instance.ClientBlackboard.receivedSpeech.Count);
		Assert.False(bag.IsSpeaking);
	}

	[Fact]
	public void ARepeatingBagSpeaksUntilCancelledAndChanceGatesEachLine()
	{
		Host();
		bag.minDelayTime = 1.0f;
		bag.maxDelayTime = 2.0f;
		bag.repeat = true;
		bag.Speak();
		Engine.Run(10.0f, Frame);
		int spoken = NetClient.Instance.ClientBlackboard.receivedSpeech.Count;
		// A loose range, because every gap is a random delay between 1 and 2 seconds.
		Assert.InRange(spoken, 4, 10);
		bag.CancelSpeak();
		Engine.Run(10.0f, Frame);
		Assert.Equal(spoken, NetClient.Instance.ClientBlackboard.receivedSpeech.Count);

		bag.chanceToSpeak = 0.0f;
		// A chance of 0 yields an empty line, and a chance of 1 always picks one of the bag's
		// lines.
		Assert.Equal(string.Empty, bag.ServerGetSpeechLine());
		bag.chanceToSpeak = 1.0f;
		Assert.Contains(bag.ServerGetSpeechLine(), bag.speechLines);
	}

	[Theory]
	[InlineData("iPhone OS 9.3.5", new[] { 9, 3, 5 })]
	[InlineData("iPhone OS 10.2", new[] { 10, 2, 0 })]
	[InlineData("Linux 6.1", new[] { 0, 0, 0 })]
	public void TheIosVersionIsReadFromTheOperatingSystem(string operatingSystem, int[] expected)
	{
		// Keeps the real value so it can be put back after the check.
		string machine = SystemInfo.operatingSystem;
		SystemInfo.operatingSystem = operatingSystem;
		Assert.Equal(expected, iOSVersion.Get());
		SystemInfo.operatingSystem = machine;
	}

	[Fact]
	public void OnIosThePlatformKindsBehaveAsTheirBases()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		SaveGameManager.Load();
		SaveGameManager.Coins = 7;
		// A second Load reads back the 7 coins, which shows that saving round-trips on iOS.
		SaveGameManager.Load();
		Assert.Equal(7, SaveGameManager.Coins);

		Open();
		// Opening a local notification with deeplink "map" leads to the main missions screen
		// within 0.1 s.
		UnityEngine.iOS.NotificationServices.Open(new UnityEngine.iOS.LocalNotification { userInfo = { { "deeplink", "map" } } });
		Engine.Run(0.1f, Frame);
		Assert.IsType<GUIScreen_HubMainMissions>(GUIScreenManager.CurrentScreen);
	}
}
