/*
 * Decides after a move whether play goes on, the stage is won, or the game is lost, using the
 * board and the block slots.
 */
using UnityEngine;
using LormeNix;
using System.Xml.Serialization;

/// <summary>
/// 分数计算规则管理
/// </summary>
public class ScoreRoleManager {

	public CheckResult checkWin()
	{
		// No verdict while a dispel is in progress.
		if (GameController.game.board.isDispelling) {
			return CheckResult.keepOn;
		}

		if (GlobalInfo.currentMode == GameMode.Stage) {//如果是关卡模式
			bool isAllColored=true;
			TPieceBoard b = GameController.game.board;
			Piece[] pieces = b.pieces;
			int length = pieces.Length;
			for (int index=0;index<length && isAllColored;index++ ) {
				if (pieces [index] == null) {
					continue;
				}
				// A stage win needs every non-empty cell to hold Normal or Iron, with no locked
				// Normal piece; the loop stops at the first failure.
				if (pieces [index].Type != PieceType.Normal && pieces [index].Type != PieceType.Iron) {
					isAllColored = false;
				}
				if (pieces [index].Type == PieceType.Normal && pieces[index].IsLockAble && pieces[index].lockComponent.IsLocked) {
					isAllColored = false;
				}
			}
			if (isAllColored) {
				return CheckResult.stageWin;
			}
		}

		int workingBlock=0;
		TPieceBlock[] blocks = GameController.game.blocks;
		//检查所有仓库中的块是不是都不能在地图上使用了
		for (int i = 0; i < blocks.Length; i++) {
			if (blocks[i].checkCanUse ()) {
				workingBlock++;
			}
		}
		if (workingBlock <= 0) {
			return CheckResult.lose;
		}
		return CheckResult.keepOn;
	}
}
