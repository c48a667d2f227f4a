using UnityEngine;
using System.Collections.Generic;
using LormeNix;

/// <summary>
/// T piece block. 装在仓库里的 块 
/// </summary>
public class TPieceBlock : MonoBehaviour {

	private GameObject blockNode;

	private Animator anim;

	/// <summary>
	/// 方块形状数据
	/// </summary>
	public HexBlock shape;

	/// <summary>
	/// 方块的影子轮廓
	/// </summary>
	public GameObject tipObject;

	private Vector3 _seatPosition;
	public Vector3 SeatPosition{
		get{ 
			return _seatPosition;
		}
	}

	//方块节点根对象
	private GameObject rootNode;

	//方块的组成
	private List<Piece> myPiece = new List<Piece> ();

	//此积木是否能正常使用
	private bool _inWork=true;
	public bool InWork
	{
		get{
			return _inWork;
		}
	}

	private void randomShape()
	{
		// The index must stay below the number of shapes returned by getShapes.
		newShape(Random.Range(0,32));
	}

	/// <summary>
	/// News the shape.创建一个方块
	/// </summary>
	/// <param name="shapeID">Shape I.d.</param>
	private void newShape(int shapeID)
	{
		clearContent (true);
		//BlockShape是一个HexBlock的数据集合
		shape = BlockDefine.getShapes ()[shapeID];
		// In Endless mode, every 12th step (12, 24, ...) the new block gets one special piece.
		bool withOneSpecialPiece = false;
		if (GlobalInfo.currentMode == GameMode.Endless &&
			GameController.game.model.step > 0&&
			GameController.game.model.step%GlobalInfo.SpecialInterval==0) {
			withOneSpecialPiece = true;
		}
		GameObject pieceNode= PieceSpawner.spawn.createPieceBlock (shape,ref myPiece,withOneSpecialPiece);
		pieceNode.name = "rootNode";
		pieceNode.transform.parent = blockNode.transform;
		pieceNode.transform.localPosition = Vector3.zero;
		// Tray blocks show at 70% scale and grow to full size only while dragged.
		pieceNode.transform.localScale = new Vector3(0.7f,0.7f,1);
		rootNode = pieceNode;
	}

	/// <summary>
	/// 删除方块容器中的棋子
	/// </summary>
	/// <param name="destroyPiece">If set to <c>true</c> destroy piece.</param>
	private void clearContent(bool destroyPiece)
	{
		shape = null;

		int len = myPiece.Count;
		if (destroyPiece && len>0) {
			for (int i = 0; i < len; i++) {
				if (myPiece [i] != null) {
					Destroy (myPiece[i].gameObject);
				}
			}
		}
		myPiece.Clear ();
		if (rootNode != null) {
			Destroy (rootNode);
			rootNode = null;
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () 
	{
		anim = GetComponent<Animator> ();
        blockNode = transform.Find("block").gameObject;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		_seatPosition = this.transform.position;
		randomShape ();
	}

	/// <summary>
	/// Begans the drag.
	/// </summary>
	/// <param name="pos">Position.</param>
	public void beganDrag(Vector3 pos)
	{
		SoundPlayer.sound.beganDrag ();
		rootNode.transform.localScale = Vector3.one;

		tipObject.transform.position = this.transform.position;
		tipObject.SetActive (true);
	}

	/// <summary>
	/// Dragging the specified pos.
	/// 拖动中
	/// </summary>
	/// <param name="pos">Position.</param>
	public void dragging(Vector3 pos)
	{
		//提示地图上那些小块可以放置此方块
		TPieceBoard board = GameController.game.board;
		bool hide = !board.checkCanPut (myPiece);
		board.setCellTip (hide,myPiece);
	}

	/// <summary>
	/// Ends the drag.
	/// 拖动结束，落下方块
	/// </summary>
	/// <param name="pos">Position.</param>
	public void endDrag(Vector3 pos)
	{
		TPieceBoard board = GameController.game.board;
		// A placement needs the block to be usable and to fit at the current drag position.
		if (_inWork && board.checkCanPut (myPiece)) {
			//落子
			putDown ();
			randomShape ();
			int dispelCount = GameController.game.board.tryDispel ();
			if (dispelCount > 0) {
				SoundPlayer.sound.dispel ();
			} else {
				SoundPlayer.sound.put_1 ();
			}
		} else {

			SoundPlayer.sound.canNotPut_1 ();
		}

		goback ();
		tipObject.SetActive (false);
		GameController.game.checkTermination ();
	}

	/// <summary>
	/// puts down.
	///将容器中的棋子放置到地图中
	/// </summary>
	private void putDown()
	{
		TPieceBoard board = GameController.game.board;
		board.putPieces (myPiece);
		// The pieces now belong to the board, so they are detached here without being destroyed.
		clearContent (false);
	}

	//投递回去
	private void goback()
	{
		rootNode.transform.localScale = new Vector3(0.7f,0.7f,1);
		transform.position = _seatPosition;
	}


	/// <summary>
	/// Checks to see have enought space in board.
	/// 检查当前方块是不是还可以在地图上使用，若不能则变灰
	/// </summary>
	/// <returns><c>true</c>, if can use was checked, <c>false</c> otherwise.</returns>
	public bool checkCanUse() 
	{
		TPieceBoard board = GameController.game.board;
		// Piece visuals are only updated when usability actually changes.
		bool can = _inWork;
		_inWork = board.havePlentySpace (shape);
		if (can != _inWork) {
			for (int i = 0; i < myPiece.Count; i++) {
				if (myPiece [i].Type == PieceType.Normal) {
					//设置037NormalPiece级的图片状态
					myPiece [i].colorComponent.CanUse = _inWork;
				}
			}
		}
		return _inWork;
	}

	public void easyShape()
	{
		anim.Play ("spiral");
	}

	//动画播放回调
	public void onAnimChangeSprite() 
	{
		// Animation event: swaps in shape 0 mid-animation and then refreshes usability.
		newShape (0);
		checkCanUse ();
	}
}
