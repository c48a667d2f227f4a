/*
 * Holds a board piece's type, board reference and cell, and caches its optional feature components
 * in Awake; the Is properties report which features the prefab carries.
 */
using UnityEngine;
using LormeNix;

public class Piece : MonoBehaviour 
{

	public int score=0;
	public HexCell cellInfo;

	private PieceType _type;
	public PieceType Type{
		get{ 
			return _type;
		}
	}
	private TPieceBoard _boardRef;
	public TPieceBoard boardRef{
		get{
			return _boardRef;
		}
	}

	//方块特性
	private CptColorable	_colorComponent;
	public CptColorable colorComponent{
		get{
			return _colorComponent;
		}
	}
	private CptLockable _lockComponent;
	public CptLockable lockComponent{
		get{
			return _lockComponent;
		}
	}
	private CptIgniteable _igniteComponent;
	public CptIgniteable igniteComponent{
		get{
			return _igniteComponent;
		}
	}

	private CptDirectionLimit _dirLimitComponent;
	public CptDirectionLimit dirLimitComponent{
		get{ 
			return _dirLimitComponent;
		}
	}

	//初始化

	private void Awake ()
	{
		// Awake runs when the prefab is instantiated, before createPiece calls init, so these are
		// set by the time callers use the piece.
		_colorComponent = GetComponent<CptColorable> ();
		_lockComponent = GetComponent<CptLockable> ();
		_igniteComponent = GetComponent<CptIgniteable> ();
		_dirLimitComponent = GetComponent<CptDirectionLimit> ();
	}

	public void init(TPieceBoard board,PieceType aType)
	{
		_boardRef = board;
		_type = aType;
		// Each init gives a fresh cell; PieceSpawner fills in its hex afterwards.
		cellInfo = new HexCell ();
	}

	//检查是否有特性的接口们
	public bool IsColored
	{
		get{
			// GetComponent returns null when the component is absent, so null means the feature is
			// missing.
			return _colorComponent != null;
		}
	}

	public bool IsLockAble
	{
		get{ 
			return _lockComponent != null;
		}
	}

	public bool IsIgniteAble
	{
		get{ 
			return _igniteComponent != null;
		}
	}

	public bool isDirLimited
	{
		get{
			return _dirLimitComponent != null;
		}
	}

}
