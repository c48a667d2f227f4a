/*
 * Builds, on first request, one shared table of block shapes, each a HexBlock made at the board's
 * cell size from cube-coordinate cells. getShapes calls initShapes only while the table is still
 * null and then returns the stored array, so every later call gets the same array. The shapes are
 * grouped by size, from one cell up to four, and each one lists the origin cell (0,0,0) first.
 */
using UnityEngine;

using LormeNix;

//形状,尺寸取决于格子的实际大小,除数见每个形状的定义
//所有偏移,以每格的坐标为单位,和每格的偏移量(伪坐标)无关
public class BlockDefine
{
	//尺寸参考 0.46

	public static HexBlock[] getShapes()
	{
		// GlobalInfo.BoardA is read only here, on the first call. A later change to it does not
		// resize shapes already built.
		if(_shapes == null){
			initShapes();
		}

		return _shapes;
	}

	static void initShapes()
	{
		// The cell size used when building the grids in TPieceBoard.
		float ws = GlobalInfo.BoardA;

		// After the origin, each Hex is an offset in cube coordinates whose three values add up to
		// zero. For example, (2,-1,-1) gives 2 + -1 + -1 = 0.
		_shapes = new HexBlock[]{
			new HexBlock(ws, new Hex(0,0,0)),
			
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1)),			
			new HexBlock(ws, new Hex(0,0,0), new Hex(0,1,-1)),			
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,-1,0)),

			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(2,0,-2)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(1,1,-2)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(2,-1,-1)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(0,1,-1)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(1,-1,0)),			
			new HexBlock(ws, new Hex(0,0,0), new Hex(0,1,-1), new Hex(1,1,-2)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(0,1,-1), new Hex(0,2,-2)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(0,1,-1), new Hex(-1,2,-1)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,-1,0), new Hex(2,-1,-1)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,-1,0), new Hex(2,-2,0)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,-1,0), new Hex(1,-2,1)),

			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(2,0,-2), new Hex(3,0,-3)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(2,0,-2), new Hex(2,1,-3)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(2,0,-2), new Hex(3,-1,-2)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(2,0,-2), new Hex(1,1,-2)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(2,0,-2), new Hex(2,-1,-1)),

			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(1,1,-2), new Hex(0,1,-1)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(1,1,-2), new Hex(0,2,-2)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(1,1,-2), new Hex(1,2,-3)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(1,1,-2), new Hex(2,1,-3)),

			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(2,-1,-1), new Hex(1,-1,0)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(2,-1,-1), new Hex(2,-2,0)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(2,-1,-1), new Hex(3,-2,-1)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(2,-1,-1), new Hex(3,-1,-2)),

			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(1,-1,0), new Hex(0,-1,1)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(1,-1,0), new Hex(1,-2,1)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,0,-1), new Hex(1,-1,0), new Hex(2,-2,0)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(1,-1,0), new Hex(2,-2,0), new Hex(3,-3,0)),
			new HexBlock(ws, new Hex(0,0,0), new Hex(0,-1,1), new Hex(0,-2,2), new Hex(0,-3,3))
		};
	}

	/// <summary>
	/// Null until the first getShapes call fills it.
	/// </summary>
	static HexBlock[] _shapes = null;
}
