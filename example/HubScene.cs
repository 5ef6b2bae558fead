/*
 * Builds a console version of the hub scene. Load clears the engine and the static hooks, fills
 * the host fakes (server players and news, Facebook profile and friends, ad fill) and loads the
 * save game. It then creates the managers, the screens and the online accounts, in that order,
 * between Scene.BeginLoad and Scene.EndLoad. Missions and items are kept by list and by name, so
 * later setup can look them up. The title screen's lists, toggles and child objects are built by
 * path-like names, and LayOutTitle then moves those children under their transitions by matching
 * name prefixes.
 */
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

/// <summary>
/// The hub's scene, as Unity would load it: the title screen with every reference it holds, the
/// other hub screens, the pieces, the managers, the missions and items, the online accounts and a
/// speech bag; and the hosts' data: the server's players and news, the Facebook user, the ad fill.
/// </summary>
public class HubScene
{
	/// <summary>
	/// The title screen made in CreateScreens; CreateScreens, LayOutTitle and Nest all work on its
	/// transform's children.
	/// </summary>
	public GUIScreen_Title title;
	public OnlineAccount_Facebook facebook;
	public OnlineAccount_GameCenter gameCenter;
	public SpeechBag speechBag;
	/// <summary>
	/// The main missions in creation order: harbour, forest, canyon. The credits mission is not in
	/// this list; it is set only as missionManager.creditsMission.
	/// </summary>
	public List<Mission> missions = new List<Mission>();
	/// <summary>
	/// Keyed by item name with the trailing * and + marks trimmed, so the key is "gloves", not
	/// "gloves*". A later item with the same trimmed name replaces the earlier entry.
	/// </summary>
	public Dictionary<string, Item> items = new Dictionary<string, Item>();

	/// <summary>Loads the scene into a clean engine, with the persistent data in dataPath.</summary>
	public static HubScene Load(string dataPath)
	{
		// The engine reset comes first so that objects from an earlier load in the same process
		// are not left in the new scene.
		Engine.Reset();
		// Set before SaveGameManager.Load so that the save game is read from dataPath.
		Application.persistentDataPath = dataPath;
		ResetHosts();
		SaveGameManager.Load();
		// These hooks are static. Without clearing them, handlers and instances from an earlier
		// load would stay attached.
		Mission.Instance = null;
		Mission.Finished = null;
		Mission.MusicTrackLoaded = null;
		OnlineAccount.Linked = null;
		OnlineAccount.Unlinked = null;
		OnlineAccount.Instances.Clear();
		AdManager.AdLoaded = null;

		HubScene scene = new HubScene();
		// Every scene object below is created between BeginLoad and EndLoad.
		Scene.BeginLoad();
		scene.CreateManagers();
		scene.CreateScreens();
		scene.CreateAccounts();
		scene.speechBag = Scene.Create<SpeechBag>("speechBag");
		scene.speechBag.speechLines = new string[] { "Nice one!", "Watch this!", "Catch me if you can" };
		Scene.EndLoad();
		return scene;
	}

	/// <summary>The hosts' side: the game's server, Facebook, the ad network and the OS.</summary>
	static void ResetHosts()
	{
		GameServer.Reset();
		// Best scores are keyed by mission id: Ann has 3100 on harbour and 900 on forest, and Bo
		// has 5200 on harbour only.
		GameServer.Players.Add(new GameServer.Player { id = "ann", name = "Ann", bestScores = { { "harbour", 3100 }, { "forest", 900 } } });
		GameServer.Players.Add(new GameServer.Player { id = "bo", name = "Bo", bestScores = { { "harbour", 5200 } } });
		// Link keys take the form accountType + ":" + the account's user id, and each maps to a
		// server player id.
		GameServer.Links["facebook:fb-ann"] = "ann";
		GameServer.Links["facebook:fb-bo"] = "bo";
		GameServer.News.Add(new GameServer.Item { id = "news-1", text = "New canyon mission" });
		GameServer.News.Add(new GameServer.Item { id = "news-2", text = "Double coins weekend" });
		GameServer.Events.Add(new GameServer.Item { id = "event-1", text = "Weekend race" });

		FacebookSignIn.Reset();
		FacebookSignIn.Profile = new FacebookMeResult { id = "fb-sam", name = "Sam", gender = "female", timezone = 1, locale = "en_GB", verified = true, location = new FacebookPlace { name = "Bristol" } };
		// "fb-nobody" has no entry in Links, so one of the three friends maps to no server player.
		FacebookSignIn.FriendIds = new List<string> { "fb-ann", "fb-bo", "fb-nobody" };

		AdNetwork.Fill.Clear();
		// Only the "cabin" zone, which is the zone AdManager loads by default, gets an entry.
		AdNetwork.Fill["cabin"] = 50;
		UnityEngine.iOS.NotificationServices.ClearLocalNotifications();
		// UI input state is static, so selection and control scheme go back to no selection and
		// mouse.
		UICamera.selectedObject = null;
		UICamera.currentScheme = UICamera.ControlScheme.Mouse;
	}

	void CreateManagers()
	{
		// The online manager updates first, so that the login is done when the title opens.
		Scene.Create<OnlineManager>("OnlineManager");
		Scene.Create<GUIScreenManager>("GUIScreenManager");
		Scene.Create<MainCamera>("MainCamera");
		Scene.Create<ChallengeManager>("ChallengeManager");
		Scene.Create<StuntManager>("StuntManager");
		Scene.Create<TrickShotManager>("TrickShotManager");
		Scene.Create<ScreenshotManager>("ScreenshotManager");
		Scene.Create<SoundManager>("SoundManager");
		Scene.Create<LocManager>("LocManager");
		// The comment label starts hidden.
		Scene.Create<CommentManager>("CommentManager").label.gameObject.SetActive(false);
		Scene.Create<GiftManager>("GiftManager");
		Scene.Create<AdManager>("AdManager");
		Scene.Create<LeaderboardManager>("LeaderboardManager");
		Scene.Create<NetServer>("NetServer");
		Scene.Create<NetClient>("NetClient");

		RankManager rankManager = Scene.Create<RankManager>("RankManager");
		// Ranks are listed in rising order of stars needed: 0, 3, then 8.
		rankManager.ranks = new RankManager.RankDescriptor[]
		{
			new RankManager.RankDescriptor { name = "RANK_ROOKIE", stars = 0 },
			new RankManager.RankDescriptor { name = "RANK_RIDER", stars = 3 },
			new RankManager.RankDescriptor { name = "RANK_LEGEND", stars = 8 },
		};

		MissionManager missionManager = Scene.Create<MissionManager>("MissionManager");
		missions.Add(CreateMission("harbour", false, false, new Vector3(0, 0, 0), 3));
		missions.Add(CreateMission("forest", true, false, new Vector3(40, 2, 10), 2));
		missions.Add(CreateMission("canyon", false, true, new Vector3(-30, 5, 60), 2));
		missionManager.mainMissions = missions;
		// The credits mission is made through the same helper with no challenges. It is kept out
		// of the missions list, so it is not counted as a main mission.
		missionManager.creditsMission = CreateMission("credits", false, false, new Vector3(0, 50, 0), 0);

		ItemManager itemManager = Scene.Create<ItemManager>("ItemManager");
		itemManager.itemSets = new ItemSet[]
		{
			CreateItemSet("costume", "costume_red", "costume_blue*", "costume_gold+"),
			CreateItemSet("collection", "shell", "fossil+"),
			CreateItemSet("equipment", "helmet", "gloves*"),
			CreateItemSet("vehicle", "bike", "kart+"),
			CreateItemSet("booster", "boost_speed", "boost_jump"),
			CreateItemSet("challenge_star", "star_pack_1", "star_pack_2"),
		};
		// The lookup depends on CreateItemSet storing the trimmed name "gloves". If the set or
		// name changes, the indexer throws KeyNotFoundException.
		items["gloves"].challenges.Add(new Challenge { id = "gloves_1", description = "CHALLENGE_GLOVES" });
		// This challenge is worth 2 stars; the gloves challenge keeps the default of 1.
		items["bike"].challenges.Add(new Challenge { id = "bike_1", description = "CHALLENGE_BIKE", stars = 2 });
	}

	/// <summary>
	/// Names are derived from the id: "forest" gives iconName "icon_forest" and displayName
	/// "MISSION_FOREST".
	/// </summary>
	Mission CreateMission(string id, bool isNew, bool discounted, Vector3 startPos, int challengeCount)
	{
		Mission mission = Scene.Create<Mission>(id);
		mission.missionId = id;
		mission.iconName = "icon_" + id;
		mission.displayName = "MISSION_" + id.ToUpperInvariant();
		mission.isNew = isNew;
		mission.discounted = discounted;
		mission.startPos = startPos;
		// Every mission gets the same three medal thresholds: 1000, 2500 and 5000.
		mission.medals = new MissionMedal[]
		{
			new MissionMedal { name = "Medal_Bronze", score = 1000, description = "MEDAL_TARGET" },
			new MissionMedal { name = "Medal_Silver", score = 2500, description = "MEDAL_TARGET" },
			new MissionMedal { name = "Medal_Gold", score = 5000, description = "MEDAL_TARGET" },
		};
		// Ids run from 1. With challengeCount 3, harbour gets harbour_1 to harbour_3 and only
		// harbour_3 is mirror mode. With 2, forest_2 is mirror mode. With 1 there is no mirror
		// challenge, because the i > 0 check excludes it. With 0, as for credits, there are no
		// challenges.
		for (int i = 0; i < challengeCount; i++)
		{
			// The last challenge of a mission is for mirror mode.
			mission.challenges.Add(new Challenge { id = id + "_" + (i + 1), description = "CHALLENGE_" + id.ToUpperInvariant() + "_" + (i + 1), mirrorMode = i > 0 && i == challengeCount - 1 });
		}
		return mission;
	}

	// A trailing * marks a discounted item, + a new one.
	ItemSet CreateItemSet(string setName, params string[] itemNames)
	{
		// The array has one slot per name, filled in the same order as the names.
		ItemSet itemSet = new ItemSet { name = setName, items = new Item[itemNames.Length] };
		for (int i = 0; i < itemNames.Length; i++)
		{
			// TrimEnd strips any trailing run of * and + characters, so "costume_gold+" becomes
			// "costume_gold". The flags below are read from the untrimmed string.
			string itemName = itemNames[i].TrimEnd('*', '+');
			// Only the "challenge_star" set creates Item_ChallengeStar objects; every other set
			// creates plain Items.
			Item item = setName == "challenge_star" ? Scene.Create<Item_ChallengeStar>(itemName) : Scene.Create<Item>(itemName);
			item.iconName = "icon_" + itemName;
			item.discounted = itemNames[i].EndsWith("*");
			item.isNew = itemNames[i].EndsWith("+");
			itemSet.items[i] = item;
			items[itemName] = item;
		}
		return itemSet;
	}

	void CreateScreens()
	{
		Scene.Create<GUIPiece_GameNetChallenge>("GUIPiece_GameNetChallenge");
		Scene.Create<GUIPiece_GameNetPoints>("GUIPiece_GameNetPoints");
		Scene.Create<GUIPiece_GamePowerup>("GUIPiece_GamePowerup");
		// These two pieces start hidden; the three above are left as created.
		Scene.Create<GUIPiece_HubChooseDifficulty>("GUIPiece_HubChooseDifficulty").Hide();
		Scene.Create<GUIPiece_CommonGoButton>("GUIPiece_CommonGoButton").Hide();

		Scene.Create<GUIScreen_HubScreenTransition>("GUIScreen_HubScreenTransition");
		Scene.Create<GUIScreen_HubNews>("GUIScreen_HubNews");
		Scene.Create<GUIScreen_Tutorials>("GUIScreen_Tutorials");
		Scene.Create<GUIScreen_HubSupport>("GUIScreen_HubSupport");
		Scene.Create<GUIScreen_HubPhotos>("GUIScreen_HubPhotos");
		Scene.Create<GUIScreen_HubMainMissions>("GUIScreen_HubMainMissions");
		Scene.Create<GUIScreen_HubGift>("GUIScreen_HubGift");
		Scene.Create<GUIScreen_Promo>("GUIScreen_Promo");
		Scene.Create<GUIScreen_AccountLinkConflict>("GUIScreen_AccountLinkConflict");
		Scene.Create<GUIScreen_SaveGameConflict>("GUIScreen_SaveGameConflict");
		Scene.Create<GUIScreen_HubVersus>("GUIScreen_HubVersus");
		// Tab set names must match the ItemSet names given in CreateManagers. The six sets are
		// split two per tab.
		Scene.Create<GUIScreen_HubShop>("GUIScreen_HubShop").tabs = new GUIScreen_HubShop.Tab[]
		{
			new GUIScreen_HubShop.Tab { itemSetNames = new string[] { "costume", "equipment" } },
			new GUIScreen_HubShop.Tab { itemSetNames = new string[] { "vehicle", "collection" } },
			new GUIScreen_HubShop.Tab { itemSetNames = new string[] { "booster", "challenge_star" } },
		};

		title = Scene.Create<GUIScreen_Title>("GUIScreen_Title");
		title.music = new AudioClip { name = "title_theme" };
		title.commentMessageBag.comments = new string[] { "COMMENT_IDLE_1", "COMMENT_IDLE_2" };
		title.quitConfirmComments.comments = new string[] { "COMMENT_QUIT" };
		title.cameraTargetSettings = new CameraTargetSettings { offset = new Vector3(0, 3, -12), rotation = new Vector3(12, 0, 0) };

		// Each of these buttons becomes an on/off toggle rather than a push button.
		foreach (GUIButton button in new GUIButton[] { title.settingsButton, title.profileButton, title.generalSettings.showChallengesButton, title.generalSettings.automaticPhotosButton,
			title.generalSettings.highQualityPhotosButton, title.generalSettings.musicButton, title.generalSettings.sfxButton })
		{
			button.isToggle = true;
		}

		string[] languageNames = { "English", "French", "German" };
		// The first button the scene already made is kept. Buttons 1 and 2 are new children named
		// by path, e.g. "languages.languageButtons[1].languageButton". The "languages." prefix
		// lets LayOutTitle move them under languages.transition.
		GUIButton firstButton = title.languages.languageButtons[0].languageButton;
		title.languages.languageButtons = new GUIScreen_Title.LanguageButtonData[languageNames.Length];
		for (int i = 0; i < languageNames.Length; i++)
		{
			GUIButton button = i == 0 ? firstButton : Child<GUIButton>(title.transform, "languages.languageButtons[" + i + "].languageButton");
			title.languages.languageButtons[i] = new GUIScreen_Title.LanguageButtonData { languageName = languageNames[i], languageButton = button };
		}

		// The same pattern as the language buttons: the first renderer is reused and four more are
		// created, giving five combo fill slots.
		Renderer firstRenderer = title.progress.comboFillRenderers[0];
		title.progress.comboFillRenderers = new Renderer[5];
		for (int i = 0; i < title.progress.comboFillRenderers.Length; i++)
		{
			title.progress.comboFillRenderers[i] = i == 0 ? firstRenderer : Child<Renderer>(title.transform, "progress.comboFillRenderers[" + i + "]");
		}
		title.progress.easyComboFillTexture = new Texture { name = "combo_fill_easy" };
		title.progress.hardComboFillTexture = new Texture { name = "combo_fill_hard" };
		// The name starts with "progress.", so LayOutTitle later moves this object under
		// progress.transition.
		title.progress.hardComboAddonObject = new GameObject("progress.hardComboAddonObject");
		title.progress.hardComboAddonObject.transform.parent = title.transform;
		foreach (string objectName in new string[] { "noChallengesObject", "toggleMirrorModeObject", "allChallengesCompleteObject" })
		{
			GameObject go = new GameObject("challenges." + objectName);
			go.transform.parent = title.transform;
			// Each object is stored in the Challenges field with the same name, found by
			// reflection. If a field is renamed, GetField returns null and SetValue throws.
			typeof(GUIScreen_Title.Challenges).GetField(objectName).SetValue(title.challenges, go);
		}

		// Each list gets its own prefab to copy elements from. The account element's toggle button
		// is made a toggle on the prefab, so copies of it share that setting.
		title.accountList.elementPrefab = Scene.CreatePrefab<GUIElement_HubSettingsAccount>("account").gameObject;
		title.accountList.elementPrefab.GetComponent<GUIElement_HubSettingsAccount>().toggleButton.isToggle = true;
		title.challenges.challengeList.elementPrefab = Scene.CreatePrefab<GUIElement_HubChallenge>("challenge").gameObject;
		title.challenges.itemList.elementPrefab = Scene.CreatePrefab<GUIElement_HubItemProgress>("item").gameObject;
		title.friends.friendList.elementPrefab = Scene.CreatePrefab<GUIElement_HubFriendsPlayer>("friend").gameObject;
		title.leaderboard.leaderboardRef.prefab = Scene.CreatePrefab<GUILeaderboard>("leaderboard").gameObject;
		title.challenges.itemListStarRef.prefab = Scene.CreatePrefab<GUIElement_CommonStar>("stars").gameObject;

		// This must run after every title child exists, because Nest only moves objects that are
		// direct children of the title at the time it is called.
		LayOutTitle();
		// Presses, drags and scrolls that hit nothing else go to the title's touch object.
		// Program's press, release, drag and zoom commands send there directly.
		UICamera.fallThrough = title.touchInteraction.gameObject;
	}

	/// <summary>
	/// Creates a child object named by its path under parent, adds the component and passes it to
	/// Scene.Fill. The path name is what Nest and Program.DisplayName match against.
	/// </summary>
	static T Child<T>(Transform parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		T component = go.AddComponent<T>();
		Scene.Fill(component);
		return component;
	}

	/// <summary>
	/// Puts each part of the title screen under the transition that shows it; the panels start
	/// hidden and the hub shows.
	/// </summary>
	void LayOutTitle()
	{
		// Moves the hub's buttons, indicators and cyclers under the first main transition, so they
		// show and hide with it.
		Nest("mainTransitions[0]", "settingsButton", "accountsButton", "profileButton", "versus.button", "locationButton", "shopButton", "settingsNotificationIndicator",
			"accountsNotificationIndicator", "accountsIconSprite", "profileSprite", "locationItemCycler", "shopItemCycler", "adGiftBottomNode", "adGiftRightNode");
		Nest("settingsExpandedTransitions[0]", "info.button", "news", "languages.button", "generalSettings.button");
		Nest("profileExpandedTransitions[0]", "progress.button", "friends.button", "photosButton", "leaderboard.button", "challenges.button");
		Nest("backButtonTransition", "backButton");
		Nest("quitConfirmTransition", "quitConfirmOkayButton", "quitConfirmCancelButton");
		Nest("accountsTransition", "playerNameContainer", "playerName", "accountListContainer", "accountListBackground", "accountList");
		Nest("accountsIntroTransition", "accountsIntroOkayButton");
		Nest("accountErrorTransition", "accountErrorIconSprite", "accountErrorLabel");
		Nest("adGiftTransition", "adGiftButton");
		Nest("friends.friendListTransition", "friends.friendList", "friends.friendListScrollView", "friends.friendListHeader", "friends.friendListBackground");
		Nest("friends.loadFriendsErrorTransition", "friends.loadFriendsErrorReasonLabel");
		// Runs after the nests above. Objects such as "info.button" have already left the title,
		// so each section transition takes only the section object and whatever of its children
		// are still left under the title.
		foreach (string section in new string[] { "info", "languages", "generalSettings", "leaderboard", "challenges", "friends", "progress", "versus" })
		{
			Nest(section + ".transition", section);
		}

		// The true argument includes inactive objects. Every transition under the title is turned
		// off except mainTransitions[0], so all panels start hidden.
		foreach (GUITransition transition in title.GetComponentsInChildren<GUITransition>(true))
		{
			transition.gameObject.SetActive(transition == title.mainTransitions[0]);
		}
		// The ad gift transition is moved under the main transition last; the loop above has
		// already turned it off.
		Nest("mainTransitions[0]", "adGiftTransition");
	}

	/// <summary>
	/// A child matches a prefix when its name equals the prefix or continues with "." or "[". For
	/// example, "versus" matches "versus", "versus.button" and "versus[0]", but not "versusMode".
	/// </summary>
	void Nest(string parentName, params string[] prefixes)
	{
		Transform parent = Scene.Find(parentName).transform;
		// Only direct children of the title are checked, so an object moved by an earlier Nest
		// call is not moved again.
		foreach (Transform child in title.transform)
		{
			foreach (string prefix in prefixes)
			{
				string childName = child.gameObject.name;
				// The parent is skipped, so a transition whose name starts with the prefix, such
				// as "info.transition", is not parented to itself.
				if (child != parent && (childName == prefix || childName.StartsWith(prefix + ".") || childName.StartsWith(prefix + "[")))
				{
					child.parent = parent;
				}
			}
		}
	}

	void CreateAccounts()
	{
		facebook = Scene.Create<OnlineAccount_Facebook>("facebook");
		facebook.accountType = "facebook";
		facebook.iconName = "icon_facebook";
		facebook.displayName = "ACCOUNT_FACEBOOK";
		List<OnlineAccount> accounts = new List<OnlineAccount> { facebook };
		// Game Center is held by an iOS build, and by an Android TV build, where Facebook leaves itself out.
		if (Application.platform == RuntimePlatform.IPhonePlayer || PlatformUtils.IsAndroidTV())
		{
			gameCenter = Scene.Create<OnlineAccount_GameCenter>("gamecenter");
			gameCenter.accountType = "gamecenter";
			gameCenter.iconName = "icon_gamecenter";
			gameCenter.displayName = "ACCOUNT_GAMECENTER";
			accounts.Add(gameCenter);
		}

		// Each account gets one combo achievement with a total of 10, whose id is the account type
		// plus ".combo" (e.g. "facebook.combo"), one stunts statistic and no leaderboards.
		foreach (OnlineAccount account in accounts)
		{
			OnlineAchievement achievement = Scene.CreatePrefab<OnlineAchievement>("achievement_combo");
			achievement.total = 10;
			account.achievements = new OnlineAchievementWithId[] { new OnlineAchievementWithId { id = account.accountType + ".combo", achievement = achievement } };
			account.statistics = new OnlineStatisticWithId[] { new OnlineStatisticWithId { id = account.accountType + ".stunts", statistic = Scene.CreatePrefab<OnlineStatistic>("statistic_stunts") } };
			account.leaderboards = new OnlineAccountLeaderboard[0];
		}
		// This must follow the loop, which sets every account's leaderboards to empty. Facebook
		// alone then gets the harbour leaderboard.
		facebook.leaderboards = new OnlineAccountLeaderboard[] { new OnlineAccountLeaderboard { id = "fb.harbour", missionId = "harbour" } };
	}
}
