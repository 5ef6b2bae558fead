/*
 * Stores the high-quality photo setting in PlayerPrefs as 1 or 0, and an unset key reads as false.
 */
using UnityEngine;

public class ScreenshotManager : Singleton<ScreenshotManager>
{
	public bool HighQualityPhotosEnabled
	{
		get { return PlayerPrefs.GetInt("high_quality_photos") != 0; }
		set { PlayerPrefs.SetInt("high_quality_photos", value ? 1 : 0); }
	}
}
