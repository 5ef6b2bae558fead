/*
 * Stores the automatic-photo opt-out in PlayerPrefs as 1 or 0, and an unset key reads as false.
 */
using UnityEngine;

public class TrickShotManager : Singleton<TrickShotManager>
{
	public bool DisableAutomaticPhotos
	{
		get { return PlayerPrefs.GetInt("disable_automatic_photos") != 0; }
		set { PlayerPrefs.SetInt("disable_automatic_photos", value ? 1 : 0); }
	}
}
