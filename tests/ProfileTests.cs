/*
 * Checks the profile panels of the title screen: progress, friends, photos, leaderboard and
 * challenges. Each test writes the wanted state into the current save and managers, then opens a
 * panel through OpenProfile. OpenProfile opens the title, clicks the profile button and then the
 * panel's own button. The tests then read labels, sprites and list rows, whose expected values
 * follow from the hub data the scene loads, such as challenge ids, mission order and star totals.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ProfileTests : HubTest
{
	void OpenProfile(GUIButton button)
	{
		Open();
		Click(title.profileButton);
		Click(button);
	}

	SaveGameManager.Data Save { get { return SaveGameManager.Current; } }

	[Fact]
	public void ProgressShowsCoinsRankStarsMedalsAndTheCombo()
	{
		// 12500 coins show with a thousands separator. A combo of 12 at Hard difficulty lights
		// only the third of the five combo fills, using the hard texture, and shows the hard
		// add-on.
		Save.coins = 12500;
		Save.maxCombo = 12;
		Save.completedChallenges.AddRange(new[] { "harbour_1", "harbour_2", "bike_1" });
		Save.scores["harbour"] = new List<int> { 5600 };
		Save.scores["forest"] = new List<int> { 1200 };
		RankManager.Instance.CurrentDifficulty = Difficulty.Hard;
		OpenProfile(title.progress.button);

		Assert.Equal("12,500", title.progress.coinCountLabel.text);
		Assert.Equal("2", title.progress.rankLabel.text);
		Assert.Equal("RANK_RIDER", title.progress.rankNameLabel.text);
		// The three completed challenges and the two scores are expected to give 4 of 10 stars,
		// one gold medal and two bronze out of three.
		Assert.Equal("4/10", title.progress.starCount.label.text);
		Assert.Equal("1/3", title.progress.goldMedalsLabel.text);
		Assert.Equal("2/3", title.progress.bronzeMedalsLabel.text);
		Assert.Equal("12", title.progress.comboMaxLabel.text);
		Renderer[] fills = title.progress.comboFillRenderers;
		Assert.Equal(new[] { false, false, true, false, false }, System.Array.ConvertAll(fills, r => r.enabled));
		Assert.Same(title.progress.hardComboFillTexture, fills[2].material.mainTexture);
		Assert.True(title.progress.hardComboAddonObject.activeSelf);
	}

	[Fact]
	public void FriendsListTheLocalPlayerFirstAndCanBeSelectedAndRemoved()
	{
		// Players[1] is renamed Al, and the rows are the local player first, then the friends in
		// friendIds order, so Al is row 1 and ann row 2.
		GameServer.Players[1].name = "Al";
		Save.friendIds.AddRange(new[] { "bo", "ann" });
		OpenProfile(title.friends.button);
		GUIElementList list = title.friends.friendList;
		Assert.Equal(title.backButton.gameObject, UICamera.selectedObject);
		Assert.True(title.friends.friendListTransition.IsShowing);
		Assert.Equal(3, list.ElementCount);
		Assert.True(list.GetElementAt<GUIElement_HubFriendsPlayer>(0).IsLocalPlayer);

		GUIElement_HubFriendsPlayer al = list.GetElementAt<GUIElement_HubFriendsPlayer>(1);
		GUIElement_HubFriendsPlayer ann = list.GetElementAt<GUIElement_HubFriendsPlayer>(2);
		Assert.Equal("Al", al.Player.name);
		Assert.Same(al.transform, list.transform.GetChild(1));
		Click(al.selectToggleButton);
		Click(ann.selectToggleButton);
		// Selection is exclusive: selecting ann clears Al, only the selected row shows its remove
		// button, and the local player's row cannot be selected.
		Assert.False(al.IsSelected || al.selectToggleButton.IsSelected);
		Assert.True(ann.removeButton.gameObject.activeSelf && ann.selectToggleButton.IsSelected);
		Click(list.GetElementAt<GUIElement_HubFriendsPlayer>(0).selectToggleButton);
		Assert.False(list.GetElementAt<GUIElement_HubFriendsPlayer>(0).IsSelected);

		Click(ann.removeButton);
		Assert.Equal(2, list.ElementCount);
		// Removing ann drops her from the list, from the saved friendIds and from the manager's
		// friend players.
		Assert.Equal(new List<string> { "bo" }, Save.friendIds);
		Assert.DoesNotContain(OnlineManager.Instance.FriendPlayers, p => p.id == "ann");
	}

	[Fact]
	public void FriendsShowLoadingNoFriendsAndTheLoginOrLookupError()
	{
		Open();
		Click(title.profileButton);
		// The click is sent without the frame step that Click adds, so the loading panel can be
		// seen before the next frame shows the empty list.
		UICamera.Notify(title.friends.button.gameObject, "OnClick", null);
		Assert.True(title.friends.loadingFriendsTransition.IsShowing);
		Engine.Step(Frame);
		Assert.True(title.friends.noFriendsTransition.IsShowing);
		Back();

		GameServer.Offline = true;
		Click(title.friends.button);
		Assert.True(title.friends.loadFriendsErrorTransition.IsShowing);
		Assert.Equal("Friends could not be loaded: No connection to the server", title.friends.loadFriendsErrorReasonLabel.text);
	}

	[Fact]
	public void BeforeLoginFriendsShowTheLoginErrorAndTheLoginLooksThemUp()
	{
		GameServer.Offline = true;
		Save.friendIds.Add("ann");
		OpenProfile(title.friends.button);
		Assert.False(OnlineManager.Instance.IsLoggedIn);
		Assert.True(title.friends.loadFriendsErrorTransition.IsShowing);

		GameServer.Offline = false;
		// Once the server is reachable, ten seconds let the login succeed and ann's lookup fill
		// the list in place of the error.
		Engine.Run(10.0f, Frame);
		Assert.Equal(OnlineClient.Result.None, OnlineManager.Instance.LastLoginError);
		Assert.True(title.friends.friendListTransition.IsShowing);
		Assert.Equal("Ann", title.friends.friendList.GetElementAt<GUIElement_HubFriendsPlayer>(1).Player.name);
	}

	[Fact]
	public void PhotosGoToThePhotosScreen()
	{
		OpenProfile(title.photosButton);
		Assert.IsType<GUIScreen_HubPhotos>(GUIScreenManager.CurrentScreen);
	}

	[Fact]
	public void TheLeaderboardStepsThroughTheMainMissionsBothWaysAndRemembersTheLast()
	{
		Save.scores["harbour"] = new List<int> { 800, 4000 };
		OpenProfile(title.leaderboard.button);
		Assert.Equal("icon_harbour", title.leaderboard.missionIconSprite.spriteName);
		Assert.Equal("1.  4000", title.leaderboard.leaderboardRef.GetInstance<GUILeaderboard>().entriesLabel.text);

		// From harbour, left wraps round to canyon, and two rights then reach forest, so the
		// missions form a ring.
		Click(title.leaderboard.leftButton);
		Assert.Equal("MISSION_CANYON", title.leaderboard.missionNameLabel.text);
		Click(title.leaderboard.rightButton);
		Click(title.leaderboard.rightButton);
		Assert.Equal("icon_forest", title.leaderboard.missionIconSprite.spriteName);

		UICamera.currentScheme = UICamera.ControlScheme.Controller;
		UICamera.selectedObject = null;
		UICamera.selectedObject = title.leaderboard.missionButton.gameObject;
		Assert.True(title.leaderboard.leftButton.IsFocused && title.leaderboard.rightButton.IsFocused);
		// With the second argument true the key press leaves the mission unchanged, and with false
		// it moves on from forest to canyon.
		Input.SetKey(KeyCode.RightArrow, true);
		UICamera.Notify(UICamera.selectedObject, "OnKey", KeyCode.RightArrow);
		Assert.Equal("icon_forest", title.leaderboard.missionIconSprite.spriteName);
		Input.SetKey(KeyCode.RightArrow, false);
		UICamera.Notify(UICamera.selectedObject, "OnKey", KeyCode.RightArrow);
		Assert.Equal("icon_canyon", title.leaderboard.missionIconSprite.spriteName);

		Back();
		// Reopening the leaderboard keeps the last mission shown, canyon.
		Click(title.leaderboard.button);
		Assert.Equal("icon_canyon", title.leaderboard.missionIconSprite.spriteName);
	}

	[Fact]
	public void ChallengesListOpenOnesWithSkipButtonsTheNextMedalAndStarredItems()
	{
		Save.scores["harbour"] = new List<int> { 1200 };
		OpenProfile(title.challenges.button);
		GUIElementList list = title.challenges.challengeList;
		// At 1200 points three harbour challenges are open, and the third row states the next
		// medal at 2500 and has no skip button.
		Assert.Equal(3, list.ElementCount);
		GUIElement_HubChallenge first = list.GetElementAt<GUIElement_HubChallenge>(0);
		Assert.Equal("harbour_1", ((Challenge)first.Objective).id);
		Assert.Equal(list.GetElementAt<GUIElement_HubChallenge>(1).skipButton.gameObject, first.skipButton.navigation.down);
		Assert.Equal("Score 2500 for the next medal", list.GetElementAt<GUIElement_HubChallenge>(2).label.text);
		Assert.False(list.GetElementAt<GUIElement_HubChallenge>(2).skipButton.gameObject.activeSelf);
		Assert.Equal(5, title.challenges.itemList.ElementCount);
		Assert.Equal("0/10", title.challenges.itemListStarRef.GetInstance<GUIElement_CommonStar>().label.text);

		// Skipping opens the shop with the first star pack selected, and an item row's button
		// opens the missions screen on that row's mission.
		Click(first.skipButton);
		Assert.Same(scene.items["star_pack_1"], GUIScreen.Get<GUIScreen_HubShop>().SelectedItem);
		Assert.IsType<GUIScreen_HubShop>(GUIScreenManager.CurrentScreen);
		Back();
		Click(title.challenges.button);
		Click(title.challenges.itemList.GetElementAt<GUIElement_HubItemProgress>(1).button);
		Assert.Same(scene.missions[1], GUIScreen.Get<GUIScreen_HubMainMissions>().SelectedMission);
	}

	[Fact]
	public void WithNoOpenChallengesTheMirrorModeHintOrAllCompleteShows()
	{
		// With both harbour challenges complete and 6000 points, no challenge is open, so the
		// mirror mode hint with its horizontally flipped sprite shows instead of the no-challenges
		// object.
		Save.completedChallenges.AddRange(new[] { "harbour_1", "harbour_2" });
		Save.scores["harbour"] = new List<int> { 6000 };
		OpenProfile(title.challenges.button);
		Assert.Equal(0, title.challenges.challengeList.ElementCount);
		Assert.True(title.challenges.toggleMirrorModeObject.activeSelf);
		Assert.False(title.challenges.noChallengesObject.activeSelf);
		Assert.Equal(UIBasicSprite.Flip.Horizontally, title.challenges.mirrorModeSprite.flip);
		Back();

		// Once every mission challenge, plus gloves_1 and bike_1, is complete, the all-complete
		// object replaces the mirror mode hint.
		foreach (Mission mission in scene.missions) mission.challenges.ForEach(c => Save.completedChallenges.Add(c.id));
		Save.completedChallenges.AddRange(new[] { "gloves_1", "bike_1" });
		Click(title.challenges.button);
		Assert.True(title.challenges.allChallengesCompleteObject.activeSelf);
		Assert.False(title.challenges.toggleMirrorModeObject.activeSelf);
	}
}
