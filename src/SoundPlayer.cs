/*
 * Plays one-shot sound effects through a single AudioSource kept across scene loads. Each public
 * method picks one clip assigned in the inspector. SoundOn and SoundOff mute or unmute the source,
 * which silences or restores every clip at once.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour {

	public static SoundPlayer sound = null;	//静态instance;
	private AudioSource audioSource;

	public AudioClip clickClip;
	public AudioClip beganDragClip;

	public AudioClip[] canNotPutClip;
	public AudioClip[] putClip;
	public AudioClip dispelClip;

	public AudioClip winClip;
	public AudioClip loseClip;
	
	public AudioClip buySuccessClip;
    public AudioClip boomExplosionClip;
    public AudioClip hammerHitClip;
    public AudioClip reviveClip;

    public AudioClip propFailClip;

    void Awake()
	{
		if (sound == null)
		{
			// Only the kept instance fetches the AudioSource, which must sit on the same object.
			audioSource = GetComponent<AudioSource>();
			DontDestroyOnLoad(gameObject);
			sound = this;
		}
		else if (sound != this)
		{
			Destroy(gameObject);
		}
	}
	
	private void play(AudioClip clip)
	{
		// PlayOneShot lets clips overlap instead of cutting each other off.
		audioSource.PlayOneShot(clip);
	}

	public void SoundOn()
	{
		audioSource.mute = false;
	}

	public void SoundOff()
	{
		audioSource.mute = true;
	}

	public void click()
	{
		play(clickClip);
	}

	public void beganDrag()
	{
		play(beganDragClip);
	}
	
	public void canNotPut_1()
	{
		// canNotPutClip and putClip need at least two entries for the _2 methods.
		play(canNotPutClip[0]);
	}
	
	public void canNotPut_2()
	{
		play(canNotPutClip[1]);
	}
	
	public void put_1()
	{
		play(putClip[0]);
	}

    public void put_2()
    {
        play(putClip[1]);
    }

	public void dispel()
	{
		play(dispelClip);
	}

	public void buySuccess()
	{
		play(buySuccessClip);
	}

    public void boom()
    {
        play(boomExplosionClip);
    }

    public void hammerHit()
    {
        play(hammerHitClip);
    }

	public void win()
	{
		play(winClip);
	}

	public void lose()
	{
		play(loseClip);
	}
    
    public void revive()
    {
        play(reviveClip);
    }

    public void propFail()
    {
        play(propFailClip);
    }
}
