/*
 * Keeps the music and sound effect switches in player prefs and starts or stops the single music
 * source to match.
 */
using UnityEngine;

/// <summary>
/// Music and sound effects switches, saved. Switching the music off stops it.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	public AudioSource musicSource = null;

	public bool MusicEnabled
	{
		// A missing key reads as 1, so music is on until the player switches it off.
		get { return PlayerPrefs.GetInt("music_enabled", 1) != 0; }
		set
		{
			PlayerPrefs.SetInt("music_enabled", value ? 1 : 0);
			if (value)
			{
				musicSource.Play();
			}
			else
			{
				musicSource.Stop();
			}
		}
	}

	public bool SFXEnabled
	{
		get { return PlayerPrefs.GetInt("sfx_enabled", 1) != 0; }
		set { PlayerPrefs.SetInt("sfx_enabled", value ? 1 : 0); }
	}

	public void PlayMusic(AudioClip music, bool loop)
	{
		musicSource.clip = music;
		musicSource.loop = loop;
		// The clip is set even while music is off, so turning music back on plays this clip.
		if (MusicEnabled)
		{
			musicSource.Play();
		}
	}
}
