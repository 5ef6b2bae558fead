/*
 * Runs the title hub screen: it places the camera, drives the hub menus and cycles the icons shown
 * on two hub buttons. The camera first eases from its initial target to the mission start, then
 * drifts at random while left alone, and applies touch zoom and drag on top. Awake wires every
 * button once; OnOpening subscribes to online, ad and event notifications and starts two
 * icon-cycling coroutines, and OnClosing undoes both. Sub-panels open through HideMainTransitions
 * and close through ShowMainTransitions. m_autoSelectButton records which hub button led away, so
 * CheckAutoSelectButton can re-expand its parent panel and focus it again on return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIScreen_Title : GUIScreen
{
	[HeaderAttribute("Title general")]
	public GUITransition[] mainTransitions = null;
	public GUITransition backButtonTransition = null;
	public GUITransition demoSplashTransition = null;
	public GUITransition demoBlockedTransition = null;
	public GUIButton backButton = null;
	public GUITouchInteraction touchInteraction = null;
	
	[HeaderAttribute("Comments")]
	public float noInteractionCommentDelay = 30.0f;
	
	[HeaderAttribute("Quit confirm")]
	public CommentMessageBag quitConfirmComments = null;
	public GUITransition quitConfirmTransition = null;
	public GUIButton quitConfirmOkayButton = null;
	public GUIButton quitConfirmCancelButton = null;
	
	public CommentMessageBag commentMessageBag;

	[HeaderAttribute("Hub")]
	public GUIButton settingsButton = null;
	public GUIButton accountsButton = null;
	public GUIButton profileButton = null;
	public Versus versus = null;
	public GUIButton locationButton = null;
	public GUIButton shopButton = null;

	[HeaderAttribute("Settings")]
	public GUITransition[] settingsExpandedTransitions = null;
	public GUINotificationIndicator settingsNotificationIndicator = null;
	public Info info = null;
	public News news = null;
	public Languages languages = null;
	public GeneralSettings generalSettings = null;
	
	[HeaderAttribute("Profile")]
	public UISprite profileSprite = null;
	public GUITransition[] profileExpandedTransitions = null;
	public GUIButton photosButton = null;
	public Leaderboard leaderboard = null;
	public Challenges challenges = null;
	public Friends friends = null;
	public Progress progress = null;
	
	[HeaderAttribute("Accounts")]
	public GUINotificationIndicator accountsNotificationIndicator = null;
	public UISprite accountsIconSprite = null;
	public GUITransition accountsTransition = null;
	/// <summary>
	/// SetupAccounts adds the list's absolute accumulated height to this to get the container's
	/// local Y.
	/// </summary>
	public int accountListBasePositionY = 238;
	public Transform playerNameContainer = null;
	public GUIPlayerName playerName = null;
	public Transform accountListContainer = null;
	public UIWidget accountListBackground = null;
	/// <summary>
	/// SetupAccounts adds the list's absolute accumulated height to this to get the background
	/// height.
	/// </summary>
	public int accountListBackgroundBaseHeight = 0;
	public GUIElementList accountList = null;
	public GUITransition accountsIntroTransition = null;
	public GUIButton accountsIntroOkayButton = null;
	public GUITransition accountErrorTransition = null;
	public UISprite accountErrorIconSprite = null;
	public UILabel accountErrorLabel = null;
	/// <summary>
	/// Localisation term filled with the account's last auth-fail reason; used only when that
	/// reason is non-empty.
	/// </summary>
	public string accountErrorAuthFailedString = "ACCOUNT_AUTH_FAILED_REASON";

	[HeaderAttribute("Location")]
	public ItemCycler locationItemCycler = null;

	[HeaderAttribute("Shop")]
	public ItemCycler shopItemCycler = null;
	public float shopItemBoosterChance = 0.1f;
	
	[HeaderAttribute("Ad Gift")]
	public GUITransition adGiftTransition = null;
	public GUIButton adGiftButton = null;
	public Transform adGiftBottomNode = null;
	public Transform adGiftRightNode = null;
	/// <summary>
	/// Screen width over height at or above this puts the ad gift under adGiftBottomNode, below it
	/// under adGiftRightNode. For example, 1920x1080 gives 1.78, so it goes to the bottom; 768x1024
	/// gives 0.75, so it goes to the right.
	/// </summary>
	public float adGiftButtomAspectThreshold = 4.0f / 3.0f;
	/// <summary>
	/// Zone passed both to GiftManager's availability check and to the gift screen when it opens.
	/// </summary>
	public string adZoneId = "cabin";

	[HeaderAttribute("Camera")]
	public CameraTargetSettings cameraTargetSettings = null;
	public GoEaseType cameraEaseType = GoEaseType.SineInOut;
	public float cameraEaseDuration = 0.5f;
	/// <summary>
	/// Scaled by the normalised zoom and added to the camera offset; at half zoom this adds (0,
	/// -1.5, 0) with the default value.
	/// </summary>
	public Vector3 cameraOffsetFromMaxZoom = new Vector3(0.0f, -3.0f, 0.0f);
	/// <summary>
	/// Each idle drift leg lasts a random number of seconds from this range.
	/// </summary>
	public FloatRange cameraIdlePeriod = new FloatRange(2.0f, 4.0f);
	/// <summary>
	/// Each idle drift leg ends at a random offset from this range; with the defaults z is fixed at
	/// -20 and only x and y vary.
	/// </summary>
	public Vector3Range cameraIdleOffset = new Vector3Range(-0.25f, -0.15f, -20.0f, 0.25f, 0.15f, -20.0f);
	public Vector3Range cameraIdleRotation = new Vector3Range();
	/// <summary>
	/// Seconds that must pass after the last press before the idle drift starts moving again.
	/// </summary>
	public float cameraIdleTouchDelay = 3.0f;
	/// <summary>
	/// Start, current and end pose of the current idle drift leg. Current is interpolated between
	/// start and end, and end becomes the next leg's start.
	/// </summary>
	private Vector3 m_cameraIdleStartOffset = Vector3.zero;
	private Vector3 m_cameraIdleCurrentOffset = Vector3.zero;
	private Vector3 m_cameraIdleEndOffset = Vector3.zero;
	private Vector3 m_cameraIdleStartRotation = Vector3.zero;
	private Vector3 m_cameraIdleCurrentRotation = Vector3.zero;
	private Vector3 m_cameraIdleEndRotation = Vector3.zero;
	/// <summary>
	/// Length of the current drift leg and time spent in it. Zeroed during the ease-in so the first
	/// leg after it starts at once from a zero pose.
	/// </summary>
	private float m_cameraIdlePeriod = 0.0f;
	private float m_cameraIdleTimer = 0.0f;
	/// <summary>
	/// Real time of the most recent press on the touch area, compared with cameraIdleTouchDelay.
	/// </summary>
	private float m_lastTouchTime = 0.0f;

	[HeaderAttribute("Hub hint (deprecated)")]
	public bool enableWorldHub = true;
	public float hubHintShowDelay = 4.0f;
	public bool ShouldShowHubHint
	{
		get { return enableWorldHub && IsOpen && TimeSinceOpen >= hubHintShowDelay; }
	}
	
	private List<GUITitleNotification> m_activeNotifications = new List<GUITitleNotification>();
	/// <summary>
	/// Weighted bags for the two icon cyclers. Discounted entries appear several times, so a
	/// uniform draw favours them.
	/// </summary>
	private List<Item> m_randomMissions = new List<Item>();
	private List<Item> m_randomBoosters = new List<Item>();
	private List<Item> m_randomLockedItems = new List<Item>();
	private List<Item> m_randomItems = new List<Item>();
	/// <summary>
	/// Real time at which OnUpdate speaks the next idle comment.
	/// </summary>
	private float m_nextIdleCommentTime = 0.0f;
	private Vector3 m_shopItemInitialPos = Vector3.zero;
	/// <summary>
	/// Hub button to refocus when the main hub shows again. CheckAutoSelectButton consumes it and
	/// always sets it back to null.
	/// </summary>
	private GUIButton m_autoSelectButton = null;
	/// <summary>
	/// Last button focused in the challenges panel; reused for selection on reopen and for Right
	/// navigation from the back button, but only while still active in the hierarchy.
	/// </summary>
	private GUIButton m_lastFocusedChallengesButton = null;
	/// <summary>
	/// The one non-local friend element currently toggled on, or null. SetupFriends reapplies its
	/// selection after rebuilding the list.
	/// </summary>
	private GUIElement_HubFriendsPlayer m_selectedFriend = null;
	/// <summary>
	/// Mission shown by the leaderboard panel; the left and right buttons step from it, and
	/// reopening the panel starts from it.
	/// </summary>
	private string m_lastLeaderboardMissionId = null;
	/// <summary>
	/// Records which panel opened the difficulty picker, so OnBack can return there: general
	/// settings when true, progress when false.
	/// </summary>
	private bool m_pressedDifficultyButtonFromSettings = false;

	/// <summary>
	/// Stored in PlayerPrefs, so it survives restarts; any non-zero stored value counts as seen.
	/// </summary>
	private bool HasSeenAccountsIntro
	{
		get { return PlayerPrefs.GetInt("has_seen_accounts_intro") != 0; }
		set { PlayerPrefs.SetInt("has_seen_accounts_intro", value ? 1 : 0); }
	}

	/// <summary>
	/// True only while the intro is unseen and no online account is linked, processing or
	/// authenticated.
	/// </summary>
	private bool ShouldShowAccountsIntro
	{
		get { return !HasSeenAccountsIntro && OnlineAccount.Instances.Find(a => { return a.IsLinked || a.IsProcessing || a.IsAuthenticated; }) == null; }
	}

	[Serializable]
	public class LanguageButtonData
	{
		public string languageName;
		public GUIButton languageButton;
	}

	[Serializable]
	public class SubScreen
	{
		public GUIButton button;
		public GUITransition transition;
	}

	[Serializable]
	public class Info : SubScreen
	{
		public GUIButton creditsButton;
		public GUIButton tutorialsButton;
		public GUIButton supportButton;
	}

	[Serializable]
	public class News
	{
		public GUIButton button;
		public GUINotificationIndicator notificationIndicator;
	}

	[Serializable]
	public class Languages : SubScreen
	{
		public LanguageButtonData[] languageButtons;
	}

	[Serializable]
	public class GeneralSettings : SubScreen
	{
		public GUIButton showChallengesButton;
		public GUIButton automaticPhotosButton;
		public GUIButton highQualityPhotosButton;
		public GUIButton musicButton;
		public GUIButton sfxButton;
		public GUIButton difficultyButton;
		public GUIDifficultyWidget difficultyWidget;
	}

	[Serializable]
	public class Leaderboard : SubScreen
	{
		public UISprite missionIconSprite;
		public UILabel missionNameLabel;
		public PrefabReference leaderboardRef;
		public GUIButton missionButton;
		public GUIButton leftButton;
		public GUIButton rightButton;
	}

	[Serializable]
	public class Challenges : SubScreen
	{
		public GUIElementList challengeList;
		public GameObject noChallengesObject;
		public GameObject toggleMirrorModeObject;
		public UISprite mirrorModeSprite;
		public GUIButton worldMapButton;
		public UISprite worldMapMissionIconSprite;
		public GameObject allChallengesCompleteObject;
		public GUIElementList itemList;
		public UIWidget itemListBackground;
		public PrefabReference itemListStarRef;
		/// <summary>
		/// SetupChallenges subtracts the item list's accumulated Y offset from this, so the
		/// background grows as items are added.
		/// </summary>
		public int itemListBackgroundBaseHeight = 240;
	}

	[Serializable]
	public class Friends : SubScreen
	{
		public GUITransition loadingFriendsTransition;
		public GUITransition friendListTransition;
		public UIScrollView friendListScrollView;
		public GUIElementList friendList;
		public Transform friendListHeader;
		public UIWidget friendListBackground;
		/// <summary>
		/// SetupFriends adds these to the list's accumulated Y offset to place the header and size
		/// the background.
		/// </summary>
		public int friendListHeaderOffset = 220;
		public int friendListBackgroundPadding = 230;
		public GUITransition noFriendsTransition;
		public GUITransition loadFriendsErrorTransition;
		public UILabel loadFriendsErrorReasonLabel;
		public string loadFriendsErrorReasonText = "ERROR_CODE";
	}

	[Serializable]
	public class Progress : SubScreen
	{
		public UILabel coinCountLabel;
		public UILabel rankLabel;
		public UILabel rankNameLabel;
		public GUIElement_CommonStar starCount;
		public UILabel goldMedalsLabel;
		public UILabel silverMedalsLabel;
		public UILabel bronzeMedalsLabel;
		public UILabel comboMaxLabel;
		public Renderer[] comboFillRenderers;
		public Texture easyComboFillTexture;
		public Texture hardComboFillTexture;
		public GameObject hardComboAddonObject;
		public int minCombo = 2;
		public float comboPunchDuration = 0.35f;
		public float comboPunchScale = 1.2f;
		public Transform comboPunchPivot;
		public GUIButton difficultyButton;
		public GUIDifficultyWidget difficultyWidget;
	}

	[Serializable]
	public class Versus : SubScreen
	{
		public GUIButton chooseGameButton;
		public GUIButton joinGameButton;
		public GUIButton hostGameButton;
		public GUIPlayerName playerName;
	}

	[Serializable]
	public class ItemCycler
	{
		public UISprite iconSprite;
		public GUITransition saleTransition;
		public GUITransition newTransition;
		public Vector3 showPos = new Vector3(0.0f, 26.0f);
		public float initialDelay = 1.5f;
		public float cycleDuration = 3.0f;
		public float transitionOffset = 40.0f;
		public float transitionDuration = 0.3f;
		public GoEaseType transitionEaseInType = GoEaseType.QuartOut;
		public GoEaseType transitionEaseOutType = GoEaseType.QuintIn;
	}

	/// <summary>
	/// Works in two phases keyed on elapsedTime. During cameraEaseDuration it eases position and
	/// settings from the initial target to the mission start and clears the drift state. After that
	/// it pins the target at the start, layers the random idle drift, touch zoom and drag on top,
	/// and mirrors the result when the main camera is flipped.
	/// </summary>
	public override bool UpdateCameraTarget(float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget)
	{
		if (elapsedTime < cameraEaseDuration)
		{
			// Tween title camera to mission start.
			currentTarget.Copy(initialTarget);
			currentTarget.EaseToSettings(cameraTargetSettings, cameraEaseType, elapsedTime, cameraEaseDuration);
			currentTarget.pos = MathUtils.Ease(initialTarget.pos, Mission.Instance.StartPos, cameraEaseType, elapsedTime, cameraEaseDuration);
			m_cameraIdleTimer = 0.0f;
			m_cameraIdlePeriod = 0.0f;
			m_cameraIdleEndOffset = Vector3.zero;
			m_cameraIdleEndRotation = Vector3.zero;
		}
		else
		{
			currentTarget.pos = Mission.Instance.StartPos;
			currentTarget.ApplySettings(cameraTargetSettings);

			// While pressed, the drift freezes at its current pose: end becomes current and the
			// timer is set to the full period. Once drift resumes, the first tick passes the
			// period and starts a new leg from that frozen pose instead of jumping.
			if (touchInteraction.IsPressed)
			{
				m_lastTouchTime = Time.realtimeSinceStartup;
				m_cameraIdleEndOffset = m_cameraIdleCurrentOffset;
				m_cameraIdleEndRotation = m_cameraIdleCurrentRotation;
				m_cameraIdleTimer = m_cameraIdlePeriod;
			}

			// With m_lastTouchTime starting at zero, drifting begins as soon as the ease-in ends,
			// unless there has been a press.
			if ((Time.realtimeSinceStartup - m_lastTouchTime) > cameraIdleTouchDelay)
			{
				m_cameraIdleTimer += deltaTime;
				// Starts a new leg from the previous leg's end, with a random end pose and a
				// random duration from cameraIdlePeriod.
				if (m_cameraIdleTimer >= m_cameraIdlePeriod)
				{
					m_cameraIdleStartOffset = m_cameraIdleEndOffset;
					m_cameraIdleStartRotation = m_cameraIdleEndRotation;
					cameraIdleOffset.GetRandomValue(out m_cameraIdleEndOffset);
					cameraIdleRotation.GetRandomValue(out m_cameraIdleEndRotation);
					m_cameraIdlePeriod = cameraIdlePeriod.GetRandomValue();
					m_cameraIdleTimer = 0.0f;
				}

				GoTweenUtils.EaseFunc easeFunc = GoTweenUtils.easeFunctionForType(GoEaseType.SineInOut);
				// SineInOut maps the timer onto 0 to 1 across the leg. For example, a 3 s leg at
				// 1.5 s gives t = 0.5, halfway between start and end.
				float t = easeFunc(m_cameraIdleTimer, 0.0f, 1.0f, m_cameraIdlePeriod);
				m_cameraIdleCurrentOffset = Vector3.Lerp(m_cameraIdleStartOffset, m_cameraIdleEndOffset, t);
				m_cameraIdleCurrentRotation = Vector3.Lerp(m_cameraIdleStartRotation, m_cameraIdleEndRotation, t);
			}

			Vector3 combinedOffset = m_cameraIdleCurrentOffset;
			// Zoom pushes the camera along Z directly, and also slides it by
			// cameraOffsetFromMaxZoom in proportion to the zoom's normalised position within its
			// limit.
			combinedOffset.z += touchInteraction.zoom;
			combinedOffset += cameraOffsetFromMaxZoom * touchInteraction.zoom.limit.GetNormalisedValue(touchInteraction.zoom);

			Vector3 rotation = m_cameraIdleCurrentRotation;
			// Vertical drag tilts the camera about X and horizontal drag turns it about Y, on top
			// of the idle rotation.
			rotation.x += touchInteraction.DragY;
			rotation.y += touchInteraction.DragX;

			// In mirrored view the sideways offset and the yaw are negated, so drag and drift
			// still look the same way on screen.
			if (MainCamera.Instance.FlipHorizontal)
			{
				combinedOffset.x = -combinedOffset.x;
				rotation.y = -rotation.y;
			}
			
			currentTarget.offset += combinedOffset;
			// The offset is rotated by the same Euler angles added to the target's rotation, so
			// the camera swings around the target rather than only turning in place.
			currentTarget.offset = Quaternion.Euler(rotation) * currentTarget.offset;
			currentTarget.rotation += rotation;
		}

		return true;
	}

	/// <summary>
	/// Any press while the main hub is up collapses the settings or profile expansion.
	/// </summary>
	public override void OnPress(bool isPressed)
	{
		base.OnPress(isPressed);
		if (isPressed && mainTransitions[0].IsShowing)
		{
			SetExpandedButton(null);
		}
	}

	/// <summary>
	/// Hides the in-game pieces, shows the Go button and subscribes to the notifications that
	/// OnClosing removes. It then syncs the audio toggles and costume icon and builds the account
	/// list and random bags, all before the cyclers start.
	/// </summary>
	public override void OnOpening()
	{
		base.OnOpening();
		
		GUIPiece.Get<GUIPiece_GameNetChallenge>().Hide();
		GUIPiece.Get<GUIPiece_GameNetPoints>().Hide();
		GUIPiece.Get<GUIPiece_GamePowerup>().Hide();

		ResetIdleTime();
		m_activeNotifications.Clear();

		GUIPiece.Get<GUIPiece_CommonGoButton>().button.Clicked += this.OnGoButtonClicked;
		GUIPiece.Get<GUIPiece_CommonGoButton>().Show();
		
		Singleton<MissionManager>.Instance.EventsLoaded += this.OnEventsLoaded;
		OnlineManager.Instance.NewsItemsLoaded += this.OnNewsItemsChanged;
		OnlineManager.Instance.LoggedIn += this.OnLoggedIn;
		OnlineManager.Instance.FriendPlayersChanged += this.OnFriendPlayersChanged;
		OnlineAccount.Linked += this.OnAccountLinked;
		AdManager.AdLoaded += this.OnAdLoaded;
		
		generalSettings.musicButton.IsSelected = SoundManager.Instance.MusicEnabled;
		generalSettings.sfxButton.IsSelected = SoundManager.Instance.SFXEnabled;
		
		Item equippedCostumeItem = ItemManager.Instance.GetItemSet("costume").EquippedItem;
		if (equippedCostumeItem)
		{
			profileSprite.spriteName = equippedCostumeItem.iconName;
		}

		SetupAccounts();
		PopulateRandomWorldMapMissions();
		PopulateRandomShopItems();
		// Populating the bags must come first: StartCoroutine runs each cycler at once up to its
		// first yield, and that first step already asks for an item.
		StartCoroutine(AnimateItemCycler(locationItemCycler, GetNextWorldMapMission));
		StartCoroutine(AnimateItemCycler(shopItemCycler, GetNextShopItem));
		// Reads the first online account, so at least one account must exist when the screen
		// opens.
		accountsIconSprite.spriteName = OnlineAccount.Instances[0].iconName;
		
		UpdateNotifications();
		
		// The news load reports through NewsItemsLoaded, which was subscribed above and refreshes
		// the badges.
		OnlineManager.Instance.LoadNews(false);
		// Restores focus, and any panel expansion, for the hub button used before leaving this
		// screen.
		CheckAutoSelectButton();
		touchInteraction.Reset();
	}

	public override void OnOpened()
	{
		base.OnOpened();
		// Runs once the screen has finished opening.
		SaveGameManager.Synchronise(false);
	}
	
	public override void OnClosing()
	{
		base.OnClosing();
		// Ends both icon cyclers, then removes each handler added in OnOpening so a closed screen
		// gets no updates.
		StopAllCoroutines();
		GUIPiece.Get<GUIPiece_CommonGoButton>().button.Clicked -= this.OnGoButtonClicked;
		Singleton<MissionManager>.Instance.EventsLoaded -= this.OnEventsLoaded;
		OnlineManager.Instance.NewsItemsLoaded -= this.OnNewsItemsChanged;
		OnlineManager.Instance.LoggedIn -= this.OnLoggedIn;
		OnlineManager.Instance.FriendPlayersChanged -= this.OnFriendPlayersChanged;
		OnlineAccount.Linked -= this.OnAccountLinked;
		AdManager.AdLoaded -= this.OnAdLoaded;
		GUIPiece.Get<GUIPiece_CommonGoButton>().Hide();
	}
	
	/// <summary>
	/// Handles only the first open panel in a fixed priority order, returning to the main hub or to
	/// the panel that led there. With nothing open it shows the quit confirmation instead. It
	/// returns true in every case, so back is always treated as handled here.
	/// </summary>
	public override bool OnBack()
	{
		// While the demo-blocked panel is animating in, back is swallowed; it only closes once
		// fully shown.
		if (demoBlockedTransition.IsShowing)
		{
			if (demoBlockedTransition.IsShown)
			{
				demoBlockedTransition.Hide();
				CheckAutoSelectButton();
			}
		}
		else if (info.transition.IsShowing)
		{
			info.transition.Hide();
			ShowMainTransitions();
		}
		else if (languages.transition.IsShowing)
		{
			languages.transition.Hide();
			ShowMainTransitions();
		}
		else if (generalSettings.transition.IsShowing)
		{
			generalSettings.transition.Hide();
			ShowMainTransitions();
		}
		else if (GUIPiece.Get<GUIPiece_HubChooseDifficulty>().IsShowing)
		{
			GUIPiece.Get<GUIPiece_HubChooseDifficulty>().Hide();
			// The difficulty picker returns to the panel that opened it and refreshes that panel,
			// since the difficulty may have changed.
			if (m_pressedDifficultyButtonFromSettings)
			{
				generalSettings.transition.Show();
				SetupGeneralSettings();
			}
			else
			{
				progress.transition.Show();
				SetupProgress();
			}
		}
		else if (progress.transition.IsShowing)
		{
			progress.transition.Hide();
			ShowMainTransitions();
		}
		else if (friends.transition.IsShowing)
		{
			// Clears the friend selection and hides every friends sub-state, because they are
			// shown independently of the panel transition.
			m_selectedFriend = null;
			friends.transition.Hide();
			friends.friendListTransition.Hide();
			friends.loadingFriendsTransition.Hide();
			friends.noFriendsTransition.Hide();
			friends.loadFriendsErrorTransition.Hide();
			ShowMainTransitions();
		}
		else if (challenges.transition.IsShowing)
		{
			challenges.transition.Hide();
			ShowMainTransitions();
		}
		else if (accountsTransition.IsShowing)
		{
			// The first back only ends name editing; a second back leaves the panel.
			if (playerName.IsEditing)
			{
				playerName.StopEditing();
			}
			else
			{
				accountsTransition.Hide();
				ShowMainTransitions();
			}
		}
		else if (accountsIntroTransition.IsShowing)
		{
			accountsIntroTransition.Hide();
			ShowMainTransitions();
		}
		else if (accountErrorTransition.IsShowing)
		{
			// If another account still has an error, that error is shown next; only when none
			// remain does back return to the account list.
			GUIElement_HubSettingsAccount errorAccountElem = accountList.FindElement<GUIElement_HubSettingsAccount>(a => { return a.Account.HasError; });
			if (errorAccountElem)
			{
				ShowAccountError(errorAccountElem);
			}
			else
			{
				accountErrorTransition.Hide();
				accountsTransition.Show();
			}
		}
		else if (versus.transition.IsShowing)
		{
			if (versus.playerName.IsEditing)
			{
				versus.playerName.StopEditing();
			}
			else
			{
				versus.transition.Hide();
				ShowMainTransitions();
			}
		}
		else if (leaderboard.transition.IsShowing)
		{
			leaderboard.transition.Hide();
			ShowMainTransitions();
		}
		else if (quitConfirmTransition.IsShowing)
		{
			quitConfirmTransition.Hide();
			ShowMainTransitions();
		}
		else
		{
			// Speaks the quit comment only when no commentator is already on screen.
			if (!CommentManager.Instance.IsShowingCommentator)
			{
				quitConfirmComments.Speak();
			}
			quitConfirmTransition.Show();
			HideMainTransitions();
		}
		
		return true;
	}

	public override void OnUpdate()
	{
		// Idle comments are spoken only while the main hub is up, and each one restarts the idle
		// countdown.
		if (Time.realtimeSinceStartup >= m_nextIdleCommentTime && mainTransitions[0].IsShowing)
		{
			commentMessageBag.Speak();
			ResetIdleTime();
		}
		
		// Keeps the versus buttons in step with network state: join needs the client ready to
		// connect, and host also needs the server still in its initial state.
		if (versus.transition.IsShowing)
		{
			bool isNetReady = Singleton<NetClient>.Instance.IsReadyToConnect;
			versus.joinGameButton.IsDisabled = !isNetReady;
			versus.hostGameButton.IsDisabled = Singleton<NetServer>.Instance.State != NetServer.StateType.Initial || !isNetReady;
		}
		else if (accountsTransition.IsShowing)
		{
			// Just in case a new account error has occurred while the accounts
			// screen is already open.
			GUIElement_HubSettingsAccount errorAccountElem = accountList.FindElement<GUIElement_HubSettingsAccount>(a => { return a.Account.HasError; });
			if (errorAccountElem)
			{
				ShowAccountError(errorAccountElem);
			}
		}

		// At most one pending popup is handled per frame, in this priority order, and only while
		// the screen manager is not blocked.
		if (!GUIScreenManager.IsBlocked)
		{
			if (GUIScreen.Get<GUIScreen_AccountLinkConflict>().ShouldShow)
			{
				GUIScreenManager.PushScreen<GUIScreen_AccountLinkConflict>();
			}
			else if (GUIScreen.Get<GUIScreen_SaveGameConflict>().ShouldShow)
			{
				GUIScreenManager.PushScreen<GUIScreen_SaveGameConflict>();
			}
			else if (NotificationManager.CanOpenDeepLink())
			{
				NotificationManager.OpenNextDeepLink();
			}
			else if (GUIScreen.Get<GUIScreen_HubGift>().HasPendingRewards())
			{
				GUIScreen.Get<GUIScreen_HubGift>().ShowPendingRewards();
			}
			else if (GUIScreen.Get<GUIScreen_Promo>().ShouldShow)
			{
				GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(GUIScreen.Get<GUIScreen_Promo>(), "shop", false, false);
			}
		}
	}

	/// <summary>
	/// Wires every button handler once for the object's life; these are not undone in OnClosing.
	/// CustomNavigate handlers return true when they have dealt with the move themselves.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		backButton.CustomNavigate += this.OnBackButtonNavigate;
		quitConfirmOkayButton.Clicked += this.OnQuitConfirmButtonClicked;
		quitConfirmCancelButton.Clicked += this.OnQuitConfirmButtonClicked;
		
		// Hub
		settingsButton.Clicked += this.OnHubButtonClicked;
		// Every main hub button shares one click handler and one navigation handler, which branch
		// on the button passed in.
		accountsButton.Clicked += this.OnHubButtonClicked;
		profileButton.Clicked += this.OnHubButtonClicked;
		versus.button.Clicked += this.OnHubButtonClicked;
		locationButton.Clicked += this.OnHubButtonClicked;
		shopButton.Clicked += this.OnHubButtonClicked;
		adGiftButton.Clicked += this.OnHubButtonClicked;
		
		settingsButton.CustomNavigate += this.OnHubButtonNavigate;
		accountsButton.CustomNavigate += this.OnHubButtonNavigate;
		profileButton.CustomNavigate += this.OnHubButtonNavigate;
		versus.button.CustomNavigate += this.OnHubButtonNavigate;
		locationButton.CustomNavigate += this.OnHubButtonNavigate;
		shopButton.CustomNavigate += this.OnHubButtonNavigate;
		adGiftButton.CustomNavigate += this.OnHubButtonNavigate;

		// Settings
		info.button.Clicked += this.OnSettingsSubButtonClicked;
		news.button.Clicked += this.OnSettingsSubButtonClicked;
		languages.button.Clicked += this.OnSettingsSubButtonClicked;
		generalSettings.button.Clicked += this.OnSettingsSubButtonClicked;
		
		info.button.CustomNavigate += this.OnSettingsSubButtonNavigate;
		news.button.CustomNavigate += this.OnSettingsSubButtonNavigate;
		languages.button.CustomNavigate += this.OnSettingsSubButtonNavigate;
		generalSettings.button.CustomNavigate += this.OnSettingsSubButtonNavigate;

		// Settings > info
		info.creditsButton.Clicked += this.OnInfoSubButtonClicked;
		info.supportButton.Clicked += this.OnInfoSubButtonClicked;
		info.tutorialsButton.Clicked += this.OnInfoSubButtonClicked;

		// Settings > language
		foreach (LanguageButtonData languageButtonDatum in languages.languageButtons)
		{
			languageButtonDatum.languageButton.Clicked += this.OnLanguageButtonClicked;
		}

		// Settings > general
		generalSettings.showChallengesButton.Clicked += this.OnGeneralSettingsSubButtonClicked;
		generalSettings.automaticPhotosButton.Clicked += this.OnGeneralSettingsSubButtonClicked;
		generalSettings.highQualityPhotosButton.Clicked += this.OnGeneralSettingsSubButtonClicked;
		generalSettings.musicButton.Clicked += this.OnGeneralSettingsSubButtonClicked;
		generalSettings.sfxButton.Clicked += this.OnGeneralSettingsSubButtonClicked;
		generalSettings.difficultyButton.Clicked += this.OnGeneralSettingsSubButtonClicked;

		// Profile
		progress.button.Clicked += this.OnProfileSubButtonClicked;
		friends.button.Clicked += this.OnProfileSubButtonClicked;
		photosButton.Clicked += this.OnProfileSubButtonClicked;
		leaderboard.button.Clicked += this.OnProfileSubButtonClicked;
		challenges.button.Clicked += this.OnProfileSubButtonClicked;
		
		progress.button.CustomNavigate += this.OnProfileSubButtonNavigate;
		friends.button.CustomNavigate += this.OnProfileSubButtonNavigate;
		photosButton.CustomNavigate += this.OnProfileSubButtonNavigate;
		leaderboard.button.CustomNavigate += this.OnProfileSubButtonNavigate;
		challenges.button.CustomNavigate += this.OnProfileSubButtonNavigate;
		
		// Progress
		progress.difficultyButton.Clicked += this.OnProgressDifficultyButtonClicked;
		
		// Challenges
		challenges.worldMapButton.Clicked += this.OnChallengesWorldMapButtonClicked;
		
		// Accounts
		accountsIntroOkayButton.Clicked += this.OnAccountsIntroOkayButtonClicked;
		
		// Versus
		versus.chooseGameButton.Clicked += this.OnVersusSubButtonClicked;
		versus.joinGameButton.Clicked += this.OnVersusSubButtonClicked;
		versus.hostGameButton.Clicked += this.OnVersusSubButtonClicked;
		
		// Profile > leaderboard
		leaderboard.missionButton.Clicked += this.OnLeaderboardSubButtonClicked;
		leaderboard.leftButton.Clicked += this.OnLeaderboardSubButtonClicked;
		leaderboard.rightButton.Clicked += this.OnLeaderboardSubButtonClicked;
		
		leaderboard.missionButton.CustomNavigate += this.OnLeaderboardMissionButtonNavigate;
		leaderboard.missionButton.Focused += this.OnLeaderboardMissionButtonFocused;
		
		// The music-track event is also subscribed here, so it is never removed in OnClosing.
		Mission.MusicTrackLoaded += this.OnMusicTrackLoaded;
	}

	/// <summary>
	/// Drops the pending refocus, so the next CheckAutoSelectButton leaves the selection alone.
	/// </summary>
	public void ClearAutoSelectButton()
	{
		m_autoSelectButton = null;
	}

	private void ShowBackButtonAndSelect(GameObject newSelectedObject)
	{
		// Outside controller mode the back button is shown, and selected when no object is given.
		// In controller mode the given object is selected.
		if (UICamera.currentScheme != UICamera.ControlScheme.Controller)
		{
			backButtonTransition.Show();
			UICamera.selectedObject = newSelectedObject ? newSelectedObject : backButton.gameObject;
		}
		else
		{
			UICamera.selectedObject = newSelectedObject;
		}
	}

	/// <summary>
	/// For example, at 100 s of real time with the default 30 s delay, the next idle comment is due
	/// at 130 s.
	/// </summary>
	private void ResetIdleTime()
	{
		m_nextIdleCommentTime = Time.realtimeSinceStartup + noInteractionCommentDelay;
	}

	/// <summary>
	/// Builds the account list only while it is empty, so reopening the screen does not add
	/// duplicates. Accounts beyond the list's maxElementCount get no element.
	/// </summary>
	private void SetupAccounts()
	{
		if (OnlineAccount.Instances.Count > 0 && accountList.ElementCount == 0)
		{
			for (int i = 0; i < OnlineAccount.Instances.Count; i++)
			{
				OnlineAccount account = OnlineAccount.Instances[i];

				if (accountList.ElementCount >= accountList.maxElementCount)
				{
					continue;
				}

				GUIElement_HubSettingsAccount accountElem = accountList.AddElement<GUIElement_HubSettingsAccount>();
				accountElem.ShowLinkErrorClicked = this.OnShowAccountLinkErrorClicked;
				accountElem.Account = account;
			}

			// Positions must be updated before AccumulatedSizeOffset is read. For example, an
			// offset of -120 gives a size of 120, a background of base height + 120 and a
			// container Y of 238 + 120 = 358.
			accountList.UpdateElementPositions();
				
			int sizeOffset = (int) Mathf.Abs(accountList.AccumulatedSizeOffset.y);
		
			accountListBackground.height = accountListBackgroundBaseHeight + sizeOffset;
			Vector3 pos = accountListContainer.transform.localPosition;
			pos.y = accountListBasePositionY + sizeOffset;
			accountListContainer.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// Shows the error for one account and swaps the list out for the error panel without
	/// animation.
	/// </summary>
	private void	ShowAccountError(GUIElement_HubSettingsAccount errorAccountElem)
	{
		accountErrorIconSprite.spriteName = errorAccountElem.Account.iconName;
			
		// An auth-fail reason takes priority; otherwise the account's last online result is mapped
		// to a display message.
		if (!string.IsNullOrEmpty(errorAccountElem.Account.LastAuthFailReason))
		{
			GUIUtils.SetTerm(accountErrorLabel, accountErrorAuthFailedString, errorAccountElem.Account.LastAuthFailReason);
		}
		else
		{
			GUIUtils.SetTerm(accountErrorLabel, OnlineClient.GetDisplayErrorMessage(errorAccountElem.Account.LastResult));
		}
				
		// Clearing the error stops the OnUpdate poll and OnBack from showing the same error again.
		errorAccountElem.Account.ClearError();

		// Snapping an already visible panel hidden first restarts its show transition for the new
		// error.
		if (accountErrorTransition.IsShowing)
		{
			accountErrorTransition.SnapHide();
		}

		accountErrorTransition.Show();
		accountsTransition.SnapHide();
	}

	/// <summary>
	/// Moves focus from the back button into the open panel. Returning true blocks the default
	/// navigation: in languages, leaderboard and challenges every direction is consumed, but in
	/// general settings only Right is.
	/// </summary>
	private bool OnBackButtonNavigate(GUIButton button, GUINavigationDir navigationDir, bool isRepeat)
	{
		ResetIdleTime();

		if (languages.transition.IsShowing)
		{
			if (navigationDir == GUINavigationDir.Right)
			{
				foreach (LanguageButtonData languageButtonDatum in languages.languageButtons)
				{
					if (Singleton<LocManager>.Instance.IsCurrentLanguage(languageButtonDatum.languageName))
					{
						UICamera.selectedObject = languageButtonDatum.languageButton.gameObject;
						break;
					}
				}
			}
			return true;
		}
		else if (generalSettings.transition.IsShowing)
		{
			// Other directions return false, so the UI's own navigation handles them.
			if (navigationDir == GUINavigationDir.Right)
			{
				UICamera.selectedObject = generalSettings.difficultyButton.gameObject;
				return true;
			}
		}
		else if (leaderboard.transition.IsShowing)
		{
			if (navigationDir == GUINavigationDir.Right || navigationDir == GUINavigationDir.Up)
			{
				UICamera.selectedObject = leaderboard.missionButton.gameObject;
			}
			return true;
		}
		else if (challenges.transition.IsShowing)
		{
			// Uses the remembered challenges button if it is still active, otherwise the first
			// item in the item list, which must then exist.
			if (navigationDir == GUINavigationDir.Right)
			{
				if (m_lastFocusedChallengesButton && m_lastFocusedChallengesButton.gameObject.activeInHierarchy)
				{
					UICamera.selectedObject = m_lastFocusedChallengesButton.gameObject;
				}
				else
				{
					UICamera.selectedObject = challenges.itemList.GetElementAt<GUIElement_HubItemProgress>(0).button.gameObject;
				}
			}
			return true;
		}

		return false;
	}

	private void OnQuitConfirmButtonClicked(GUIButton button)
	{
		// Clicks are ignored unless the dialog is showing.
		if (!quitConfirmTransition.IsShowing)
		{
			return;
		}
		
		if (button == quitConfirmOkayButton)
		{
			Application.Quit();
		}
		else
		{
			quitConfirmTransition.Hide();
			ShowMainTransitions();
		}
	}

	private void OnGoButtonClicked(GUIButton button)
	{
		SetExpandedButton(null);
		// Cleared so that coming back from the mission does not refocus a stale hub button.
		m_autoSelectButton = null;
		Mission.Instance.Begin();
	}

	/// <summary>
	/// These four handlers only refresh the hub badges when their event fires.
	/// </summary>
	private void OnEventsLoaded(List<OnlineEvent> events, OnlineClient.Result result)
	{
		UpdateNotifications();
	}

	private void OnNewsItemsChanged(OnlineClient.Result result)
	{
		UpdateNotifications();
	}

	private void OnAdLoaded()
	{
		UpdateNotifications();
	}

	private void OnAccountLinked(OnlineAccount account)
	{
		UpdateNotifications();
	}

	/// <summary>
	/// Sets the settings badge to the new-news count and the accounts badge to the number of
	/// accounts with errors. It also shows or hides the ad gift button and places it by screen
	/// shape.
	/// </summary>
	private void UpdateNotifications()
	{
		settingsNotificationIndicator.Count = GUIScreen_HubNews.NewNewsCount;
		accountsNotificationIndicator.Count = ListUtils.Count(OnlineAccount.Instances, a => { return a.HasError; });

		// A pending accounts intro forces the badge to at least 1; with no errors it shows 1, and
		// with 2 errors it stays 2.
		if (ShouldShowAccountsIntro)
		{
			accountsNotificationIndicator.Count = Mathf.Max(1, accountsNotificationIndicator.Count);
		}

		bool isGiftAdAvailable = Singleton<GiftManager>.Instance.IsGiftAdAvailable(adZoneId);
		adGiftTransition.SetVisible(isGiftAdAvailable, false);

		if (isGiftAdAvailable)
		{
			float aspect = (float)Screen.width / (float)Screen.height;
			adGiftTransition.transform.parent = aspect >= adGiftButtomAspectThreshold ? adGiftBottomNode : adGiftRightNode;
			// After reparenting, the zero local position puts the gift exactly on the chosen node.
			adGiftTransition.transform.localPosition = Vector3.zero;
		}
	}

	private void OnHubButtonClicked(GUIButton button)
	{
		// Ignored unless the main hub is up and the demo-blocked panel is not showing.
		if (!mainTransitions[0].IsShowing || demoBlockedTransition.IsShowing)
		{
			return;
		}
		
		ResetIdleTime();
		
		// The button's selected state decides the outcome: selected expands that panel and
		// remembers the button, unselected collapses both.
		if (button == settingsButton || button == profileButton)
		{
			if (button.IsSelected)
			{
				SetExpandedButton(button);
				m_autoSelectButton = button;
			}
			else
			{
				SetExpandedButton(null);
				m_autoSelectButton = null;
			}
		}
		else if (button == accountsButton)
		{
			m_autoSelectButton = accountsButton;
			// A pending account error takes priority over the intro, and the intro over the
			// account list.
			GUIElement_HubSettingsAccount errorAccountElem = accountList.FindElement<GUIElement_HubSettingsAccount>(a => { return a.Account.HasError; });
			if (errorAccountElem)
			{
				ShowAccountError(errorAccountElem);
				ShowBackButtonAndSelect(null);
			}
			else if (ShouldShowAccountsIntro)
			{
				accountsIntroTransition.Show();
			}
			else
			{
				accountsTransition.Show();
				// The list view focuses the first account's toggle, so the list must have at least
				// one element.
				ShowBackButtonAndSelect(accountList.GetElementAt<GUIElement_HubSettingsAccount>(0).toggleButton.gameObject);
			}
			HideMainTransitions();
		}
		else if (button == versus.button)
		{
			m_autoSelectButton = versus.button;
			HideMainTransitions();
			versus.transition.Show();
			ShowBackButtonAndSelect(versus.hostGameButton.gameObject);
		}
		else if (button == locationButton)
		{
			m_autoSelectButton = locationButton;
			SetExpandedButton(null);
			// Leaves for another screen through the hub transition; the remembered button is
			// refocused when this screen shows its main hub again.
			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(GUIScreen.Get<GUIScreen_HubMainMissions>(), "map", false, false);
		}
		else if (button == shopButton)
		{
			m_autoSelectButton = shopButton;
			SetExpandedButton(null);
			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(GUIScreen.Get<GUIScreen_HubShop>(), "shop", false, false);
		}
		else if (button == adGiftButton)
		{
			m_autoSelectButton = adGiftButton;
			SetExpandedButton(null);
			GUIScreen.Get<GUIScreen_HubGift>().SetZoneId(adZoneId);
			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(GUIScreen.Get<GUIScreen_HubGift>(), "gift", false, true);
		}
	}

	/// <summary>
	/// Custom left and right moves across the top row and the bottom row of hub buttons, collapsing
	/// any expansion on the way. While the main hub is hidden every move is consumed.
	/// </summary>
	private bool OnHubButtonNavigate(GUIButton button, GUINavigationDir navigationDir, bool isRepeat)
	{
		if (!mainTransitions[0].IsShowing)
		{
			return true;
		}
		
		ResetIdleTime();
		
		if (button == accountsButton && navigationDir == GUINavigationDir.Left)
		{
			UICamera.selectedObject = profileButton.gameObject;
			return true;
		}
		else if (button == profileButton)
		{
			if (navigationDir == GUINavigationDir.Right)
			{
				UICamera.selectedObject = accountsButton.gameObject;
				SetExpandedButton(null);
				return true;
			}
			else if (navigationDir == GUINavigationDir.Left)
			{
				UICamera.selectedObject = settingsButton.gameObject;
				SetExpandedButton(null);
				return true;
			}
		}
		else if (button == settingsButton && navigationDir == GUINavigationDir.Right)
		{
			UICamera.selectedObject = profileButton.gameObject;
			SetExpandedButton(null);
			return true;
		}
		else if (button == locationButton)
		{
			if (navigationDir == GUINavigationDir.Right)
			{
				UICamera.selectedObject = shopButton.gameObject;
				SetExpandedButton(null);
				return true;
			}
			else if (navigationDir == GUINavigationDir.Left)
			{
				UICamera.selectedObject = versus.button.gameObject;
				SetExpandedButton(null);
				return true;
			}
		}

		return false;
	}
	
	private void OnSettingsSubButtonClicked(GUIButton button)
	{
		// Sub-buttons react only while the settings button is selected, that is, while its panel
		// is expanded.
		if (!settingsButton.IsSelected)
		{
			return;
		}
		
		ResetIdleTime();
		
		bool isShowingSubTransition = false;
		
		if (button == languages.button)
		{
			languages.transition.Show();
			GameObject selectedObject = null;
			// Marks only the current language's button as selected and focuses it; if none
			// matches, the back button is focused outside controller mode.
			foreach (LanguageButtonData languageButtonDatum in languages.languageButtons)
			{
				if (Singleton<LocManager>.Instance.IsCurrentLanguage(languageButtonDatum.languageName))
				{
					languageButtonDatum.languageButton.IsSelected = true;
					selectedObject = languageButtonDatum.languageButton.gameObject;
				}
				else
				{
					languageButtonDatum.languageButton.IsSelected = false;
				}
			}
			ShowBackButtonAndSelect(selectedObject);
			isShowingSubTransition = true;
			m_autoSelectButton = languages.button;
		}
		else if (button == info.button)
		{
			info.transition.Show();
			ShowBackButtonAndSelect(info.creditsButton.gameObject);
			isShowingSubTransition = true;
			m_autoSelectButton = info.button;
		}
		else if (button == news.button)
		{
			m_autoSelectButton = news.button;
			SetExpandedButton(null);
			// News opens as its own screen, so the main transitions are left as they are.
			GUIScreenManager.PushScreen<GUIScreen_HubNews>();
		}
		else if (button == generalSettings.button)
		{
			SetupGeneralSettings();
			generalSettings.transition.Show();
			ShowBackButtonAndSelect(generalSettings.difficultyButton.gameObject);
			m_autoSelectButton = generalSettings.button;
			isShowingSubTransition = true;
		}
		
		if( isShowingSubTransition )
		{
			HideMainTransitions();
		}
	}

	/// <summary>
	/// Left is consumed with no move, Right jumps to the profile button and collapses settings, and
	/// other directions fall through to the default.
	/// </summary>
	private bool OnSettingsSubButtonNavigate(GUIButton button, GUINavigationDir navigationDir, bool isRepeat)
	{
		if (!settingsButton.IsSelected)
		{
			return true;
		}
		
		ResetIdleTime();
		
		if (navigationDir == GUINavigationDir.Right)
		{
			UICamera.selectedObject = profileButton.gameObject;
			SetExpandedButton(null);
			return true;
		}
		else if (navigationDir == GUINavigationDir.Left)
		{
			return true;
		}
		return false;
	}

	private void OnInfoSubButtonClicked(GUIButton button)
	{
		// Needs the info panel fully shown, not just animating in.
		if (!info.transition.IsShown)
		{
			return;
		}
		ResetIdleTime();
		
		if (button == info.creditsButton)
		{
			backButtonTransition.Hide();
			m_autoSelectButton = null;
			// Starting the credits mission clears the remembered button, so nothing is refocused
			// afterwards.
			Singleton<MissionManager>.Instance.StartTemporaryMission(Singleton<MissionManager>.Instance.creditsMission);
		}
		else if (button == info.tutorialsButton)
		{
			backButtonTransition.Hide();
			GUIScreenManager.PushScreen(GUIScreen.Get<GUIScreen_Tutorials>());
		}
		else if (button == info.supportButton)
		{
			backButtonTransition.Hide();
			GUIScreenManager.PushScreen(GUIScreen.Get<GUIScreen_HubSupport>());
		}
	}

	/// <summary>
	/// Finds the clicked button's language name, switches only if it differs from the current one,
	/// and then closes the panel via OnBack.
	/// </summary>
	private void OnLanguageButtonClicked(GUIButton button)
	{
		if (!languages.transition.IsShown)
		{
			return;
		}
		ResetIdleTime();
		
		string languageName = string.Empty;
		foreach (LanguageButtonData languageButtonDatum in languages.languageButtons)
		{
			if (languageButtonDatum.languageButton == button)
			{
				languageName = languageButtonDatum.languageName;
				break;
			}
		}
		
		if (!string.IsNullOrEmpty(languageName))
		{
			if (!Singleton<LocManager>.Instance.IsCurrentLanguage(languageName))
			{
				AnalyticsManager.SendEvent("language_change", "language", languageName);

				Singleton<LocManager>.Instance.SetLanguage(languageName);
			}
		}
		// With the languages panel open, OnBack hides it and shows the main hub again.
		OnBack();
	}

	private void OnGeneralSettingsSubButtonClicked(GUIButton button)
	{
		if (!generalSettings.transition.IsShowing)
		{
			return;
		}
		ResetIdleTime();
		
		if (button == generalSettings.showChallengesButton)
		{
			// Each toggle copies its own selected state into its setting; automatic photos is
			// stored inverted as a disable flag.
			ChallengeManager.Instance.AutoShowChallenges = generalSettings.showChallengesButton.IsSelected;
		}
		else if (button == generalSettings.automaticPhotosButton)
		{
			TrickShotManager.Instance.DisableAutomaticPhotos = !generalSettings.automaticPhotosButton.IsSelected;
		}
		else if (button == generalSettings.highQualityPhotosButton)
		{
			Singleton<ScreenshotManager>.Instance.HighQualityPhotosEnabled = generalSettings.highQualityPhotosButton.IsSelected;
		}
		else if (button == generalSettings.musicButton)
		{
			SoundManager.Instance.MusicEnabled = generalSettings.musicButton.IsSelected;
		}
		else if (button == generalSettings.sfxButton)
		{
			SoundManager.Instance.SFXEnabled = generalSettings.sfxButton.IsSelected;
		}
		else if (button == generalSettings.difficultyButton)
		{
			// Swaps the settings panel for the difficulty picker and records that settings opened
			// it.
			generalSettings.transition.Hide();
			GUIPiece.Get<GUIPiece_HubChooseDifficulty>().Show();
			m_pressedDifficultyButtonFromSettings = true;
		}
	}

	private void OnMusicTrackLoaded()
	{
		SoundManager.Instance.PlayMusic(music, true);
	}

	/// <summary>
	/// Copies the current manager values into the toggles before the panel shows; music and sound
	/// toggles are synced in OnOpening instead.
	/// </summary>
	private void SetupGeneralSettings()
	{
		generalSettings.showChallengesButton.IsSelected = ChallengeManager.Instance.AutoShowChallenges;
		generalSettings.automaticPhotosButton.IsSelected = !TrickShotManager.Instance.DisableAutomaticPhotos;
		generalSettings.highQualityPhotosButton.IsSelected = Singleton<ScreenshotManager>.Instance.HighQualityPhotosEnabled;
		generalSettings.difficultyWidget.Refresh();
	}

	private void OnProfileSubButtonClicked(GUIButton button)
	{
		// Sub-buttons react only while the first profile expansion transition is showing.
		if (!profileExpandedTransitions[0].IsShowing)
		{
			return;
		}
		ResetIdleTime();
		
		bool isShowingSubTransition = false;
		
		if (button == progress.button)
		{
			progress.difficultyWidget.Refresh();
			progress.transition.Show();
			ShowBackButtonAndSelect(progress.difficultyButton.gameObject);
			m_autoSelectButton = progress.button;
			isShowingSubTransition = true;
			SetupProgress();
		}
		else if (button == friends.button)
		{
			m_autoSelectButton = friends.button;
			// Starts a friend lookup and shows the current list at once; SetupFriends shows
			// loading while lookup or login tasks are still running.
			OnlineManager.Instance.LookupFriends();
			friends.transition.Show();
			ShowBackButtonAndSelect(null);
			isShowingSubTransition = true;
			SetupFriends(true, false);
		}
		else if (button == photosButton)
		{
			m_autoSelectButton = photosButton;
			SetExpandedButton(null);
			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(GUIScreen.Get<GUIScreen_HubPhotos>(), "photos", false, false);
		}
		else if (button == leaderboard.button)
		{
			Mission mission = null;
			// Reopens on the last mission shown if it is still among the main missions; otherwise
			// it uses the current mission.
			if (!string.IsNullOrEmpty(m_lastLeaderboardMissionId))
			{
				mission = Singleton<MissionManager>.Instance.mainMissions.Find(m => { return m.MissionId == m_lastLeaderboardMissionId; });
			}

			SetupLeaderboard(mission ? mission : Mission.Instance);
			leaderboard.transition.Show();
			ShowBackButtonAndSelect(leaderboard.missionButton.gameObject);
			m_autoSelectButton = leaderboard.button;
			HideMainTransitions();
		}
		else if (button == challenges.button)
		{
			SetupChallenges();
			challenges.transition.Show();
			if (m_lastFocusedChallengesButton && m_lastFocusedChallengesButton.gameObject.activeInHierarchy)
			{
				ShowBackButtonAndSelect(m_lastFocusedChallengesButton.gameObject);
			}
			else
			{
				ShowBackButtonAndSelect(null);
			}
			m_autoSelectButton = challenges.button;
			isShowingSubTransition = true;
		}
		
		if( isShowingSubTransition )
		{
			HideMainTransitions();
		}
	}

	private bool OnProfileSubButtonNavigate(GUIButton button, GUINavigationDir navigationDir, bool isRepeat)
	{
		if (!profileButton.IsSelected)
		{
			return true;
		}
		
		ResetIdleTime();
		
		if (navigationDir == GUINavigationDir.Right)
		{
			UICamera.selectedObject = accountsButton.gameObject;
			SetExpandedButton(null);
			return true;
		}
		else if (navigationDir == GUINavigationDir.Left)
		{
			UICamera.selectedObject = settingsButton.gameObject;
			SetExpandedButton(null);
			return true;
		}
		return false;
	}

	private void SetupLeaderboard(Mission mission)
	{
		leaderboard.missionIconSprite.spriteName = mission.iconName;
		GUIUtils.SetTerm(leaderboard.missionNameLabel, mission.displayName);
		
		// Keeps the widget's current scope and changes only the mission group, then records the
		// mission for later stepping.
		GUILeaderboard guiLeaderboard = leaderboard.leaderboardRef.GetInstance<GUILeaderboard>();
		guiLeaderboard.Setup(Singleton<LeaderboardManager>.Instance.GetLeaderboardGroup(mission.MissionId), guiLeaderboard.LeaderboardScope, null);
		m_lastLeaderboardMissionId = mission.MissionId;
	}

	private void OnLeaderboardSubButtonClicked(GUIButton button)
	{
		if (button == leaderboard.leftButton)
		{
			// Steps through main missions with wrap-around. With 5 missions, left from index 0
			// gives -1, which wraps to 4, and right from 4 gives 5, which wraps to 0. An unknown
			// id gives index -1, so left lands on the last mission and right on the first.
			int missionIndex = Singleton<MissionManager>.Instance.mainMissions.FindIndex(m => { return m.MissionId == m_lastLeaderboardMissionId; }) - 1;
			if (missionIndex < 0)
			{
				missionIndex = Singleton<MissionManager>.Instance.mainMissions.Count - 1;
			}
			SetupLeaderboard(Singleton<MissionManager>.Instance.mainMissions[missionIndex]);
		}
		else if (button == leaderboard.rightButton)
		{
			int missionIndex = Singleton<MissionManager>.Instance.mainMissions.FindIndex(m => { return m.MissionId == m_lastLeaderboardMissionId; }) + 1;
			if (missionIndex >= Singleton<MissionManager>.Instance.mainMissions.Count)
			{
				missionIndex = 0;
			}
			SetupLeaderboard(Singleton<MissionManager>.Instance.mainMissions[missionIndex]);
		}
	}

	private bool OnLeaderboardMissionButtonNavigate(GUIButton button, GUINavigationDir navigationDir, bool isRepeat)
	{
		// Held-direction repeats are not consumed, so holding a direction does not keep cycling
		// missions.
		if (isRepeat)
		{
			return false;
		}

		// On the mission button, left and right cycle missions instead of moving focus.
		if (navigationDir == GUINavigationDir.Left)
		{
			OnLeaderboardSubButtonClicked(leaderboard.leftButton);
			return true;
		}
		else if (navigationDir == GUINavigationDir.Right)
		{
			OnLeaderboardSubButtonClicked(leaderboard.rightButton);
			return true;
		}
		return false;
	}

	private void OnLeaderboardMissionButtonFocused(GUIButton button, bool isFocused)
	{
		// In controller mode the arrow buttons light up with the mission button, showing that left
		// and right change the mission.
		if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
		{
			leaderboard.leftButton.IsFocused = isFocused;
			leaderboard.rightButton.IsFocused = isFocused;
		}
	}

	/// <summary>
	/// Rebuilds the challenge list on each open but only updates the item progress list, reusing
	/// elements found for the same item. It also links controller navigation between the skip
	/// buttons and the top of the item list.
	/// </summary>
	private void SetupChallenges()
	{
		bool hasAllStars = ChallengeManager.Instance.HasAllStars;
		challenges.challengeList.ClearElements();
		
		// Challenges
		List<Challenge> missionChallenges = Mission.Instance.GenerateChallengeList();
		GUIButton firstSkipButton = null;
		GameObject lastSkipButtonObj = null;
		Item[] challengeStarItems = ItemManager.Instance.GetItemSet("challenge_star").items;
		int challengeStarIndex = 0;
		// Only challenges with an active skip button join the up chain and get a challenge star,
		// taken in order until the star items run out. firstSkipButton ends up holding the lowest
		// such button.
		for (int i = 0; i < missionChallenges.Count; i++)
		{
			GUIElement_HubChallenge challengeElement = challenges.challengeList.AddElement<GUIElement_HubChallenge>();
			challengeElement.Objective = missionChallenges[i];
			
			// Hacky but we can't currently tell how many buttons there will be until we have added them
			if( challengeElement.skipButton.gameObject.activeSelf )
			{
				challengeElement.skipButton.Clicked = this.OnChallengeSkipButtonClicked;
				challengeElement.skipButton.Focused = this.OnChallengesButtonFocused;
				challengeElement.skipButton.navigation.up = lastSkipButtonObj;
				firstSkipButton = challengeElement.skipButton;
				lastSkipButtonObj = challengeElement.skipButton.gameObject;
				challengeElement.ChallengeStar = (challengeStarIndex < challengeStarItems.Length) ? (challengeStarItems[challengeStarIndex] as Item_ChallengeStar) : null;
				challengeStarIndex++;				
			}
		}
		
		GameObject belowSkipButtonObj = null;
		// Have to do it backwards because of the order of creation
		for (int i = missionChallenges.Count - 1; i >= 0; i--)
		{
			GUIElement_HubChallenge challengeElement = challenges.challengeList.GetElementAt<GUIElement_HubChallenge>(i);
			// Hacky but we can't currently tell how many buttons there will be until we have added them
			if( challengeElement.skipButton.gameObject.activeSelf )
			{
				// The down links need the element below each one, so they are set in a second,
				// backward pass. Index i matches challenge i because the medal element is added
				// only afterwards.
				challengeElement.skipButton.navigation.down = belowSkipButtonObj;
				belowSkipButtonObj = challengeElement.skipButton.gameObject;
			}
		}
				
		// Medals
		MissionMedal nextMedal = Mission.Instance.GetNextTargetMedal();
		// The next target medal, if any, is added after the challenges as one more row.
		if (nextMedal != null)
		{
			GUIElement_HubChallenge medalElement = challenges.challengeList.AddElement<GUIElement_HubChallenge>();
			medalElement.Objective = nextMedal;
		}
		
		if (challenges.challengeList.ElementCount == 0)
		{
			// With nothing listed: if stars remain, the panel shows either the no-challenges
			// object or the mirror toggle hint, depending on whether unfinished challenges exist
			// in the other mirror mode; if all stars are owned, the all-complete object shows
			// instead.
			if (!hasAllStars)
			{
				// All challenges complete - are there other challenges with the opposite mirror mode?
				bool mirrorMode = Mission.Instance.MirrorMode;
				bool hasOtherModeChallenges = Mission.Instance.challenges.Find(c => { return c.mirrorMode != mirrorMode && !c.IsComplete; }) != null;
				
				challenges.noChallengesObject.SetActive(!hasOtherModeChallenges);
				challenges.toggleMirrorModeObject.SetActive(hasOtherModeChallenges);
				// The sprite is flipped to depict the mirror mode that is not active.
				challenges.mirrorModeSprite.flip = (mirrorMode) ? UIBasicSprite.Flip.Nothing : UIBasicSprite.Flip.Horizontally;
				challenges.worldMapMissionIconSprite.spriteName = Mission.Instance.iconName;
			}
			else
			{
				challenges.noChallengesObject.SetActive(false);
				challenges.toggleMirrorModeObject.SetActive(false);
			}
			challenges.allChallengesCompleteObject.SetActive(hasAllStars);
		}
		else
		{
			challenges.noChallengesObject.SetActive(false);
			challenges.toggleMirrorModeObject.SetActive(false);
			challenges.allChallengesCompleteObject.SetActive(false);
			challenges.challengeList.UpdateElementPositions();
		}
		
		// Missions
		foreach (Mission mission in Singleton<MissionManager>.Instance.mainMissions)
		{
			// Only missions that can award stars get a progress row.
			int missionMaxStars = mission.MaxStars;
			
			if (missionMaxStars > 0)
			{
				GUIElement_HubItemProgress itemProgressElem = challenges.itemList.FindElement<GUIElement_HubItemProgress>(c => { return c.Item == mission; });
				if( itemProgressElem == null )
				{
					itemProgressElem = challenges.itemList.AddElement<GUIElement_HubItemProgress>();
					itemProgressElem.button.Clicked = this.OnItemButtonClicked;
					itemProgressElem.button.Focused = this.OnChallengesButtonFocused;
					itemProgressElem.button.navigation.left = backButton.gameObject;
				}
				itemProgressElem.Item = mission;
			}
		}
		
		// Items
		GUIScreen_HubShop shopScreen = GUIScreen.Get<GUIScreen_HubShop>();
		// Walks every item set shown on the shop's tabs.
		foreach (GUIScreen_HubShop.Tab tab in shopScreen.tabs)
		{
			foreach (string itemSetName in tab.itemSetNames)
			{
				ItemSet itemSet = ItemManager.Instance.GetItemSet(itemSetName);
				AddItemSetItems(itemSet);
			}
		}

		challenges.itemList.UpdateElementPositions();
		// The accumulated Y offset is negative as rows stack downward. For example, an offset of
		// -300 gives 240 + 300 = 540 with the default base height.
		challenges.itemListBackground.height = challenges.itemListBackgroundBaseHeight - (int)challenges.itemList.AccumulatedSizeOffset.y;
		challenges.itemListStarRef.GetInstance<GUIElement_CommonStar>().Setup(ChallengeManager.Instance.TotalCurrentStars, ChallengeManager.Instance.TotalMaxStars);
		
		// Stupid hack - manually fix up the navigation of the first item once all in place
		if( firstSkipButton )
		{
			// Links the lowest skip button down to the first item row and back up, joining the two
			// lists for controller navigation.
			GUIElement_HubItemProgress firstItemButton = challenges.itemList.GetElementAt<GUIElement_HubItemProgress>(0);
			firstSkipButton.navigation.down = firstItemButton.button.gameObject;
			firstItemButton.button.navigation.up = firstSkipButton.gameObject;
		}
	}

	private void AddItemSetItems(ItemSet itemSet)
	{
		Item[] items = itemSet.items;
		
		for (int i = 0; i < items.Length; i++)
		{
			Item item = items[i];
			
			// Unavailable items, and items with no stars to earn, get no row.
			if (!item.IsAvailable)
			{
				continue;
			}
			
			int itemMaxStars = item.MaxStars;
			
			if (itemMaxStars > 0)
			{
				GUIElement_HubItemProgress itemProgressElem = challenges.itemList.FindElement<GUIElement_HubItemProgress>(c => { return c.Item == item; });
				if( itemProgressElem == null )
				{
					itemProgressElem = challenges.itemList.AddElement<GUIElement_HubItemProgress>();
					itemProgressElem.button.Clicked = this.OnItemButtonClicked;
					itemProgressElem.button.Focused = this.OnChallengesButtonFocused;
					itemProgressElem.button.navigation.left = backButton.gameObject;
				}
				itemProgressElem.Item = item;
			}
		}
	}
	
	private void OnChallengeSkipButtonClicked(GUIButton button)
	{
		GUIElement_HubChallenge challengeElem = challenges.challengeList.FindElement<GUIElement_HubChallenge>(c => { return c.skipButton == button; });
		// Only a challenge that was given a star opens the shop with that star selected.
		if (challengeElem.ChallengeStar)
		{
			GUIScreen_HubShop shopScreen = GUIScreen.Get<GUIScreen_HubShop>();
			shopScreen.SelectItem(challengeElem.ChallengeStar);
			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(shopScreen, "shop", false, false);			
		}
	}

	private void	OnItemButtonClicked(GUIButton button)
	{
		GUIElement_HubItemProgress itemProgressElem = challenges.itemList.FindElement<GUIElement_HubItemProgress>(i => { return i.button == button; });
		
		challenges.transition.Hide();
		
		// Missions open the world map with that mission selected; every other item opens the shop
		// with it selected.
		if (itemProgressElem.Item is Mission)
		{
			GUIScreen_HubMainMissions missionsScreen = GUIScreen.Get<GUIScreen_HubMainMissions>();
			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(missionsScreen, "map", false, false);
			missionsScreen.SelectMission((Mission)itemProgressElem.Item);
		}
		else
		{
			GUIScreen_HubShop shopScreen = GUIScreen.Get<GUIScreen_HubShop>();
			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(shopScreen, "shop", false, false);
			shopScreen.SelectItem(itemProgressElem.Item);
		}
	}

	private void OnChallengesButtonFocused(GUIButton button, bool focused)
	{
		if (focused && challenges.transition.IsShowing)
		{
			// Remembered only while the challenges panel is open.
			m_lastFocusedChallengesButton = button;
		}
	}

	private void SetupProgress()
	{
		// N0 prints with digit grouping and no decimals, for example 12345 as 12,345 in a culture
		// that uses commas.
		progress.coinCountLabel.text = SaveGameManager.Coins.ToString("N0");
		progress.rankLabel.text = Singleton<RankManager>.Instance.CurrentRank.ToString();
		GUIUtils.SetTerm(progress.rankNameLabel, Singleton<RankManager>.Instance.CurrentRankDescriptor.name);
		progress.starCount.Setup(ChallengeManager.Instance.TotalCurrentStars, ChallengeManager.Instance.TotalMaxStars);
		int totalMissions = Singleton<MissionManager>.Instance.mainMissions.Count;
		// Each medal label reads earned/total main missions, for example 3/12.
		progress.goldMedalsLabel.text = string.Format("{0}/{1}", Singleton<MissionManager>.Instance.GetMedalCount("Medal_Gold").ToString(), totalMissions);
		progress.silverMedalsLabel.text = string.Format("{0}/{1}", Singleton<MissionManager>.Instance.GetMedalCount("Medal_Silver").ToString(), totalMissions);
		progress.bronzeMedalsLabel.text = string.Format("{0}/{1}", Singleton<MissionManager>.Instance.GetMedalCount("Medal_Bronze").ToString(), totalMissions);
		UpdateMaxCombo();

		progress.difficultyWidget.Refresh();
	}

	private void UpdateMaxCombo()
	{
		int maxCombo = Singleton<StuntManager>.Instance.MaxCombo;
		progress.comboMaxLabel.text = maxCombo.ToString();
		
		float fillRatio = Singleton<StuntManager>.Instance.MaxComboFillRatio;
		// Shows one renderer chosen by the fill ratio. With 5 renderers, a ratio of 0.6 gives
		// floor(0.6 × 4) = 2, the third one, and a ratio of 1.0 gives 4, the last one.
		int fillIndex = Mathf.FloorToInt(fillRatio * (progress.comboFillRenderers.Length - 1));
		
		for (int i = 0; i < progress.comboFillRenderers.Length; i++)
		{
			progress.comboFillRenderers[i].enabled = (i == fillIndex);
		}
		
		Difficulty difficulty = Singleton<RankManager>.Instance.CurrentDifficulty;
		// Any difficulty other than Easy uses the hard texture; the add-on object shows only for
		// Hard.
		progress.comboFillRenderers[fillIndex].material.mainTexture = (difficulty == Difficulty.Easy) ? progress.easyComboFillTexture : progress.hardComboFillTexture;
		progress.hardComboAddonObject.SetActive(difficulty == Difficulty.Hard);
	}

	private void OnProgressDifficultyButtonClicked(GUIButton button)
	{
		ResetIdleTime();
		
		// Swaps the progress panel for the difficulty picker and records that progress opened it.
		progress.transition.Hide();
		GUIPiece.Get<GUIPiece_HubChooseDifficulty>().Show();
		m_pressedDifficultyButtonFromSettings = false;
	}

	private void OnChallengesWorldMapButtonClicked(GUIButton button)
	{
		GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(GUIScreen.Get<GUIScreen_HubMainMissions>(), "map", false, false);
	}

	private void OnAccountsIntroOkayButtonClicked(GUIButton button)
	{
		accountsIntroTransition.Hide();
		accountsTransition.Show();
		ShowBackButtonAndSelect(accountList.GetElementAt<GUIElement_HubSettingsAccount>(0).toggleButton.gameObject);
		// Saved to PlayerPrefs, so the intro will not show again and no longer bumps the accounts
		// badge.
		HasSeenAccountsIntro = true;
	}

	/// <summary>
	/// Merges the local player and the friend players into the list, matching by id and reusing
	/// existing elements. It then removes elements no longer present, sorts, resizes and picks
	/// which of the list, loading, error or empty states to show. hasLoaded true skips the loading
	/// state, and resetScroll returns the view to the top.
	/// </summary>
	private void SetupFriends(bool resetScroll, bool hasLoaded)
	{
		List<OnlinePlayer> onlineFriends = new List<OnlinePlayer>();
		onlineFriends.Add(OnlineManager.Instance.Player);
		onlineFriends.AddRange(OnlineManager.Instance.FriendPlayers);

		// The local player is always first in this list, so the element count is at least 1.
		foreach (OnlinePlayer onlineFriend in onlineFriends)
		{
			GUIElement_HubFriendsPlayer playerElem = friends.friendList.FindElement<GUIElement_HubFriendsPlayer>(f => { return f.Player.id == onlineFriend.id; });
			if (!playerElem)
			{
				playerElem = friends.friendList.AddElement<GUIElement_HubFriendsPlayer>();
				playerElem.selectToggleButton.Clicked = this.OnFriendSelectToggleButtonClicked;
				playerElem.selectToggleButton.navigation.left = backButton.gameObject;
				playerElem.removeButton.Clicked = this.OnFriendRemoveButtonClicked;
			}
			playerElem.Setup(onlineFriend);
		}

		// Remove any leftover friends elements
		if (friends.friendList.RemoveAllElements<GUIElement_HubFriendsPlayer>(e => { return onlineFriends.Find(f => { return f.id == e.Player.id; }) == null; }) > 0)
		{
			// If we removed the currently selected element, clear the reference
			if (m_selectedFriend != null && friends.friendList.FindElement<GUIElement_HubFriendsPlayer>(f => { return f == m_selectedFriend; }) == null)
			{
				m_selectedFriend = null;
			}
		}

		// Make sure we don't reset the toggle of the selected element
		if (m_selectedFriend)
		{
			m_selectedFriend.IsSelected = true;
		}

		// Sorting happens before positions are updated so the layout follows the sorted order.
		friends.friendList.SortElements<GUIElement_HubFriendsPlayer>((GUIElement_HubFriendsPlayer a, GUIElement_HubFriendsPlayer b) => { return a.CompareTo(b); });
		friends.friendList.UpdateElementPositions();

		// The header sits above the background by the list's accumulated height plus
		// friendListHeaderOffset; the background is that height plus padding.
		friends.friendListHeader.localPosition = friends.friendListBackground.transform.localPosition + new Vector3(0.0f, (int) friends.friendList.AccumulatedSizeOffset.y + friends.friendListHeaderOffset);
		friends.friendListBackground.height = (int) friends.friendList.AccumulatedSizeOffset.y + friends.friendListBackgroundPadding;

		bool loading = !hasLoaded && (OnlineManager.Instance.IsLoggingIn ||
										OnlineManager.Instance.FindTask<OnlineTask_LookupAccountFriends>() != null ||
										OnlineManager.Instance.FindTask<OnlineTask_LookupFriendsById>() != null);

		// More than one element means at least one friend besides the local player.
		if (friends.friendList.ElementCount > 1)
		{
			friends.friendListTransition.SetVisible(true);
			friends.loadingFriendsTransition.SetVisible(false);
			friends.loadFriendsErrorTransition.SetVisible(false);
			friends.noFriendsTransition.SetVisible(false);
		}
		else
		{
			// When not logged in, the login error explains the empty list; otherwise the last
			// friend-lookup error does. None and InProgress do not count as errors.
			OnlineClient.Result lastError = OnlineManager.Instance.IsLoggedIn ? 
				OnlineManager.Instance.LastFriendLookupError : 
				OnlineManager.Instance.LastLoginError;
			bool hasError = lastError != OnlineClient.Result.None && lastError != OnlineClient.Result.InProgress;
			friends.friendListTransition.SetVisible(false);
			friends.loadingFriendsTransition.SetVisible(loading);
			friends.loadFriendsErrorTransition.SetVisible(!loading && hasError);
			friends.noFriendsTransition.SetVisible(!loading && !hasError);
			if (hasError)
			{
				string errorMessage = GUIUtils.GetTermTranslation(OnlineClient.GetDisplayErrorMessage(lastError));
				GUIUtils.SetTerm(friends.loadFriendsErrorReasonLabel, friends.loadFriendsErrorReasonText, errorMessage);
			}
		}

		// A reset sets the drag amount twice, the second time with the last argument true; both
		// paths then keep the view within bounds.
		if (resetScroll)
		{
			friends.friendListScrollView.SetDragAmount(0.0f, 0.0f, false);
			friends.friendListScrollView.SetDragAmount(0.0f, 0.0f, true);
			friends.friendListScrollView.RestrictWithinBounds(true);
		}
		else
		{
			friends.friendListScrollView.RestrictWithinBounds(true);
		}
	}

	/// <summary>
	/// Login and friend changes rebuild the list only while the friends panel is open, passing
	/// hasLoaded so the loading state is not shown.
	/// </summary>
	private void OnLoggedIn()
	{
		if (friends.transition.IsShowing)
		{
			SetupFriends(false, true);
		}
	}

	private void OnFriendPlayersChanged()
	{
		if (friends.transition.IsShowing)
		{
			SetupFriends(false, true);
		}
	}

	private void OnFriendSelectToggleButtonClicked(GUIButton button)
	{
		ResetIdleTime();
		GUIElement_HubFriendsPlayer friendElement = friends.friendList.FindElement<GUIElement_HubFriendsPlayer>(f => { return f.selectToggleButton == button; });
		// Keeps at most one friend selected: selecting another clears the previous one, and
		// clicking the selected friend toggles it off.
		if (friendElement.IsLocalPlayer)
		{
			// Can't deselect local player
			return;
		}
		if (friendElement != m_selectedFriend && m_selectedFriend != null)
		{
			m_selectedFriend.IsSelected = false;
		}

		friendElement.IsSelected = !friendElement.IsSelected;
		if (friendElement.IsSelected)
		{
			m_selectedFriend = friendElement;
		}
		else
		{
			m_selectedFriend = null;
		}
	}

	private void OnFriendRemoveButtonClicked(GUIButton button)
	{
		ResetIdleTime();
		GUIElement_HubFriendsPlayer friendElement = friends.friendList.FindElement<GUIElement_HubFriendsPlayer>(f => { return f.removeButton == button; });
		// Removes the element, the saved friend and the cached online friend, then closes the gap
		// in the layout.
		friends.friendList.RemoveElement<GUIElement_HubFriendsPlayer>(f => { return f == friendElement; });

		// Don't reselect a removed friend element			
		m_selectedFriend = null;

		// Remove stored online friend
		SaveGameManager.RemoveFriend(friendElement.Player.id);
		OnlineManager.Instance.FriendPlayers.Remove(friendElement.Player);
		friends.friendList.UpdateElementPositions();
	}

	/// <summary>
	/// Same message choice as ShowAccountError, but the list hides with animation, the back button
	/// takes focus and the error is cleared afterwards.
	/// </summary>
	private void OnShowAccountLinkErrorClicked(GUIElement_HubSettingsAccount accountElem)
	{
		ResetIdleTime();
		accountsTransition.Hide();
		if (!string.IsNullOrEmpty(accountElem.Account.LastAuthFailReason))
		{
			GUIUtils.SetTerm(accountErrorLabel, accountErrorAuthFailedString, accountElem.Account.LastAuthFailReason);
		}
		else
		{
			GUIUtils.SetTerm(accountErrorLabel, OnlineClient.GetDisplayErrorMessage(accountElem.Account.LastResult));
		}
		accountErrorTransition.Show();
		UICamera.selectedObject = backButton.gameObject;
		accountElem.Account.ClearError();
	}

	private void OnVersusSubButtonClicked(GUIButton button)
	{
		GUIScreen_HubVersus versusScreen = GUIScreen.Get<GUIScreen_HubVersus>();
		
		// Host and join pick their modes; any other button, namely choose game, picks Choose.
		if (button == versus.hostGameButton)
		{
			versusScreen.SetInitialMode(GUIScreen_HubVersus.DiscoverMode.Host);
		}
		else if (button == versus.joinGameButton)
		{
			versusScreen.SetInitialMode(GUIScreen_HubVersus.DiscoverMode.AutoJoin);
		}
		else
		{
			versusScreen.SetInitialMode(GUIScreen_HubVersus.DiscoverMode.Choose);
		}
		
		GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(versusScreen, "versus", false, false);
	}

	private void HideMainTransitions()
	{
		// Paired with ShowMainTransitions. Hiding also collapses any expansion, hides the Go
		// button and drops the friend selection.
		GUITransitionUtils.HideAll(mainTransitions);
		SetExpandedButton(null);
		GUIPiece.Get<GUIPiece_CommonGoButton>().Hide();
		m_selectedFriend = null;
	}

	private void ShowMainTransitions()
	{
		// Besides showing the hub again, this refocuses the remembered button, restarts the idle
		// countdown and refreshes badges that may have changed while a panel was open.
		GUITransitionUtils.ShowAll(mainTransitions);
		backButtonTransition.Hide();
		GUIPiece.Get<GUIPiece_CommonGoButton>().Show();
		CheckAutoSelectButton();
		ResetIdleTime();
		UpdateNotifications();
	}

	/// <summary>
	/// Expands at most one of settings and profile; null collapses both.
	/// </summary>
	private void SetExpandedButton(GUIButton button)
	{
		settingsButton.IsSelected = (button == settingsButton);
		GUITransitionUtils.SetVisibleAll(settingsExpandedTransitions, (button == settingsButton));
		
		// Settings subscreen
		int countNews = GUIScreen_HubNews.NewNewsCount;
		news.notificationIndicator.Count = countNews;
		
		// The settings badge is zeroed while settings is expanded, since the news button inside
		// then shows the count.
		settingsNotificationIndicator.Count = (button == settingsButton) ? 0 : countNews;

		// Hub profile button
		profileButton.IsSelected = (button == profileButton);
		GUITransitionUtils.SetVisibleAll(profileExpandedTransitions, (button == profileButton));
	}

	private void CheckAutoSelectButton()
	{
		if (m_autoSelectButton)
		{
			// A remembered sub-button first re-expands its parent panel, so the button is visible
			// before it takes focus.
			if (m_autoSelectButton == info.button ||
				m_autoSelectButton == news.button ||
				m_autoSelectButton == languages.button ||
				m_autoSelectButton == generalSettings.button)
			{
				SetExpandedButton(settingsButton);
			}
			else if (m_autoSelectButton == progress.button ||
					m_autoSelectButton == friends.button ||
					m_autoSelectButton == photosButton ||
					m_autoSelectButton == leaderboard.button ||
					m_autoSelectButton == challenges.button)
			{
				SetExpandedButton(profileButton);
			}
			
			UICamera.selectedObject = m_autoSelectButton.gameObject;
			m_autoSelectButton.IsFocused = true;
		}
		
		// Cleared even when nothing was remembered, so each refocus happens once.
		m_autoSelectButton = null;
	}

	/// <summary>
	/// Adds each available item of the set to the bag, or only still-locked ones when lockedOnly is
	/// set. Discounted items go in five times, so a bag of normal A and discounted B draws B five
	/// times in six.
	/// </summary>
	private void AddItemSetItemsToRandomBag(string itemSetName, bool lockedOnly, ref List<Item> items)
	{
		ItemSet shopItemSet = ItemManager.Instance.GetItemSet(itemSetName);
		foreach (Item item in shopItemSet.items)
		{
			if (item.IsAvailable)
			{
				if (!lockedOnly || !item.Unlocked)
				{
					items.Add(item);
					if (item.IsDiscounted)
					{
						// Add 4 of these to represent discount chance
						items.Add(item);
						items.Add(item);
						items.Add(item);
						items.Add(item);
					}
				}
			}
		}
	}

	private void AddItemsToRandomBag(bool lockedOnly, ref List<Item> items)
	{
		AddItemSetItemsToRandomBag("collection", lockedOnly, ref items);
		AddItemSetItemsToRandomBag("costume", lockedOnly, ref items);
		AddItemSetItemsToRandomBag("equipment", lockedOnly, ref items);
		AddItemSetItemsToRandomBag("vehicle", lockedOnly, ref items);
	}

	/// <summary>
	/// Boosters are gathered only once, while their bag is empty; the locked and all-item bags are
	/// rebuilt on every opening, since unlocks and discounts may have changed.
	/// </summary>
	private void PopulateRandomShopItems()
	{
		if (m_randomBoosters.Count == 0)
		{
			AddItemSetItemsToRandomBag("booster", false, ref m_randomBoosters);
		}
		
		m_randomLockedItems.Clear();
		AddItemsToRandomBag(true, ref m_randomLockedItems);
		
		m_randomItems.Clear();
		AddItemsToRandomBag(false, ref m_randomItems);
	}

	/// <summary>
	/// Up to four uniform draws to get something other than the item shown. Returns null for an
	/// empty bag or when every draw repeats it, for example when the bag holds only that item.
	/// </summary>
	private Item TryGetRandomItem(Item currentItem, List<Item> items)
	{
		if (items.Count == 0)
		{
			return null;
		}
		for (int i = 0; i < 4; i++) // Try a few times to avoid continually getting the same item
		{
			Item item = items[UnityEngine.Random.Range(0, items.Count)];
			if (item != currentItem)
			{
				return item;
			}
		}
		return null;
	}

	private Item GetNextShopItem(Item currentItem)
	{
		Item newItem = null;
		// Boosters are drawn with shopItemBoosterChance (10% by default), and locked items
		// otherwise. If that draw fails, the draw falls back to all available items, and then to
		// the item shown, so the cycler asks again later.
		if (UnityEngine.Random.value <= shopItemBoosterChance)
		{
			newItem = TryGetRandomItem(currentItem, m_randomBoosters);
		}
		else
		{
			newItem = TryGetRandomItem(currentItem, m_randomLockedItems);
		}
		if (!newItem)
		{
			newItem = TryGetRandomItem(currentItem, m_randomItems);
		}
		return newItem ? newItem : currentItem;
	}

	/// <summary>
	/// Gathers available, still-locked missions that are new or discounted; discounted ones go in
	/// five times.
	/// </summary>
	private void PopulateRandomWorldMapMissions()
	{
		m_randomMissions.Clear();
		foreach (Mission mission in Singleton<MissionManager>.Instance.mainMissions)
		{
			if( mission.IsAvailable && !mission.Unlocked ) 
			{
				if (mission.IsNew || mission.IsDiscounted)
				{
					m_randomMissions.Add(mission);
					
					if (mission.IsDiscounted)
					{
						// Add 4 of these to represent discount chance
						m_randomMissions.Add(mission);
						m_randomMissions.Add(mission);
						m_randomMissions.Add(mission);
						m_randomMissions.Add(mission);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Alternates with the current main mission: the first call, and any call while another mission
	/// is shown, returns it. A call while it is shown returns a random weighted mission, or the
	/// current mission again if none is found, which the cycler treats as no change.
	/// </summary>
	private Item GetNextWorldMapMission(Item currentItem)
	{
		if (currentItem == null || currentItem != Singleton<MissionManager>.Instance.CurrentMainMission)
		{
			return Singleton<MissionManager>.Instance.CurrentMainMission;
		}
		
		if (m_randomMissions.Count > 0)
		{
			Item newItem = TryGetRandomItem(currentItem, m_randomMissions);
			if (newItem)
			{
				return newItem;
			}
		}
		
		// If we can't find anything then just return to current mission.
		return Singleton<MissionManager>.Instance.CurrentMainMission;
	}

	/// <summary>
	/// First shows an item at once with its sale or new badge and waits for the initial delay plus
	/// one cycle. It then loops forever: fetch the next item, slide the old icon out, slide the new
	/// one in, update the badges and wait a cycle. The loop only ends through StopAllCoroutines in
	/// OnClosing.
	/// </summary>
	private IEnumerator AnimateItemCycler(ItemCycler itemCycler, ItemCyclerGetItemDelegate getItem)
	{
		itemCycler.newTransition.SnapHide();
		itemCycler.saleTransition.SnapHide();
		
		Item item = getItem(null);
		Item nextItem = null;
		
		// Old tweens are cancelled before the icon is placed, so none can move it away from
		// showPos.
		Go.killAllTweensWithTarget(itemCycler.iconSprite.transform);
		Go.killAllTweensWithTarget(itemCycler.iconSprite);
		
		itemCycler.iconSprite.spriteName = item.iconName;
		itemCycler.iconSprite.alpha = 1.0f;
		itemCycler.iconSprite.transform.localPosition = itemCycler.showPos;
		
		bool isDiscounted = item.IsDiscounted;
		itemCycler.saleTransition.SetVisible(isDiscounted, true);
		itemCycler.newTransition.SetVisible(!isDiscounted && item.IsNew, true);	
		
		yield return new WaitForSeconds(itemCycler.initialDelay + itemCycler.cycleDuration);
		
		while (true)
		{
			// Getting back the same item means nothing new is available yet, so the cycler checks
			// again each second without animating.
			nextItem = getItem(item);
			if (nextItem == item)
			{
				// for some reason we can not get the next item now, but might later (i.e. daily missions)
				yield return new WaitForSeconds(1);
				continue;
			}

			if (item)
			{
				itemCycler.newTransition.Hide();
				itemCycler.saleTransition.Hide();
				
				// Tween out
				Go.to(itemCycler.iconSprite, itemCycler.transitionDuration, new GoTweenConfig().floatProp("alpha", 0.0f).setEaseType(itemCycler.transitionEaseInType));
				// Only the position tween is awaited; the fade runs for the same duration
				// alongside it.
				GoTween hideTween = Go.to(itemCycler.iconSprite.transform, itemCycler.transitionDuration, 
					new GoTweenConfig().localPosition(itemCycler.showPos + new Vector3(-itemCycler.transitionOffset, 0.0f)).setEaseType(itemCycler.transitionEaseOutType));
				
				yield return StartCoroutine(hideTween.waitForCompletion());
			}
			
			// Set new mission
			item = nextItem;
			itemCycler.iconSprite.spriteName = item.iconName;
			
			// The tweens are cleared again before the icon jumps to its entry point off to the
			// right.
			Go.killAllTweensWithTarget(itemCycler.iconSprite.transform);
			Go.killAllTweensWithTarget(itemCycler.iconSprite);
			
			itemCycler.iconSprite.alpha = 0.0f;
			itemCycler.iconSprite.transform.localPosition = itemCycler.showPos + new Vector3(itemCycler.transitionOffset, 0.0f);
			
			// Tween in
			Go.to(itemCycler.iconSprite, itemCycler.transitionDuration, new GoTweenConfig().floatProp("alpha", 1.0f).setEaseType(itemCycler.transitionEaseInType));
			GoTween showTween = Go.to(itemCycler.iconSprite.transform, itemCycler.transitionDuration, new GoTweenConfig().localPosition(itemCycler.showPos).setEaseType(itemCycler.transitionEaseInType));
			
			yield return StartCoroutine(showTween.waitForCompletion());
			
			// The sale badge wins over the new badge, so at most one shows.
			isDiscounted = item.IsDiscounted;
			itemCycler.saleTransition.SetVisible(isDiscounted);
			itemCycler.newTransition.SetVisible(!isDiscounted && item.IsNew);
			
			yield return new WaitForSeconds(itemCycler.cycleDuration);
		}
	}

	/// <summary>
	/// Given the item shown, or null for the first call, returns the next item. Returning the same
	/// item tells the cycler nothing has changed.
	/// </summary>
	public delegate Item ItemCyclerGetItemDelegate(Item previousItem);
}
