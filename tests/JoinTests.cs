/*
 * Each test drives the game from a fresh install through commands and checks the state left
 * behind: the game state and panels after closing a shop, the scroll position after a page button,
 * and whether a treasure survives a drop.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The parts that nothing handed on: the shop over the lose panel, page buttons, treasures.</summary>
public class JoinTests : GameTest
{
	[Fact]
	public void ClosingAShopOpenedFromTheLosePanelLeavesTheLoseState()
	{
		Run("click endless");
		// With no lives left, revive opens the shop instead of reviving.
		ProductManager.pm.LifeCount = 0;
		Game.showLoseUI();
		Run("wait 1", "click revive");
		var shop = Game.mainUI.shopUI.gameObject;
		Assert.True(shop.activeSelf);
		Run("click closeShop");
		Assert.False(shop.activeSelf);
		Assert.NotEqual(GameState.playing, Game.gameState);
		Assert.True(Active("fade") && Active("loseDialog"));
	}

	[Fact]
	public void TheThirdPageButtonEasesTheListToPageTwo()
	{
		Run("click stage", "click pageButton(Clone) 3");
		// Four pages sit at 0, 1/3, 2/3 and 1, so the third button lands on 2/3.
		Assert.Equal(2f / 3f, Find<ScrollRect>("scrollView").horizontalNormalizedPosition, 3);
	}

	[Fact]
	public void ClearingATreasuresCellsCollectsIt()
	{
		Stage(2);
		var treasure = Board.treasures[0];
		Assert.Equal(new[] { 0 }, System.Array.ConvertAll(treasure.cellInfos, c => c.id));
		Singles();
		Run("wait 1");
		Drop(0, 0);
		Assert.True(treasure == null);
	}
}
