// Stand-in for Unity's platform services: Time, PlayerPrefs, Debug, Application, Screen, SystemInfo,
// Input, AndroidJavaClass (no Android here: it prints the call), the iOS notification services (the
// OS hands over the notification the user opened) and the social platforms' user scope. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Advanced by the frame loop, not by the wall clock.</summary>
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get { return time; } }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }
	public enum DeviceType { Handheld, Console, Desktop }
	public enum LogType { Warning, Log }

	public static class Application
	{
		static string s_persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static event Action quitting;

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

		public static string persistentDataPath
		{
			get { return s_persistentDataPath; }
			set { s_persistentDataPath = value; PlayerPrefs.Reload(); }
		}

		public static void Quit() { if (quitting != null) quitting(); }

		internal static void Log(object message, LogType type)
		{
			if (logMessageReceived != null) logMessageReceived(Convert.ToString(message), string.Empty, type);
			else Console.WriteLine(message);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Application.Log(message, LogType.Log); }
		public static void LogWarning(object message) { Application.Log(message, LogType.Warning); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public static class SystemInfo
	{
		/// <summary>This machine's OS unless a device's is given.</summary>
		public static string operatingSystem { get; set; } = RuntimeInformation.OSDescription;
		public static DeviceType deviceType { get; set; } = DeviceType.Desktop;
	}

	/// <summary>Player prefs kept in a text file in the persistent data folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) s_values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
						}
					}
				}
				return s_values;
			}
		}

		internal static void Reload() { s_values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			var lines = new List<string>();
			foreach (var pair in Values) lines.Add(pair.Key + "\t" + pair.Value.Replace("\n", "\\n"));
			File.WriteAllLines(FilePath, lines);
		}
	}

	public enum KeyCode { Escape, LeftArrow, RightArrow, UpArrow, DownArrow }

	/// <summary>Keys are handed over by the program that runs the frames, for one frame.</summary>
	public static class Input
	{
		static HashSet<KeyCode> s_down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

		/// <summary>The player presses the key this frame; a held key (a repeat) is not down this frame.</summary>
		public static void SetKey(KeyCode key, bool held)
		{
			if (!held) s_down.Add(key);
		}

		internal static void EndFrame() { s_down.Clear(); }
	}

	public class AndroidJavaClass : IDisposable
	{
		string m_className;
		public AndroidJavaClass(string className) { m_className = className; }
		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("[AndroidJavaClass] " + m_className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
		public void Dispose() { }
	}
}

namespace UnityEngine.iOS
{
	public class LocalNotification
	{
		public Dictionary<string, string> userInfo = new Dictionary<string, string>();
	}

	/// <summary>The notifications that the user opened the game from, oldest first.</summary>
	public static class NotificationServices
	{
		static List<LocalNotification> s_notifications = new List<LocalNotification>();

		public static int localNotificationCount { get { return s_notifications.Count; } }
		public static LocalNotification GetLocalNotification(int index) { return s_notifications[index]; }
		public static void ClearLocalNotifications() { s_notifications.Clear(); }

		/// <summary>The OS's part: the user opens a notification.</summary>
		public static void Open(LocalNotification notification) { s_notifications.Add(notification); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum UserScope { Global, FriendsOnly }
}
