using UnityEngine;

/// <summary>
/// The looping background music, one instance kept across scenes.
/// </summary>
public class BackGroundMusic : MonoBehaviour {

	public static BackGroundMusic player = null;
	private AudioSource audioSource;

	void Awake()
	{
		if (player == null)
		{
			audioSource = GetComponent<AudioSource>();
			DontDestroyOnLoad(gameObject);
			player = this;
		}
		else if (player != this)
		{
			Destroy(gameObject);
		}
	}

	void Start()
	{
		// A copy dropped in Awake has no source; the kept one goes on playing.
		if (player == this)
		{
			BG_play();
		}
	}

	/// <summary>
	/// Starts the music unless it already plays; it stays muted while music is switched off.
	/// </summary>
	public void BG_play()
	{
		audioSource.mute = !AudioSetting.BGMOn;
		if (!audioSource.isPlaying)
		{
			audioSource.loop = true;
			audioSource.Play();
		}
	}

	public void MusicON()
	{
		audioSource.mute = false;
	}

	public void MusicOFF()
	{
		audioSource.mute = true;
	}
}
