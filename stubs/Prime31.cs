// Stand-in for the Prime31 Facebook plug-in and for Facebook sign-in itself (a sign-in service is
// not rebuilt). A login waits for the user's answer, which the program running the game hands over
// through FacebookSignIn: accept, cancel or fail. The profile and friends come from FacebookSignIn.
// Not Prime31's code.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public enum FacebookSessionLoginBehavior { NativeOnly }

	public class P31Error
	{
		public string message;
		public int code;
	}

	public class FacebookPlace
	{
		public string name;
	}

	public class FacebookMeResult
	{
		public string id;
		public string name;
		public string gender;
		public int timezone;
		public FacebookPlace location;
		public FacebookPlace hometown;
		public string locale;
		public bool verified;
	}

	public class FacebookFriend
	{
		public string id;
	}

	public class FacebookFriendsResult
	{
		public List<FacebookFriend> data = new List<FacebookFriend>();
	}

	public static class FacebookManager
	{
		public static Action sessionOpenedEvent;
		public static Action<P31Error> loginFailedEvent;
		public static Action<P31Error> graphRequestFailedEvent;
	}

	public static class FacebookAndroid
	{
		public static void setSessionLoginBehavior(FacebookSessionLoginBehavior behavior) { }
	}

	public static class FacebookCombo
	{
		public static void init() { }
		public static bool isSessionValid() { return FacebookSignIn.s_accessToken != null; }
		public static string getAccessToken() { return FacebookSignIn.s_accessToken ?? string.Empty; }
		public static void logout() { FacebookSignIn.s_accessToken = null; }

		/// <summary>Opens the login dialog; the user's answer comes later.</summary>
		public static void loginWithReadPermissions(string[] permissions) { FacebookSignIn.IsDialogOpen = true; }
	}

	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		public void getMe(Action<string, FacebookMeResult> completionHandler)
		{
			if (!FacebookCombo.isSessionValid()) completionHandler("not logged in", null);
			else if (!string.IsNullOrEmpty(FacebookSignIn.RequestError)) completionHandler(FacebookSignIn.RequestError, null);
			else completionHandler(null, FacebookSignIn.Profile);
		}

		public void getFriends(Action<string, FacebookFriendsResult> completionHandler)
		{
			if (!FacebookCombo.isSessionValid()) { completionHandler("not logged in", null); return; }
			if (!string.IsNullOrEmpty(FacebookSignIn.FriendsError)) { completionHandler(FacebookSignIn.FriendsError, null); return; }
			FacebookFriendsResult result = new FacebookFriendsResult();
			foreach (string id in FacebookSignIn.FriendIds) result.data.Add(new FacebookFriend { id = id });
			completionHandler(null, result);
		}
	}

	/// <summary>The user and Facebook's side of a sign-in, set by the program that runs the game.</summary>
	public static class FacebookSignIn
	{
		internal static string s_accessToken;

		public static bool IsDialogOpen { get; internal set; }
		public static FacebookMeResult Profile = new FacebookMeResult();
		public static List<string> FriendIds = new List<string>();
		/// <summary>When set, the profile request fails with this error.</summary>
		public static string RequestError;
		/// <summary>When set, the friends request fails with this error.</summary>
		public static string FriendsError;

		public static void Accept()
		{
			if (!IsDialogOpen) return;
			IsDialogOpen = false;
			s_accessToken = "token-" + Profile.id;
			if (FacebookManager.sessionOpenedEvent != null) FacebookManager.sessionOpenedEvent();
		}

		public static void Cancel() { Fail("CANCELED"); }

		public static void Fail(string message)
		{
			if (!IsDialogOpen) return;
			IsDialogOpen = false;
			if (FacebookManager.loginFailedEvent != null) FacebookManager.loginFailedEvent(new P31Error { message = message, code = 1 });
		}

		/// <summary>The session ends on Facebook's side, without telling the app.</summary>
		public static void Expire() { s_accessToken = null; }

		/// <summary>A graph request fails, for example because the session was ended on Facebook.</summary>
		public static void FailGraphRequest(string message)
		{
			Expire();
			if (FacebookManager.graphRequestFailedEvent != null) FacebookManager.graphRequestFailedEvent(new P31Error { message = message, code = 190 });
		}

		public static void Reset()
		{
			s_accessToken = null;
			IsDialogOpen = false;
			RequestError = FriendsError = null;
			FacebookManager.sessionOpenedEvent = null;
			FacebookManager.loginFailedEvent = null;
			FacebookManager.graphRequestFailedEvent = null;
		}
	}
}
