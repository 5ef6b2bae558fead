using System.Collections.Generic;
using UnityEngine;
using UnityEngine.iOS;

/// <summary>
/// Deep links from the notifications that the player opened the game from. A link names a hub
/// screen ("map", "shop", "news", "photos", "gift", "versus"), opened as the hub's own button opens
/// it. The platform's kind is made on first use.
/// </summary>
public class NotificationManager
{
	static NotificationManager s_instance;

	Queue<string> m_deepLinks = new Queue<string>();

	public NotificationManager()
	{
	}

	public static NotificationManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = Create();
			}
			return s_instance;
		}
	}

	public static NotificationManager Create()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer ? new NotificationManager_iOS() : new NotificationManager();
	}

	public static bool CanOpenDeepLink()
	{
		for (int i = 0; i < NotificationServices.localNotificationCount; i++)
		{
			string deepLink;
			if (NotificationServices.GetLocalNotification(i).userInfo.TryGetValue("deeplink", out deepLink))
			{
				Instance.m_deepLinks.Enqueue(deepLink);
			}
		}
		NotificationServices.ClearLocalNotifications();
		return Instance.m_deepLinks.Count > 0;
	}

	public static void OpenNextDeepLink()
	{
		string deepLink = Instance.m_deepLinks.Dequeue();
		GUIScreen screen = null;
		switch (deepLink)
		{
			case "map": screen = GUIScreen.Get<GUIScreen_HubMainMissions>(); break;
			case "shop": screen = GUIScreen.Get<GUIScreen_HubShop>(); break;
			case "news": screen = GUIScreen.Get<GUIScreen_HubNews>(); break;
			case "photos": screen = GUIScreen.Get<GUIScreen_HubPhotos>(); break;
			case "gift":
				GUIScreen_HubGift giftScreen = GUIScreen.Get<GUIScreen_HubGift>();
				giftScreen.SetZoneId(GUIScreen.Get<GUIScreen_Title>().adZoneId);
				screen = giftScreen;
				break;
			case "versus":
				GUIScreen_HubVersus versusScreen = GUIScreen.Get<GUIScreen_HubVersus>();
				versusScreen.SetInitialMode(GUIScreen_HubVersus.DiscoverMode.Choose);
				screen = versusScreen;
				break;
		}
		if (screen)
		{
			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(screen, deepLink, false, false);
		}
	}
}
