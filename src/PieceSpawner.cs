/*
 * Creates pieces from a type-to-prefab table built in Awake and assembles them into blocks.
 * createPieceBlock gives a shape's pieces one random color, may swap one for a special piece, and
 * places them under a new node at the shape's cell positions. The pieces are then appended to the
 * caller's list. Every factory here goes through createPiece, which instantiates, initialises and
 * raises the new-piece events.
 */
using UnityEngine;
using System.Collections.Generic;
using LormeNix;

public class PieceSpawner : MonoBehaviour {

	[System.Serializable]
	public struct PiecePrefab
	{
		public PieceType type;
		public GameObject prefab;
	}

	public PiecePrefab[] piecePrefabs;
	public static PieceSpawner spawn;

	/// <summary>
	/// Random special types start at this index, skipping the first two PieceType values.
	/// </summary>
	const int startTypeIndex = 2;

	private int _colorCount;
	private int _typeCount;

	private Dictionary<PieceType,GameObject> _piecePrefabDict;

	void Awake ()
	{
		if (spawn != this&&spawn!=null) {
			Destroy (spawn.gameObject);
		}
		spawn = this;
		// Used as exclusive upper bounds for random picks; the casts below give declared values
		// only if the enum values run from 0 to count-1.
		_colorCount = System.Enum.GetValues (typeof(CptColorable.ColorType)).Length;
		_typeCount = System.Enum.GetValues (typeof(PieceType)).Length;

		_piecePrefabDict = new Dictionary<PieceType, GameObject> ();
		int arrayLength = piecePrefabs.Length;
		for (int i = 0; i < arrayLength; i++) {
			// If the inspector array repeats a type, the first entry wins.
			if (!_piecePrefabDict.ContainsKey (piecePrefabs [i].type)) {
				_piecePrefabDict.Add (piecePrefabs [i].type, piecePrefabs [i].prefab);
			}
		}
	}

	/// <summary>
	/// Creates the piece block.
	/// 用一个HexBlock对象来生成一个NormalPiece的实体集合
	/// </summary>
	/// <returns>The piece block.</returns>
	/// <param name="shape">Shape.</param>
	public GameObject createPieceBlock(HexBlock shape ,ref List<Piece> list,bool withOneSpecialPiece)
	{
		
		GameObject blockNode = new GameObject();
		int c = shape.cells.Length;
		if (c == 0)
		{
			// An empty shape still returns a new, empty GameObject and adds nothing to the list.
			return blockNode;
		}
		//默认随机一种颜色
		CptColorable.ColorType color = (CptColorable.ColorType)Random.Range (0, _colorCount);
		int count = c;
		if (withOneSpecialPiece) {
			// count is the special piece's index; without the flag it equals c, which no loop
			// index reaches, so every piece is normal.
			count = Random.Range (0, c);
		}

		for (int i = 0; i < c; i++)
		{
			Piece piece;
			if (i == count) {
				// Type 0, one chance in three, gives a random special type; otherwise the piece is
				// a locked normal piece in the block's color.
				int type = Random.Range (0, 3);
				if (type==0) {//单向块
					PieceType pieceType = (PieceType)Random.Range (startTypeIndex, _typeCount);
					piece = createPiece (pieceType);
					// Only Dir pieces get a limit; other special types get no color here.
					if (piece.Type == PieceType.Dir) {
						bool[] limit = new bool[3];
						limit [0] = Random.Range (0, 2) > 0;
						limit [1] = Random.Range (0, 2) > 0;
						limit [2] = Random.Range (0, 2) > 0;
						//全0是不行的
						if (!limit [0] && !limit [1] && !limit [2]) {
							int ranIndex = Random.Range (0, 3);
							limit [ranIndex] = true;
						}
						piece.dirLimitComponent.setLimit (limit [0], limit [1], limit [2]);
					}
				} else {
					piece = newLockedNormalPiece ();
					piece.colorComponent.setColor (color);
				}
			} else {
				piece = newNormalPiece (color);
			}
			piece.transform.parent = blockNode.transform;
			piece.transform.localPosition = shape.cells [i].position;
			piece.cellInfo.hex = shape.cells [i].hex;

			list.Add (piece);
		}
		return blockNode;
	}

	//只有颜色的方块，没有特性
	public Piece newNormalPiece()
	{
		Piece piece = createPiece(PieceType.Normal);

		CptColorable.ColorType color = (CptColorable.ColorType)Random.Range (0, _colorCount);

		piece.colorComponent.setColor (color);
		return piece;
	}

	//方块特性支持颜色
	public Piece newNormalPiece(CptColorable.ColorType color)
	{
		Piece piece = createPiece(PieceType.Normal);
		piece.colorComponent.setColor (color);
		return piece;
	}

	//有颜色且被锁住
	public Piece newLockedNormalPiece()
	{
		Piece piece = createPiece(PieceType.Normal);
		piece.lockComponent.lockIt ();
		return piece;
	}

	/// <summary>
	/// Creates the piece.
	/// </summary>
	/// <returns>The piece.</returns>
	/// <param name="aType">A type.</param>
	public Piece createPiece (PieceType aType)
	{
		// The Dictionary indexer throws KeyNotFoundException if no prefab was registered for
		// aType.
		GameObject prefab = _piecePrefabDict [aType];

		GameObject b = Instantiate (prefab);
		Piece pieceComponent = b.GetComponent<Piece> ();
		pieceComponent.init (GameController.game.board, aType);
		// Notifies listeners that a special piece was created; the ids are shared with CptLockable
		// (Evt_NewLockPiece).
		switch (aType) {
		case PieceType.Dir:
			MessageCenter.mc.notify (MessageCenter.Evt_NewDirPiece);
			break;
		case PieceType.Ice:
			MessageCenter.mc.notify (MessageCenter.Evt_NewIcePiece);
			break;
		case PieceType.Iron:
			MessageCenter.mc.notify (MessageCenter.Evt_NewIronPiece);
			break;
		}
		return pieceComponent;
	}
}
