/*
 * Runs one play session from a single static instance. Start resets the score and step model,
 * switches the header between the stage and endless layouts, and then loads the map. step and
 * addScore update the counters and their labels. checkTermination asks ScoreRoleManager for a
 * verdict and opens the win or lose screen; a stage win first unlocks and saves the next level.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour 
{

	/// <summary>
	/// 单例指针之保险措施
	/// </summary>
	public static GameController game;
	/// <summary>
	/// Created once in Awake and reused for every termination check; ScoreRoleManager has no fields
	/// of its own.
	/// </summary>
	private ScoreRoleManager srm;

	public MGameInfo model;

	public GameState gameState;

	public MainUI mainUI;

	public GameObject loseUI;
	public GameObject pauseUI;
	public GameObject winUI;
	public HelpTipUI helpTipUi;
	public MessageBox msgbox;

	public Image normalTitle;
	public Image stageTitle;
	public Text txtLevel;
	public Image imgFen;
	public Image imgBest;
	public Text textFen;
	public Text textBest;
	public Image imgStep;
	public Image imgLeast;
	public Text txtStep;
	public Text txtLeastStep;
	public TextMesh txtLevelID;

	public GameObject normalGo;
	public GameObject stageGo;


	public TPieceBoard board;
	public TPieceBlock[] blocks;//仓库中的方块容器

	//初始化
	void Awake ()
	{
		//防止意外添加的两个GameController变量指向对方
		if (game != this && game != null) {
			// The older instance's whole GameObject is destroyed, so the static field ends up on
			// the newest controller.
			Destroy (game.gameObject);
		}
		//单例指针
		game = this;
		if (srm == null) {
			srm = new ScoreRoleManager ();
		}

	}



	// Use this for initialization
	void Start ()
	{
		BackGroundMusic.player.BG_play ();

		model = new MGameInfo();

		model.currentScore = 0;
		model.step = 0;
		model.alreadyReviveByAD = false;
		textFen.text = "0";

		// The best label starts at the level's stored high score; addScore later raises the label
		// only, not this value or HightScore.
		model.bestScore = GlobalInfo.currentLevel.HightScore;
		textBest.text = model.bestScore.ToString();
		// D2 pads to two digits, e.g. id 7 shows as 07; ids of 100 or more keep all their digits.
		string iD = string.Format ("{0:D2}", GlobalInfo.currentLevel.id);
		txtLevelID.text = iD;
		txtLevel.text = iD;
		txtLeastStep.text = GlobalInfo.currentLevel.Step.ToString ();
		txtStep.text = "0";

		// Stage mode shows the level, step and least-step widgets; any other mode shows score and
		// best instead.
		bool isStage = GlobalInfo.currentMode == GameMode.Stage;

		normalTitle.gameObject.SetActive (!isStage);
		stageTitle.gameObject.SetActive (isStage);
		txtLevel.gameObject.SetActive (isStage);
		imgLeast.gameObject.SetActive (isStage);
		txtLeastStep.gameObject.SetActive (isStage);
		imgStep.gameObject.SetActive (isStage);
		txtStep.gameObject.SetActive (isStage);

		textFen.gameObject.SetActive (!isStage);
		textBest.gameObject.SetActive (!isStage);
		imgBest.gameObject.SetActive (!isStage);
		imgFen.gameObject.SetActive (!isStage);

		normalGo.SetActive (!isStage);
		stageGo.SetActive (isStage);

		// Runs last, after the model and every label are reset.
		MapLoader.loadMap ();
	}

	public void step()
	{
		model.step ++;
		txtStep.text = model.step.ToString ();
	}

	public void addScore (int count,Vector3 pos,bool isDispel)
	{
		int currentGetScore = count;

		if (isDispel) {
			// A dispel scores quadratically, e.g. clearing 3 gives 2*3*3 = 18, while a plain
			// placement of 3 gives 3.
			currentGetScore = 2 * count * count;
		}

		EffectSpawner.effect.fenTip (pos,currentGetScore);
		model.currentScore += currentGetScore;
		textFen.text = model.currentScore.ToString ();
		// highest is only for display: once the current score passes the stored record, the label
		// follows the score.
		int highest = GlobalInfo.currentLevel.HightScore;
		if (highest < model.currentScore) {
			highest = model.currentScore;
		}
		textBest.text = highest.ToString();
	}


	public void checkTermination()
	{
		CheckResult checkResult = srm.checkWin ();
		if (checkResult == CheckResult.keepOn) {
			return;
		} else if (checkResult == CheckResult.lose) {
			showLoseUI ();
		} else if (checkResult == CheckResult.stageWin) {
			// Ids start at 1, so index id is the next level; it is unlocked, when there is one, and
			// saved before the win screen opens.
			int currentLv = GlobalInfo.currentLevel.id;
			// E.g. winning id 3 clears Locked on data[3]; if data has only 3 entries the check
			// fails and only the save runs.
			if (currentLv < LevelListLoader.data.Count) {
				LevelListLoader.data [currentLv].Locked = false;
			}
			PlayerUtils p = new PlayerUtils ();
			p.Save (LevelListLoader.data);
			showWinUI ();
		}
	}


	private void showWinUI()
	{
		gameState = GameState.stageWin;
		WinUI win = winUI.GetComponent<WinUI>();
		win.show (model.step);
	}

	public void showLoseUI()
	{
		gameState = GameState.lose;
		LoseUI lose = loseUI.GetComponent<LoseUI>();
		lose.show (model.currentScore);
	}

	public void showPauseUI()
	{
		// A timeScale of 0 makes Time.deltaTime zero, so time-based countdowns such as
		// GameTimer.tick stop advancing.
		Time.timeScale = 0;
		gameState = GameState.pause;
		pauseUI.SetActive (true);
	}

	public void reStart()
	{
		// Reloads the scene for the current mode; stage mode reopens the same level.
		if (GlobalInfo.currentMode == GameMode.Endless) {
			ButtonActionController.click.EndlessScene ();
		} else {
			ButtonActionController.click.StageScene (GlobalInfo.currentLevel);
		}
	}
}
