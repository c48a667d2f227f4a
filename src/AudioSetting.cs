/*
 * Stores the music and sound on/off switches in PlayerPrefs, writing 0 for on and 1 for off, so a
 * key that was never set reads as on.
 */
using UnityEngine;

public class AudioSetting
{
	private const string Music_Key = "MUSIC";
	private const string Sound_Key = "SOUND";
		
	public static bool BGMOn {
		get {
			return PlayerPrefs.GetInt (Music_Key, 0) == 0;
		}
		set {
			PlayerPrefs.SetInt(Music_Key,value?0:1);
		}
	}

	public static bool SoundOn {
		get {
			return PlayerPrefs.GetInt (Sound_Key, 0) == 0;
		}
		set {
			PlayerPrefs.SetInt(Sound_Key,value?0:1);
		}
	}
}
