/*
 * Handles the in-game item buttons. Hammer and boom behave as a toggle group: the pressed button
 * is highlighted by enabling its Image, and pressing it again clears the highlight. A press also
 * notifies MessageCenter and puts InputManager into the matching wait state for the hammer or the
 * boom. When the item count is zero, the shop opens instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUI : MonoBehaviour {

	public ShopUI shopUI;

	public Button btnHammer;
	public Button btnBoom;
	public Button btnRevive;
	public Button btnShop;

	private Button selectedButton;
	private void Start(){
		btnHammer.gameObject.SetActive (false);
		btnBoom.gameObject.SetActive (false);
		btnRevive.gameObject.SetActive (false);
		btnShop.gameObject.SetActive (false);
	}

	private void setBtnActive(Button btn,bool active){
		if (btn == null) {
			return;		
		}
		btn.GetComponent<Image>().enabled = active;
	}

	/// <summary>
	/// Example: with hammer selected, pressing boom unhighlights hammer and highlights and stores
	/// boom. Pressing hammer again while it is selected unhighlights it and clears the selection.
	/// Passing null clears any selection.
	/// </summary>
	private void changeSelectedButton(Button btn){
		if (selectedButton != null) {
			setBtnActive(selectedButton,false);
			if(selectedButton == btn){
				selectedButton = null;
				return;
			}
		}
		if (btn != null) {
			setBtnActive(btn,true);
			selectedButton = btn;
		} else {
			selectedButton = null;
		}
	}

	public void setNoBtnSelected(){
		changeSelectedButton (null);
	}

	public void onBtnHammer(){
		SoundPlayer.sound.click ();
		if (ProductManager.pm.HammerCount > 0) {
			changeSelectedButton(btnHammer);

			MessageCenter.mc.notify(MessageCenter.Evt_UseHammer);
			InputManager.instance.state = InputManager.ActionState.WaitHammerHit;
		} else {
			// Passing false marks the shop as opened directly, so closing it hides the fade and
			// resumes play.
			onBtnShop(false);
		}
	}

	public void onBtnBoom(){
		SoundPlayer.sound.click ();
		if (ProductManager.pm.BoomCount > 0) {
			changeSelectedButton(btnBoom);
			MessageCenter.mc.notify(MessageCenter.Evt_UseBoom);

			InputManager.instance.state = InputManager.ActionState.WaitBoom;
		} else {
			onBtnShop(false);
		}
	}

	public void onBtnLife(){
		SoundPlayer.sound.click ();
		if (ProductManager.pm.LifeCount > 0) {
			// The life is spent before the board revives.
			ProductManager.pm.LifeCount--;
			GameController.game.board.revive();
		} else {
			onBtnShop(false);
		}
	}

	public void onBtnShop(bool existUI){
		if (!existUI) {
			SoundPlayer.sound.click();
		}
		shopUI.show (existUI);
	}

	public void onBtnPause(){
		SoundPlayer.sound.click ();
		GameController.game.showPauseUI ();
	}
}
