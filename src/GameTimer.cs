/*
 * Counts down the stage time while the game is playing and shows the remainder as a fill bar; when
 * it runs out the state becomes lose and the updater is turned off.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTimer : MonoBehaviour {

	public static GameTimer timer;
	public TimerUpdate updater;

	public Image timeBar;

	public float gameTime = GlobalInfo.StageTime;
	private float fullTime;

	// Use this for initialization
	void Start () 
	{
		timer = this;
		fullTime = gameTime;
	}

	public void setUpdateEnable(bool b)
	{
		// Endless mode keeps the updater off whatever b is.
		if (b && GlobalInfo.currentMode == GameMode.Stage) {
			updater.enabled = true;
		} else {
			updater.enabled = false;
		}
	}
	
	public void tick()
	{
		if (gameTime > 0 && GameController.game.gameState == GameState.playing) {
			gameTime -= Time.deltaTime;
			timeBarProcess (gameTime);
		} else  if (GameController.game.gameState == GameState.playing){
			GameController.game.gameState = GameState.lose;
			gameTime = 0;
			updater.enabled = false;
		}
	}

	private void timeBarProcess(float time)
	{
		// The bar is the share left of the time the stage started with.
		float percent = time / fullTime;
		// E.g. 30 of 60 seconds left gives a half-filled bar.
		timeBar.fillAmount = percent;
	}
}
