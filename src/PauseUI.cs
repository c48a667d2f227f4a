/*
 * Pause panel. Each time it is enabled, it shows the fade and copies the saved audio settings into
 * its switches. Resume sets timeScale back to 1 and the game state to playing. Each audio setter
 * saves the choice before switching the player on or off.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour {
	public GameObject fade;
	public SwitchCtl soundCtl;
	public SwitchCtl bgmCtl;

	void OnEnable(){
		fade.SetActive (true);
		soundCtl.IsOn = AudioSetting.SoundOn;
		bgmCtl.IsOn = AudioSetting.BGMOn;
	}

	public void onBtnResume(){
		SoundPlayer.sound.click ();
		Time.timeScale = 1;
		fade.SetActive (false);
		gameObject.SetActive (false);
		GameController.game.gameState = GameState.playing;
	}

	public void onBtnRestart(){
		SoundPlayer.sound.click ();
		GameController.game.reStart ();
	}

	public void onBtnMenu(){
		SoundPlayer.sound.click ();
		ButtonActionController.click.SelectMap (GlobalInfo.currentMode);
	}

	public void setBGMOn(bool open){
		SoundPlayer.sound.click ();
		AudioSetting.BGMOn = open;
		if (open) {
			BackGroundMusic.player.MusicON();
		} else {
			BackGroundMusic.player.MusicOFF();
		}
	}

	public void setSoundOn(bool open){
		SoundPlayer.sound.click ();
		AudioSetting.SoundOn = open;
		if (open) {
			SoundPlayer.sound.SoundOn();
		} else {
			SoundPlayer.sound.SoundOff();
		}
	}
}
