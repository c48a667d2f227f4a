/*
 * Loads stage maps and checks what they put on the board, first level 1 through the level list,
 * then all 64 maps loaded straight into an endless game.
 */
using LormeNix;
using Xunit;

public class MapTests : GameTest
{
	[Fact]
	public void ChoosingLevelOneLoadsItsMap()
	{
		Run("click stage", "click levelItem(Clone) 1");
		Assert.Equal(SceneName.play, Scene);
		Assert.Equal(61, Board.cells.Length);
		Assert.Equal(2, Board.getPieceCount(PieceType.Normal));
		Assert.Equal(1, Board.getPieceCount(PieceType.Ice));
		Assert.Equal(0, Board.getPieceCount(PieceType.Iron) + Board.getPieceCount(PieceType.Dir));
		Assert.Equal("01", Game.txtLevel.text);
		Assert.Equal("100", Game.txtLeastStep.text);
	}

	[Fact]
	public void EveryMapDecryptsAndLoads()
	{
		Run("click endless");
		bool[] types = new bool[4];
		int treasures = 0, locks = 0;
		for (int n = 1; n <= 64; n++)
		{
			// Cleared before each load so the count covers only this map's treasures.
			Board.treasures = null;
			MapLoader.loadMap(n);
			Assert.Equal(n, Board.map.mapID);
			// Plate maps have 61 cells and the others 80, the size of the 8 by 10 grid.
			Assert.Equal(Board.map.mapType == MapType.Plate ? 61 : 80, Board.cells.Length);
			Assert.NotEmpty(Board.map.conditions);
			foreach (PieceType t in System.Enum.GetValues(typeof(PieceType)))
				types[(int)t] |= Board.getPieceCount(t) > 0;
			treasures += Board.treasures == null ? 0 : Board.treasures.Length;
			foreach (var p in Board.pieces) if (p != null && p.IsLockAble && p.lockComponent.IsLocked) locks++;
		}
		Assert.All(types, Assert.True);
		Assert.True(treasures > 0 && locks > 0);
	}
}
