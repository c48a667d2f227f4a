/*
 * Drives the music and sound toggle buttons. On start it applies the stored AudioSetting flags to
 * the button images and to the music and effect players. Each press flips one flag, swaps that
 * button's image and mutes or unmutes the matching player.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundMusicButtonCtroller : MonoBehaviour {
	
	public Image SoundBtnImg;
	public Image MusicBtnImg;
	public Sprite musicOnPic;
	public Sprite musicOffPic;
	public Sprite soundOnPic;
	public Sprite soundOffPic;

	void Start () {
		SetButtonState();
	}

	private void SetButtonState()
	{

		// The null checks let one component serve a screen with only one of the two buttons. The
		// press handlers do not check.
		if(MusicBtnImg != null)
		{
			if(AudioSetting.BGMOn)
			{
				MusicBtnImg.overrideSprite = musicOnPic;
				BackGroundMusic.player.MusicON();
			}
			else
			{
				MusicBtnImg.overrideSprite = musicOffPic;
				BackGroundMusic.player.MusicOFF();
			}
		}
		
		if(SoundBtnImg != null)
		{
			if(AudioSetting.SoundOn)
			{
				SoundBtnImg.overrideSprite = soundOnPic;
				SoundPlayer.sound.SoundOn();
			}
			else
			{
				SoundBtnImg.overrideSprite = soundOffPic;
				SoundPlayer.sound.SoundOff();
			}
		}
	}



	public void onBtnMusic()
	{
		if(AudioSetting.BGMOn)
		{
			MusicBtnImg.overrideSprite = musicOffPic;
			AudioSetting.BGMOn = false;
			BackGroundMusic.player.MusicOFF();
		}
		else
		{
			MusicBtnImg.overrideSprite = musicOnPic;
			AudioSetting.BGMOn = true;
			BackGroundMusic.player.MusicON();
		}

		SoundPlayer.sound.click();
	}

	public void onBtnSound()
	{
		if(AudioSetting.SoundOn)
		{
			AudioSetting.SoundOn = false;
			SoundBtnImg.overrideSprite = soundOffPic;
			SoundPlayer.sound.SoundOff();
		}
		else
		{
			AudioSetting.SoundOn = true;
			SoundBtnImg.overrideSprite = soundOnPic;
			SoundPlayer.sound.SoundOn();
		}
		
		// The click plays after the change, so turning sound off silences this click and turning
		// it on makes it heard.
		SoundPlayer.sound.click();
	}
}
