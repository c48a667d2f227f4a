/*
 * Shows each item's count, with the count badge visible only when the count is above zero and the
 * buy image shown in its place otherwise; for example, 0 hammers hides the badge and enables the
 * buy image. refreshText runs at Start and again after RenbeLix grants a purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductUI : MonoBehaviour {

	public GameObject goHammerCount;
	public GameObject goBoomCount;
	public GameObject goLifeCount;

	public Text txtHammerCount;
	public Text txtBoomCount;
	public Text txtLifeCount;

	public Image imgHammerBuy;
	public Image imgBoomBuy;
	public Image imgLifeBuy;

	private void Start(){
		refreshText ();
	}

	public void refreshText(){
		int hammerCount = ProductManager.pm.HammerCount;
		txtHammerCount.text = hammerCount.ToString();
		bool hammerActive = hammerCount > 0;
		goHammerCount.SetActive (hammerActive);
		imgHammerBuy.enabled = !hammerActive;

		int boomCount = ProductManager.pm.BoomCount;
		txtBoomCount.text = boomCount.ToString ();
		bool boomActive = boomCount > 0;
		goBoomCount.SetActive (boomActive);
		imgBoomBuy.enabled = !boomActive;

		int lifeCount = ProductManager.pm.LifeCount;
		txtLifeCount.text = lifeCount.ToString ();
		bool lifeActive = lifeCount > 0;
		goLifeCount.SetActive (lifeActive);
		imgLifeBuy.enabled = !lifeActive;
	}
}
