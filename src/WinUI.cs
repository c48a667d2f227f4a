using UnityEngine;
using UnityEngine.UI;

public class WinUI : MonoBehaviour {
	public Text txtLevel;
	public Text txtLeastStep;
	public Text txtStep;
	Animator anim;
	// Use this for initialization
	void Awake () {
		anim = GetComponent<Animator>();
	}
	
	public void show(int step) {
		if(GlobalInfo.currentMode != GameMode.Stage) {
			return;
		}
		gameObject.SetActive(true);
		anim.Play("winSplash");
		SoundPlayer.sound.win ();
		PlayerUtils plutil = new PlayerUtils ();
		int oldStep = GlobalInfo.currentLevel.Step;
		//update min step
		if (step<oldStep) {
			oldStep = step;
			GlobalInfo.currentLevel.Step = step;
		}
		txtLevel.text = GlobalInfo.currentLevel.Name;
		//update star
		GlobalInfo.currentLevel.Stars = 1;
		//update level info and save
		int idx = GlobalInfo.currentLevel.id-1;
		// Written back before saving so the saved list holds the new best step.
		LevelListLoader.data [idx] = GlobalInfo.currentLevel;
		plutil.Save (LevelListLoader.data);
		//save current level
		int cur = plutil.getCurrentLevel ();
		// Ids start at 1, so idx + 2 is the next level's id: clearing id 3 gives idx 2 and saves
		// 4. The saved level only ever rises.
		if (cur < idx + 2) {
				plutil.saveCurrentLevel (idx + 2);
		}
		
		txtLeastStep.text = oldStep.ToString ();
		txtStep.text = step.ToString ();
	}
	
	public void menu() {
		SoundPlayer.sound.click ();
		ButtonActionController.click.SelectMap (GlobalInfo.currentMode);
	}
	
	public void rePlay() {
		SoundPlayer.sound.click ();
		GameController.game.reStart ();
	}
	
	public void next() {
		SoundPlayer.sound.click ();
		gameObject.SetActive(false);
		if(GlobalInfo.currentMode == GameMode.Stage) {
			// Because ids start at 1, indexing data by this id gives the following level; id 3
			// reads data[3], which is level 4. After the last level the level list opens.
			int nextLevelid = GlobalInfo.currentLevel.id;
			if (nextLevelid >= LevelListLoader.data.Count) {
				ButtonActionController.click.SelectMap(GlobalInfo.currentMode);
				return;
			}
			GlobalInfo.currentLevel = LevelListLoader.data[nextLevelid];
			ButtonActionController.click.StageScene(GlobalInfo.currentLevel);
		}
	}
}
