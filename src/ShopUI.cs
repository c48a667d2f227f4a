/*
 * Opens over the board by showing the fade and setting the game state to pause. RenbeLix fills in
 * its price labels once store setup finishes. The fromOtherUI flag, taken from show, decides
 * whether close also hides the fade and returns the state to playing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop panel. Pauses the game while it is open and forwards buy buttons to RenbeLix.
/// </summary>
public class ShopUI : MonoBehaviour {
	public GameObject fade;
	private bool fromOtherUI;
	public Text boomTitle;
	public Text boomPrice;
	public Text hammerTitle;
	public Text hammerPrice;
	public Text lifeTitle;
	public Text lifePrice;
	private RenbeLix manager;

	void Awake(){
		// RenbeLix must be on the same GameObject.
		manager = GetComponent <RenbeLix>();
	}

	public void show(bool existUI){
		fromOtherUI = existUI;
		fade.SetActive (true);
		GameController.game.gameState = GameState.pause;
		gameObject.SetActive (true);
	}

	public void close(){
		// When opened from another panel, that panel keeps the fade and the paused state. MainUI
		// passes false, so closing the shop it opened resumes play.
		if (!fromOtherUI) {
			fade.SetActive(false);
			GameController.game.gameState = GameState.playing;
		}
		gameObject.SetActive (false);
	}

	public void onBtnClose(){
		SoundPlayer.sound.click ();
		close ();
	}

	public void onBtnByHammer(){
		SoundPlayer.sound.click ();
		manager.buyHammer ();
	}

	public void onBtnBuyBoom(){
		SoundPlayer.sound.click ();
		manager.buyBoom ();
	}

	public void onBtnBuyLife(){
		SoundPlayer.sound.click ();
		manager.buyLife ();
	}

	public void setBoomString(string title,string price){
		boomTitle.text = title;
		boomPrice.text = price;
	}

	public void setHammerString(string title,string price){
		hammerTitle.text = title;
		hammerPrice.text = price;
	}

	public void setLifeString(string title,string price){
		lifeTitle.text = title;
		lifePrice.text = price;
	}

}
