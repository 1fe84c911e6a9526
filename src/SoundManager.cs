/*
 * Keeps the sound-effect and music switches, stores them in PlayerPrefs as 1 or 0, and caches each
 * in a static field so later reads skip PlayerPrefs. The play, stop and pause helpers check the
 * matching switch and the object's audio source before touching it. Everything is static, so
 * callers need no reference. Awake clears both caches back to unknown on the first instance, so
 * the first read after that reloads from PlayerPrefs.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;


	#region Boolean Values

	/// <summary>
	/// Cache states: unknown means PlayerPrefs has not been read into the cache yet.
	/// </summary>
	private const int UNKNOWN		= 0;
	private const int SOUND_ON		= 1;
	private const int SOUND_OFF		= 2;

	private static int soundfxValue;
	private static int musicValue;

	#endregion

	/// <summary>
	/// On awake assign static reference to this object.
	/// </summary>
	void Awake()
	{
		if (!instance)
		{
			instance = this;

			// Resetting here makes the next SoundFX or GetMusic call read PlayerPrefs again.
			soundfxValue = UNKNOWN;
			musicValue = UNKNOWN;
		}
	}

	/// <summary>
	/// Plays the sound effect on an object if sound effects are enabled.
	/// </summary>
	/// <param name="obj">The object to play the SFX on.</param>
	public static void PlaySoundFX(GameObject obj)
	{
		// Play the sound if enabled
		if(obj.audio && SoundFX())
		{
			obj.audio.Play();
		}
	}

	/// <summary>
	/// Stops the sound effect on an object.
	/// </summary>
	/// <param name="obj">The object to stop the SFX on.</param>
	public static void StopSoundFX(GameObject obj)
	{
		// Stop the sound
		if(obj.audio && SoundFX())
		{
			obj.audio.Stop();
		}
	}

	private static string PREF_SOUND_EFFECTS	= "psndfx";

	/// <summary>
	/// Retrieves the state of the sound effects.
	/// </summary>
	public static bool SoundFX()
	{
		// When no stored key exists the result stays true and the cache stays unknown, so sound
		// effects default to on and PlayerPrefs is checked again on the next call.
		bool soundIsOn = true;

		if (soundfxValue == UNKNOWN)
		{
			if (PlayerPrefs.HasKey(PREF_SOUND_EFFECTS))
			{
				soundIsOn = PlayerPrefs.GetInt(PREF_SOUND_EFFECTS) == 1;

				if (soundIsOn)
				{
					soundfxValue = SOUND_ON;
				}
				else
				{
					soundfxValue = SOUND_OFF;
				}
			}
		}
		else if (soundfxValue == SOUND_ON)
		{
			soundIsOn = true;
		}
		else
		{
			soundIsOn = false;
		}

		return soundIsOn;
	}

	/// <summary>
	/// Sets the sound effects to on or off.
	/// </summary>
	/// <param name="on">If set to <c>true</c> sound effects play.</param>
	public static void SetSoundFX(bool on)
	{
		// Writes the stored value and the cache together, so the next read agrees without going
		// back to PlayerPrefs.
		PlayerPrefs.SetInt(PREF_SOUND_EFFECTS, on ? 1 : 0);

		if (on)
		{
			soundfxValue = SOUND_ON;
		}
		else
		{
			soundfxValue = SOUND_OFF;
		}
	}

	private static string PREF_MUSIC		= "pmusic";

	/// <summary>
	/// Plays music if music is enabled.
	/// </summary>
	/// <param name="obj">The object to play the music on.</param>
	public static void PlayMusic(GameObject obj)
	{
		// Play music if enabled
		if(obj.audio && GetMusic() && !obj.audio.isPlaying)
		{
			// Skipped when the track is already playing, so calling this again does not restart it
			// from the beginning.
			obj.audio.Play();
		}
	}

	/// <summary>
	/// Stops the music playing on an object.
	/// </summary>
	/// <param name="obj">The object to stop the music on.</param>
	public static void StopMusic(GameObject obj)
	{
		// Stop the music
		if(obj.audio && GetMusic())
		{
			obj.audio.Stop();
		}
	}

	/// <summary>
	/// Pauses the music playing on an object.
	/// </summary>
	/// <param name="obj">The object to pause the music on.</param>
	public static void PauseMusic(GameObject obj)
	{
		// Pause the music
		if(obj.audio && GetMusic())
		{
			obj.audio.Pause();
		}
	}

	/// <summary>
	/// Retrieves the state of the game music.
	/// </summary>
	public static bool GetMusic()
	{
		// Unlike SoundFX, a missing key is cached as on here, so music defaults to on and
		// PlayerPrefs is read only once.
		bool soundIsOn = true;

		if (musicValue == UNKNOWN)
		{
			if (PlayerPrefs.HasKey(PREF_MUSIC))
			{
				soundIsOn = PlayerPrefs.GetInt(PREF_MUSIC) == 1;
			}

			if (soundIsOn)
			{
				musicValue = SOUND_ON;
			}
			else
			{
				musicValue = SOUND_OFF;
			}
		}
		else if (musicValue == SOUND_ON)
		{
			soundIsOn = true;
		}
		else
		{
			soundIsOn = false;
		}

		return soundIsOn;
	}

	/// <summary>
	/// Sets the music to on or off.
	/// </summary>
	/// <param name="on">If set to <c>true</c> the music is played.</param>
	public static void SetMusic(bool on)
	{
		PlayerPrefs.SetInt(PREF_MUSIC, on ? 1 : 0);

		if (on)
		{
			musicValue = SOUND_ON;
		}
		else
		{
			musicValue = SOUND_OFF;
		}
	}
}
