/*
 * Turns UI button presses into scene changes. Each public handler plays the click sound and sets
 * Time.timeScale back to 1, so a paused game runs again. Where the next scene needs it, the
 * handler records the game mode and level in GlobalInfo before LoadWaiting loads that scene. One
 * instance is kept alive across scene loads.
 */
using UnityEngine;

public class ButtonActionController : MonoBehaviour {

    public static ButtonActionController click = null;

    /// <summary>
    /// The first instance keeps its object alive across loads and becomes the shared one; any later
    /// copy destroys its own object.
    /// </summary>
    private void Awake()
    {
        if (click == null)
        {
            DontDestroyOnLoad(gameObject);
            click = this;
        }
        else if (click != this)
        {
            Destroy(gameObject);
        }
    }

	public void StageScene(LevelInfo li)
	{
		SoundPlayer.sound.click();
		Time.timeScale = 1f;
		GlobalInfo.currentMode = GameMode.Stage;
		GlobalInfo.currentLevel = li;
		
		goNextScene(SceneName.play);
	}
	
	public void EndlessScene()
	{
		SoundPlayer.sound.click();
		Time.timeScale = 1f;
		GlobalInfo.currentMode = GameMode.Endless;
		
		// Endless play uses a fixed level with id 1, and its high score is the endless record from
		// PlayerUtils.
		LevelInfo li = new LevelInfo();
		li.id = 1;
		li.Name = "1";
		PlayerUtils pu = new PlayerUtils();
		li.HightScore = pu.getEndlessHightScore();
		
		GlobalInfo.currentLevel = li;
		
		goNextScene(SceneName.play);
	}
	
	public void MapScene()
	{
		SoundPlayer.sound.click();
		Time.timeScale = 1f;

		goNextScene(SceneName.map);
	}
	
	public void SelectMap(GameMode mode)
	{
		SoundPlayer.sound.click();
		Time.timeScale = 1f;

		// Any mode other than Stage goes through HomeScene, which repeats the click and the time
		// reset.
		if(mode == GameMode.Stage)
			goNextScene(SceneName.map);
		else
			HomeScene();
	}
	
	public void HomeScene()
	{
		SoundPlayer.sound.click();
		Time.timeScale = 1f;

		goNextScene(SceneName.home);
	}
	
	private void goNextScene(string nextScene)
	{
		LoadWaiting.LoadScene(nextScene);
	}
}
