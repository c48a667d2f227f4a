/*
 * Plays endless and stage games by dragging tray blocks, and checks the board, score, step count
 * and game state. Lines are set up by filling all cells but one and dropping a single hex into the
 * gap. This keeps scoring easy to trace: one point per placed piece, plus twice the square of the
 * cells burned.
 */
using System.Linq;
using LormeNix;
using UnityEngine;
using Xunit;

/// <summary>Endless and stage play: placing, clearing, losing and winning.</summary>
public class PlayTests : GameTest
{
	[Fact]
	public void EndlessStartsOnAnEmptyPlateWithTheBestScoreAndThreeBlocks()
	{
		new PlayerUtils().saveEndlessHightScore(42);
		Run("click endless");
		Assert.Equal(SceneName.play, Scene);
		Assert.Equal(GameMode.Endless, GlobalInfo.currentMode);
		Assert.Equal(61, Board.cells.Length);
		Assert.All(Board.pieces, p => Assert.True(p == null));
		Assert.Equal("42", Game.textBest.text);
		Assert.Equal("0", Game.textFen.text);
		// Each tray block shows one child piece per cell of its shape.
		Assert.All(Game.blocks, b => Assert.True(b.transform.Find("block/rootNode").childCount == b.shape.cells.Length));
	}

	[Fact]
	public void ABlockThatFitsIsPlacedAndScoresOneThatDoesNotGoesBack()
	{
		Run("click endless");
		var block = Game.blocks[1];
		var shape = block.shape;
		Drop(1, 30);
		int n = shape.cells.Length;
		Assert.Equal(n, Board.pieces.Count(p => p != null));
		Assert.True(Board.pieces[30] != null);
		// Placing scores one point per piece and counts as one step, and the slot gets a new
		// shape.
		Assert.Equal(n, Game.model.currentScore);
		Assert.Equal(1, Game.model.step);
		Assert.NotSame(shape, block.shape);

		// This drag picks up slot 0 and lets go where nothing is placed, so the block goes back to
		// its seat and the step count stays 1.
		Run("drag -2.4 -4.3 3.8 6");
		Assert.Equal(n, Board.pieces.Count(p => p != null));
		Assert.Equal(Game.blocks[0].SeatPosition, Game.blocks[0].transform.position);
		Assert.Equal(1, Game.model.step);
	}

	[Fact]
	public void AFullLineInEachDirectionBurnsAndScoresTwiceItsSquare()
	{
		Run("click endless");
		Singles();
		var g = Board.grid;
		var strips = new[] { g.QStrips[-4], g.RStrips[4], g.SStrips[-4] };
		int score = 0;
		for (int i = 0; i < 3; i++)
		{
			FillBut(strips[i], strips[i].firstID);
			Drop(i, strips[i].firstID);
			// Each 5-cell edge line adds 1 + 2·5·5 = 51, so the score goes 51, 102, 153.
			score += 1 + 2 * 5 * 5;
			Assert.All(strips[i].allID, id => Assert.True(Board.pieces[id] == null));
			Assert.Equal(score, Game.model.currentScore);
		}
	}

	[Fact]
	public void CrossingLinesCountTheSharedCellOnce()
	{
		Run("click endless");
		Singles();
		var g = Board.grid;
		FillBut(g.QStrips[-4], 2);
		FillBut(g.RStrips[2], 2);
		Drop(0, 2);
		// The lines have 5 and 7 cells sharing cell 2, so 11 burn: 1 + 2·11·11 = 243.
		Assert.Equal(1 + 2 * 11 * 11, Game.model.currentScore);
	}

	[Fact]
	public void IceLosesALifeALineAndLockedNeighboursUnlock()
	{
		Run("click endless");
		Singles();
		var line = Board.grid.QStrips[-4];
		Board.addIce(0, 2);
		Board.addIce(1, 4);
		Board.addLock(5);
		FillBut(line, 4);
		Drop(0, 4);
		var ice = Board.pieces[0];
		// Each burned line takes one life from the ice in it: 2 goes to 1 and 4 to 3.
		Assert.Equal(1, ice.igniteComponent.hp);
		Assert.Equal("ice1", ice.transform.Find("piece").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(3, Board.pieces[1].igniteComponent.hp);
		Assert.False(Board.pieces[5].lockComponent.IsLocked);
		FillBut(line, 4);
		Drop(1, 4);
		Assert.True(Board.pieces[0] == null);
	}

	[Fact]
	public void ADirectionPieceBurnsOnlyWithItsOwnLine()
	{
		Run("click endless");
		Singles();
		var g = Board.grid;
		Board.addDir(2, true, false, false);
		FillBut(g.QStrips[-4], 4);
		Drop(0, 4);
		// A direction piece in a line of another direction keeps that line from burning.
		Assert.True(Board.pieces[2] != null && Board.pieces[4] != null);

		FillBut(g.RStrips[2], g.RStrips[2].endID);
		Time.timeScale = 0.9f; // frames of 0.03 s: the arrows' steps do not land on their ends
		Drop(1, g.RStrips[2].endID);
		Assert.False(Active("fireArrow(Clone)"));
		Assert.True(Board.pieces[2] == null);
		Assert.True(Board.pieces[4] == null);
	}

	[Fact]
	public void WinRuleIronStaysALockBlocks()
	{
		Stage(4);
		Assert.Equal(1, Board.getPieceCount(PieceType.Iron));
		Board.clearCell(3);
		Board.addLock(20);
		Game.checkTermination();
		// A locked piece keeps the stage from being won. Once it opens, the stage is won with the
		// iron piece still on the board.
		Assert.Equal(GameState.playing, Game.gameState);
		Board.pieces[20].lockComponent.unlock();
		Game.checkTermination();
		Assert.Equal(GameState.stageWin, Game.gameState);
	}

	[Fact]
	public void WhenNoBlockFitsTheGameIsLostAndTheEndlessBestKept()
	{
		Run("click endless");
		Put(Enumerable.Range(0, 61).Where(i => i != 30).ToArray());
		Game.model.currentScore = 50;
		Game.blocks[0].easyShape();
		Run("drag -2.4 -4.3 3.8 6");
		// With cell 30 still empty a single hex fits, so the game goes on. Once it is filled, the
		// next drag ends it.
		Assert.Equal(GameState.playing, Game.gameState);
		Put(30);
		Run("drag -2.4 -4.3 3.8 6");
		Assert.Equal(GameState.lose, Game.gameState);
		Assert.True(Active("loseDialog"));
		Assert.Equal("50", Find<UnityEngine.UI.Text>("loseBest").text);
		Assert.Equal(50, new PlayerUtils().getEndlessHightScore());
	}

	[Fact]
	public void AWonStageOpensTheNextKeepsLeastStepsAndGoesOn()
	{
		Run("click stage", "click levelItem(Clone) 1");
		Singles();
		Drop(0, 3);
		Drop(1, 4);
		Assert.Equal(GameState.stageWin, Game.gameState);
		Assert.True(Active("winPanel"));
		var saved = new PlayerUtils().Load();
		Assert.False(saved[1].Locked);
		Assert.Equal(1, saved[0].Stars);
		// Level 1 won in 2 steps gives 1 star, opens level 2 and makes it current.
		Assert.Equal(2, saved[0].Step);
		Assert.Equal(2, new PlayerUtils().getCurrentLevel());

		Run("click replay");
		Assert.Equal(1, Board.map.mapID);
		Assert.Equal(0, Game.model.step);
		Singles();
		Drop(0, 3);
		Drop(1, 4);
		Run("click next");
		Assert.Equal(2, Board.map.mapID);
		Singles();
		Drop(0, 30);
		Run("click winMenu");
		Assert.Equal(SceneName.map, Scene);
	}

	[Fact]
	public void TheLastStageWonIsSavedAndItsNextButtonOpensTheLevelList()
	{
		Stage(64);
		for (int i = 0; i < Board.pieces.Length; i++) Board.clearCell(i);
		Singles();
		Drop(0, 30);
		Assert.True(Active("winPanel"));
		// After level 64, next goes to the level list.
		Assert.Equal(1, new PlayerUtils().Load()[63].Step);
		Run("click next");
		Assert.Equal(SceneName.map, Scene);
	}
}
