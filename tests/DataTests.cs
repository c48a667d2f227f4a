/*
 * Checks that level progress and the endless best come back through a fresh PlayerUtils, that the
 * reset and board-clearing calls restore starting values, and that the string helpers round-trip
 * and turn bad input into null.
 */
using System.Linq;
using Xunit;

/// <summary>Saved progress, the level-editing calls and the string helpers.</summary>
public class DataTests : GameTest
{
	[Fact]
	public void ProgressOfSixtyFourLevelsSavesAndLoads()
	{
		var pu = new PlayerUtils();
		var list = pu.Load();
		pu.Save(list);
		list[63].Locked = false;
		list[63].Stars = 3;
		list[63].HightScore = 77;
		list[63].Step = 9;
		pu.Save(list);
		var back = new PlayerUtils().Load();
		Assert.Equal(64, back.Count);
		// Level ids start at 1, so index 63 is level 64, and every field set on it comes back.
		Assert.Equal(new object[] { 64, false, 3, 77, 9 }, new object[] { back[63].id, back[63].Locked, back[63].Stars, back[63].HightScore, back[63].Step });
		Assert.True(back[62].Locked);
	}

	[Fact]
	public void OnlyAHigherEndlessScoreIsKept()
	{
		var pu = new PlayerUtils();
		Assert.Equal(30, pu.saveEndlessHightScore(30));
		// A lower score leaves 30 in place, and the call returns the kept best.
		Assert.Equal(30, pu.saveEndlessHightScore(10));
		Assert.Equal(30, pu.getEndlessHightScore());
	}

	[Fact]
	public void ResetAndLevelEditingCalls()
	{
		var pu = new PlayerUtils();
		var list = pu.Load();
		list[5].Locked = false;
		pu.Save(list);
		pu.saveCurrentLevel(6);
		ProductManager.pm.HammerCount = 0;
		ConfigManager.initCleanList();
		// After the reset every level but the first is locked again, the current level is back to
		// 1 and the hammer count is 8.
		Assert.True(pu.Load().Skip(1).All(l => l.Locked));
		Assert.Equal(1, pu.getCurrentLevel());
		Assert.Equal(8, ProductManager.pm.HammerCount);

		Run("click stage", "click levelItem(Clone) 1");
		Assert.Equal(2, Board.getPieceCount(PieceType.Normal));
		Board.clearBoard();
		Assert.All(Board.pieces, p => Assert.True(p == null));
		Assert.Equal(61, Board.map.cellInfos.Length);
		Assert.All(Board.map.cellInfos, c => Assert.True(c.pieceColor == -2 && c.treasureID == -1 && !c.haveIce));
		Assert.Empty(Board.map.conditions);
	}

	[Fact]
	public void StringHelpersRoundTripAndBadDesTextGivesNull()
	{
		Assert.Equal("level 7 ✓", Util.DESDecrypt(Util.DESEncrypt("level 7 ✓")));
		Assert.Equal("secret", Util.RSADecrypt(Util.RSAEncrypt("secret")));
		Assert.Equal("XUFAKrxLKna5cZ2REBfFkg==", Util.MD5Encrypt("hello"));
		Assert.Null(Util.DESDecrypt("not base64!"));
		Assert.Null(Util.DESDecrypt("AAAAAAAAAAA="));
	}
}
