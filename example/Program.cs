/*
 * Runs the hub as a console program. Options set up the fake platform and the data folder. Then
 * the scene is loaded, the title screen pushed and half a second of frames run before the first
 * print. Each input line is run through Execute, which feeds input or host answers to the game and
 * then steps one frame; "wait" runs more frames instead. Print writes the current screen, the
 * objects shown, the accounts and any log messages collected since the last print. A quit from the
 * application ends the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Prime31;
using UnityEngine;

/// <summary>
/// The start: does Unity's part. It loads the hub's scene, opens the title screen and runs the
/// frames; then it reads one command a line and hands the player's input (and the hosts' answers)
/// to the game, and after each prints what the screen shows. See README.md for the commands.
/// </summary>
public static class Program
{
	/// <summary>
	/// One frame is 1/30 s, about 0.0333 s.
	/// </summary>
	const float FrameTime = 1.0f / 30.0f;

	static HubScene s_scene;
	/// <summary>
	/// Filled by the logMessageReceived handler and emptied at the end of each Print.
	/// </summary>
	static List<string> s_log = new List<string>();
	static bool s_quit;

	public static int Main(string[] args)
	{
		string dataPath = null;
		string saveFile = null;
		bool offline = false;
		// Options are read as option/value pairs. --offline takes no value, so its i-- makes the
		// step one. For example, with "--offline --data d", i goes from 0 to 1, and --data reads
		// "d".
		for (int i = 0; i < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--offline": offline = true; i--; break;
				case "--data": dataPath = args[i + 1]; break;
				case "--save": saveFile = args[i + 1]; break;
				case "--os": SystemInfo.operatingSystem = args[i + 1]; break;
				case "--platform":
					// Any value other than "ios" gives Android. "androidtv" also marks the device
					// as a console; anything else is handheld.
					Application.platform = args[i + 1] == "ios" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
					SystemInfo.deviceType = args[i + 1] == "androidtv" ? DeviceType.Console : DeviceType.Handheld;
					break;
				case "--screen":
					// The size is given as WIDTHxHEIGHT, e.g. "1280x720" gives a width of 1280 and
					// a height of 720.
					string[] size = args[i + 1].Split('x');
					Screen.width = int.Parse(size[0]);
					Screen.height = int.Parse(size[1]);
					break;
				// Exit code 2 is used for an unknown option, before anything is loaded.
				default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		// Without --data, the run keeps its data in a new folder that goes when it ends.
		bool isTemporary = dataPath == null;
		// The "N" format writes the Guid as 32 hex digits with no hyphens.
		dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "hub-example-" + Guid.NewGuid().ToString("N"));
		if (saveFile != null)
		{
			// The temporary folder does not exist yet, so it is created before the copy. The copy
			// overwrites any savegame.json already in dataPath.
			Directory.CreateDirectory(dataPath);
			File.Copy(saveFile, Path.Combine(dataPath, "savegame.json"), true);
		}

		// These handlers are attached before Load, so messages logged while loading appear in the
		// first print.
		Application.logMessageReceived += (message, stackTrace, type) => s_log.Add(message);
		Application.quitting += () => s_quit = true;

		s_scene = HubScene.Load(dataPath);
		// Set after Load, because Load resets the server in ResetHosts.
		GameServer.Offline = offline;
		GUIScreenManager.PushScreen(s_scene.title);
		Engine.Run(0.5f, FrameTime);
		Print();

		string line;
		while (!s_quit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped with no echo and no frame.
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line);
			try
			{
				Execute(line);
			}
			catch (Exception e)
			{
				// An inner exception's message is printed when there is one, so the error shown is
				// the underlying cause.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
			// A quit skips the final print and leaves the loop.
			if (s_quit)
			{
				Console.WriteLine("application quit");
				break;
			}
			Print();
		}
		// Only a folder this run created is deleted; a folder given with --data is kept.
		if (isTemporary)
		{
			Directory.Delete(dataPath, true);
		}
		return 0;
	}

	static void Execute(string line)
	{
		// Words are split on single spaces. rest is everything after the first word and one space,
		// e.g. "click accountList[0]" gives "accountList[0]".
		string[] words = line.Split(' ');
		string rest = line.Length > words[0].Length ? line.Substring(words[0].Length + 1) : string.Empty;
		// Taken before the command runs, so press, release, drag and zoom reach the object that
		// was the fallthrough target when the line was read.
		GameObject fallThrough = UICamera.fallThrough;
		switch (words[0])
		{
			case "click":
				// Only objects that are currently shown can be clicked, and they are matched by
				// their display name.
				GameObject target = FindShown(rest);
				if (!target)
				{
					Console.WriteLine("nothing shown is called " + rest);
					return;
				}
				UICamera.Click(target);
				break;
			case "select": UICamera.selectedObject = FindShown(rest); break;
			case "nav":
				// The direction gets "Arrow" appended and is parsed ignoring case, so "nav left"
				// gives KeyCode.LeftArrow. A third word "repeat" marks the press as a key repeat.
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1] + "Arrow", true);
				Input.SetKey(key, words.Length > 2 && words[2] == "repeat");
				UICamera.Notify(UICamera.selectedObject, "OnKey", key);
				break;
			case "scheme": UICamera.currentScheme = (UICamera.ControlScheme)Enum.Parse(typeof(UICamera.ControlScheme), rest, true); break;
			case "back": Input.SetKey(KeyCode.Escape, false); break;
			case "press": UICamera.Notify(fallThrough, "OnPress", true); break;
			case "release": UICamera.Notify(fallThrough, "OnPress", false); break;
			case "drag": UICamera.Notify(fallThrough, "OnDrag", new Vector2(float.Parse(words[1]), float.Parse(words[2]))); break;
			case "zoom": UICamera.Notify(fallThrough, "OnScroll", float.Parse(words[1])); break;
			case "type": UICamera.Notify(UICamera.selectedObject, "OnInput", rest); break;
			// Runs the given number of seconds of frames and returns without the single extra step
			// the other commands take.
			case "wait": Engine.Run(float.Parse(words[1]), FrameTime); return;
			case "facebook":
				// "facebook accept ID NAME…" first swaps in a new profile; the name may contain
				// spaces.
				if (words[1] == "accept" && words.Length > 3) FacebookSignIn.Profile = new FacebookMeResult { id = words[2], name = string.Join(" ", words.Skip(3)) };
				if (words[1] == "accept") FacebookSignIn.Accept();
				else if (words[1] == "expire") FacebookSignIn.Expire();
				else if (words[1] == "cancel") FacebookSignIn.Cancel();
				else if (words[1] == "fail") FacebookSignIn.Fail(rest.Substring(5));
				else if (words[1] == "graphfail") FacebookSignIn.FailGraphRequest(rest.Substring(10));
				break;
			case "notification":
				UnityEngine.iOS.LocalNotification notification = new UnityEngine.iOS.LocalNotification();
				notification.userInfo["deeplink"] = words[1];
				UnityEngine.iOS.NotificationServices.Open(notification);
				break;
			case "server":
				// "offline" and "online" both set the flag; only "offline" sets it true.
				if (words[1] == "offline" || words[1] == "online") GameServer.Offline = words[1] == "offline";
				else if (words[1] == "promo") GameServer.Promos.Add(new GameServer.Item { id = words[2] });
				else if (words[1] == "news") GameServer.News.Add(new GameServer.Item { id = words[2], text = string.Join(" ", words.Skip(3)) });
				else if (words[1] == "savegame") UploadFromOtherDevice(int.Parse(words[2]));
				break;
			case "mirror": Mission.Instance.MirrorMode = words[1] == "on"; break;
			case "speak": s_scene.speechBag.Speak(words.Length > 1 ? int.Parse(words[1]) : 0); break;
			case "cancelspeak": s_scene.speechBag.CancelSpeak(); break;
			case "speechline": Console.WriteLine("speech line: \"" + s_scene.speechBag.ServerGetSpeechLine() + "\""); break;
			case "speechbag":
				s_scene.speechBag.minDelayTime = float.Parse(words[1]);
				s_scene.speechBag.maxDelayTime = float.Parse(words[2]);
				s_scene.speechBag.chanceToSpeak = float.Parse(words[3]);
				s_scene.speechBag.repeat = words[4] == "repeat";
				break;
			case "achievement":
				// Gameplay sets an achievement's progress on every account.
				foreach (OnlineAchievement achievement in OnlineAccount.Instances.SelectMany(a => a.GetComponentsInChildren<OnlineAchievement>()).Where(a => a.name == words[1]))
				{
					achievement.SetProgress(int.Parse(words[2]));
				}
				break;
			case "webpage":
				// What a screen of the game does to open an account's web page.
				OnlineAccount account = OnlineAccount.Instances.Find(a => a.accountType == words[1]);
				if (account.CanShowWebPage) account.ShowWebPage();
				else Console.WriteLine(account + " cannot show a web page");
				break;
			case "ios": Console.WriteLine("iOSVersion.Get(): " + string.Join(".", iOSVersion.Get())); break;
			// An unknown command returns without stepping a frame.
			default: Console.WriteLine("unknown command " + words[0]); return;
		}
		// Every command that breaks out of the switch ends with exactly one frame.
		Engine.Step(FrameTime);
	}

	// Another device of this player uploads a newer copy of the save game with these coins.
	static void UploadFromOtherDevice(int coins)
	{
		// IncludeFields is needed because System.Text.Json skips public fields unless this option
		// is set.
		JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		GameServer.SaveGame copy = GameServer.GetSaveGame(OnlineManager.Instance.Player.id);
		// With no copy on the server, the upload starts from new, empty save data.
		SaveGameManager.Data data = copy != null ? JsonSerializer.Deserialize<SaveGameManager.Data>(copy.data, options) : new SaveGameManager.Data();
		data.coins = coins;
		// The revision is one past the server's copy, or 1 when there is none.
		GameServer.PutSaveGame(OnlineManager.Instance.Player.id, JsonSerializer.Serialize(data, options), copy != null ? copy.revision + 1 : 1);
	}

	// The display name of a game object: its name, under the name of its parent unless that is a
	// root or a transition; an element of a list is named by its index.
	static string DisplayName(Transform t)
	{
		// For example, "settingsButton" under the transition "mainTransitions[0]" gets the empty
		// transition name and shows as "settingsButton". The first child of the list "accountList"
		// shows as "accountList[0]". The title root itself is empty, and other roots use their own
		// name.
		Transform parent = t.parent;
		if (parent == null)
		{
			return t.gameObject == s_scene.title.gameObject ? string.Empty : t.gameObject.name;
		}
		// Transition names are dropped, so moving an object under a transition does not change the
		// name typed in commands.
		string parentName = parent.GetComponent<GUITransition>() ? string.Empty : DisplayName(parent);
		string name = parent.GetComponent<GUIElementList>() ? "[" + IndexOf(parent, t) + "]" : t.gameObject.name;
		return parentName.Length == 0 ? name : parentName + (name.StartsWith("[") ? name : "/" + name);
	}

	static int IndexOf(Transform parent, Transform child)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			if (parent.GetChild(i) == child) return i;
		}
		// Returns -1 if child is not found under parent.
		return -1;
	}

	static IEnumerable<Transform> ShownObjects()
	{
		foreach (GameObject root in Scene.Roots)
		{
			GUIScreen screen = root.GetComponent<GUIScreen>();
			// Roots that are screens but not open are skipped entirely; roots that are not screens
			// are always searched.
			if (screen && !screen.IsOpen)
			{
				continue;
			}
			// GetComponentsInChildren without true skips inactive objects, so anything under a
			// hidden transition is left out.
			foreach (Transform t in root.transform.GetComponentsInChildren<Transform>())
			{
				yield return t;
			}
		}
	}

	static GameObject FindShown(string name)
	{
		// The first match in root order wins when two objects have the same display name.
		Transform found = ShownObjects().FirstOrDefault(t => DisplayName(t) == name);
		return found ? found.gameObject : null;
	}

	static void Print()
	{
		GUIScreen screen = GUIScreenManager.CurrentScreen;
		Console.WriteLine("screen: " + (screen ? screen.name : "(none)") + "   mission: " + (Mission.Instance ? Mission.Instance.name + (Mission.Instance.IsStopped ? "" : " (running)") : "-"));
		if (screen is GUIScreen_HubMainMissions) Console.WriteLine("  selected mission: " + (((GUIScreen_HubMainMissions)screen).SelectedMission ? ((GUIScreen_HubMainMissions)screen).SelectedMission.name : "-"));
		if (screen is GUIScreen_HubShop) Console.WriteLine("  selected item: " + (((GUIScreen_HubShop)screen).SelectedItem ? ((GUIScreen_HubShop)screen).SelectedItem.name : "-"));
		if (screen is GUIScreen_Promo) Console.WriteLine("  promo: " + ((GUIScreen_Promo)screen).PromoId);
		if (screen is GUIScreen_HubVersus) Console.WriteLine("  mode: " + ((GUIScreen_HubVersus)screen).Mode + ", server " + NetServer.Instance.State + ", client " + (NetClient.Instance.IsConnected ? "connected as " + NetClient.Instance.Uid : "not connected"));

		List<string> panels = new List<string>();
		List<string> shown = new List<string>();
		foreach (Transform t in ShownObjects())
		{
			string name = DisplayName(t);
			// Transitions with a parent are listed as open panels, since only active ones are
			// reached.
			if (t.GetComponent<GUITransition>() && t.parent != null) panels.Add(name);
			UILabel label = t.GetComponent<UILabel>();
			// Line breaks in labels are printed as " | " so that each entry fits on one line.
			if (label && label.text.Length > 0) shown.Add(name + ": \"" + label.text.Replace("\n", " | ") + "\"");
			UISprite sprite = t.GetComponent<UISprite>();
			if (sprite && sprite.spriteName.Length > 0) shown.Add(name + " = " + sprite.spriteName + (sprite.flip != UIBasicSprite.Flip.Nothing ? " (flipped)" : ""));
			GUIButton button = t.GetComponent<GUIButton>();
			// A disabled button is printed as disabled even if it is also selected.
			if (button && (button.IsSelected || button.IsDisabled)) shown.Add(name + (button.IsDisabled ? " [disabled]" : " [on]"));
			if (button && button.IsFocused) shown.Add(name + " [focused]");
			Renderer renderer = t.GetComponent<Renderer>();
			if (renderer && renderer.enabled) shown.Add(name + " = " + (renderer.material.mainTexture ? renderer.material.mainTexture.name : "-"));
		}
		Console.WriteLine("panels: " + string.Join(", ", panels) + "   pieces: " + string.Join(", ", Scene.Roots.Where(go => go.GetComponent<GUIPiece>() && go.activeSelf).Select(go => go.name)));
		foreach (string item in shown) Console.WriteLine("  " + item);
		// These four are looked up by name and listed only while the title is open and the object
		// is active in the hierarchy.
		foreach (GameObject go in new GameObject[] { Scene.Find("challenges.noChallengesObject"), Scene.Find("challenges.toggleMirrorModeObject"), Scene.Find("challenges.allChallengesCompleteObject"), Scene.Find("progress.hardComboAddonObject") })
		{
			if (go && go.activeInHierarchy && s_scene.title.IsOpen) Console.WriteLine("  " + go.name + " shown");
		}

		GameObject selected = UICamera.selectedObject;
		Console.WriteLine("selected: " + (selected ? DisplayName(selected.transform) : "-") + "   coins: " + SaveGameManager.Coins + "   player: " + OnlineManager.Instance.Player
			+ (OnlineManager.Instance.IsLoggedIn ? "" : " (not logged in: " + OnlineManager.Instance.LastLoginError + ")"));
		Console.WriteLine("camera: " + MainCamera.Instance.transform.localPosition + " turned " + MainCamera.Instance.transform.localEulerAngles
			+ "   music: " + (SoundManager.Instance.musicSource.isPlaying ? SoundManager.Instance.musicSource.clip.name : "off"));
		foreach (OnlineAccount account in OnlineAccount.Instances)
		{
			Console.WriteLine("account " + account + ": " + (account.IsLinked ? "linked" : "not linked") + (account.IsAuthenticated ? ", authenticated" : "")
				+ (account.IsProcessing ? ", processing" : "") + (account.HasError ? ", error " + account.LastResult + " " + account.LastAuthFailReason : "") + ", intent " + account.LastUserIntent);
			// Only achievements with an Account set are listed.
			foreach (OnlineAchievement achievement in account.GetComponentsInChildren<OnlineAchievement>().Where(a => a.Account))
			{
				Console.WriteLine("  achievement " + achievement.name + " (" + achievement.Id + "): " + achievement.Progress + "/" + achievement.total + (achievement.IsLoaded ? ", loaded" : ""));
			}
		}
		if (FacebookSignIn.IsDialogOpen) Console.WriteLine("facebook: the login dialog is open (facebook accept | cancel | fail MESSAGE)");
		if (NetClient.Instance.IsConnected) Console.WriteLine("speech received: " + string.Join(" / ", NetClient.Instance.ClientBlackboard.receivedSpeech));
		foreach (string message in s_log) Console.WriteLine("log: " + message);
		s_log.Clear();
	}
}
