using UnityEngine;

public static class PlatformUtils
{
	// Android TV reports itself as a console rather than a handheld device.
	public static bool IsAndroidTV()
	{
		return Application.platform == RuntimePlatform.Android && SystemInfo.deviceType == DeviceType.Console;
	}
}
