/*
 * Opens and closes the help panels. Each show call switches on one tip panel and then the root
 * object, and does not hide tips shown before it. close plays the click sound, then switches off
 * all eight tips and the root.
 */
using UnityEngine;

/// <summary>
/// Help tips: one panel per tip, shown over the game until its button closes them.
/// </summary>
public class HelpTipUI : MonoBehaviour {
	public GameObject ruleTip;
	public GameObject lockTip;
	public GameObject dirTip;
	public GameObject ironTip;
	public GameObject iceTip;
	public GameObject hammerTip;
	public GameObject boomTip;
	public GameObject adFailTip;

	private void show(GameObject tip){
		tip.SetActive (true);
		gameObject.SetActive (true);
	}

	public void showRule(){
		show (ruleTip);
	}

	public void showLockTip(){
		show (lockTip);
	}

	public void showDirTip(){
		show (dirTip);
	}

	public void showIronTip(){
		show (ironTip);
	}

	public void showIceTip(){
		show (iceTip);
	}

	public void showHammerTip(){
		show (hammerTip);
	}

	public void showBoomTip(){
		show (boomTip);
	}

	public void showAdFailTip(){
		show (adFailTip);
	}

	public void close(){
		SoundPlayer.sound.click ();
		// The array has to name every tip field; a tip left out would stay active under the hidden
		// root and appear again with the next tip.
		GameObject[] tips = { ruleTip, lockTip, dirTip, ironTip, iceTip, hammerTip, boomTip, adFailTip };
		for (int i = 0; i < tips.Length; i++) {
			tips [i].SetActive (false);
		}
		gameObject.SetActive (false);
	}
}
