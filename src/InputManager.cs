/*
 * Turns mouse or touch input into game actions each frame while playing. A press fires a pending
 * bomb or hammer at the pointer, or else picks up a working block. Holding drags it with hints,
 * and releasing after real movement hands the drop to the block.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


public class InputManager : MonoBehaviour {

	public static InputManager instance;

	/// <summary>
	/// The wait states make the next board press use a tool instead of grabbing a block, then
	/// return to Normal.
	/// </summary>
	public enum ActionState
	{
		Normal,
		WaitBoom,
		WaitHammerHit
	}

	public ActionState state;

	private Camera mainCamera;

	private GameController game;

	private TPieceBlock currentBlock;

	private Vector3 distance = Vector3.zero;
	/// <summary>
	/// Adding fix to the grab offset draws the held block 1.1 units above where it was grabbed.
	/// </summary>
	private Vector3 fix = new Vector3(0,-1.1f,0);
	private Vector3 touchFix = new Vector3 (0, 0, 0);

	private Vector3 startPos;
	// Use this for initialization

	void Awake ()
	{
		instance = this;
	}
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		mainCamera = Camera.main;
		game = GameController.game;
		state = ActionState.Normal;
	}


	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		if (Application.platform == RuntimePlatform.Android && Input.GetKey (KeyCode.Escape))
		{
			GameController.game.showPauseUI ();
		}

		// Input is ignored in any state except playing, including pause, win and lose.
		if (game.gameState != GameState.playing)
		{
			return;
		}
		//最重要的一句
		Vector3 pos = mainCamera.ScreenToWorldPoint (Input.mousePosition);

		if (Input.GetMouseButtonDown (0)) {
			// With a touch the first finger id is used for the UI hit test; -1 means the mouse.
			int pointId = Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1;

			if (EventSystem.current.IsPointerOverGameObject(pointId))
			{
				return;
			}
			//如果正在等待炸弹引爆
			if (state == ActionState.WaitBoom) {
				game.board.boomAtPos (pos);
				game.mainUI.setNoBtnSelected ();
				state = ActionState.Normal;
				return;
			} 
			//如果是等锤子
			else if (state == ActionState.WaitHammerHit) {
				game.board.hammerHitAtPos (pos);
				game.mainUI.setNoBtnSelected ();
				state = ActionState.Normal;
				return;
			}
		}

		if (Input.GetMouseButtonDown (0)) {
			//如果已经拿起了一个积木块
			if(currentBlock != null)
			{
				// A tap leaves currentBlock set after snapping it to its seat; the next press
				// lands here and removes fix, so with touchFix at zero the block is no longer
				// lifted.
				distance = distance - fix + touchFix;
				return;
			}

			Collider2D[] hits = Physics2D.OverlapPointAll(pos);
			var length = hits.Length;
			for (int i = 0; i < length; i++) 
			{
				TPieceBlock block = hits[i].GetComponent<TPieceBlock>();
				if (block !=null && block.InWork) {//如果是积木块,并且块上有小块,没有小块的块无法抓取
					//开始拿起积木块
					block.beganDrag(pos);
					currentBlock = block;
					distance = pos - currentBlock.transform.position + fix;

					startPos = pos;

					break;
				}
			}
		} 
		//持续拖动
		else if (Input.GetMouseButton (0) && currentBlock != null) {
			currentBlock.transform.position = pos - distance;
			currentBlock.dragging (pos);
		} 
		//抬起积木
		else if (Input.GetMouseButtonUp (0) && currentBlock != null) {

			// Movement of 0.1 units or less counts as a tap: the block snaps back but stays held.
			if (Vector3.Distance (pos, startPos) > 0.1) {
				currentBlock.endDrag (pos);
				currentBlock = null;
			} else {
				currentBlock.transform.position = currentBlock.SeatPosition;
			}
		}
		return;
	}

}
