/*
 * Each test starts an endless game through text commands, then checks the board, the power-up
 * counts held by ProductManager, the on-screen counters, the score and the game state. Tap turns a
 * board cell index into that cell's world position and sends it as a tap command, so the tests act
 * on cells by index. Counts begin at the first-start values of 3 bombs, 8 hammers and 3 lives,
 * which fixes every expected number below.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Hammer, bomb, revive, the ad revive and the shop.</summary>
public class PowerUpTests : GameTest
{
	static Vector3 At(int cell) { return Board.cells[cell].transform.position; }

	static string Tap(int cell)
	{
		// The invariant culture keeps the decimal point a period in the command, whatever the
		// machine's locale.
		return Output(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", At(cell).x, At(cell).y));
	}

	[Fact]
	public void TheHammerRemovesAnUnlockedNormalPiece()
	{
		Run("click endless");
		Put(30);
		Run("click hammer");
		Tap(30);
		Assert.True(Board.pieces[30] == null);
		// One hammer use takes the count from 8 to 7, and the single removed piece scores 2.
		Assert.Equal(7, ProductManager.pm.HammerCount);
		Assert.Equal("7", Find<UnityEngine.UI.Text>("hammers").text);
		Assert.Equal(2, Game.model.currentScore);
	}

	[Fact]
	public void TheHammerOnALockedIronOrEmptyCellUsesNothing()
	{
		Run("click endless");
		Board.addLock(30);
		Board.addIron(31);
		// Cell 32 is left empty, so the three taps cover a locked cell, an iron cell and an empty
		// cell. Each tap must play the failure sound and keep all 8 hammers.
		foreach (int cell in new[] { 30, 31, 32 })
		{
			Run("click hammer");
			Assert.Contains("[sound] propFail", Tap(cell));
		}
		Assert.True(Board.pieces[30] != null && Board.pieces[31] != null);
		Assert.Equal(8, ProductManager.pm.HammerCount);
		Assert.Equal(0, Game.model.currentScore);
	}

	[Fact]
	public void WithNoneLeftAPowerUpOpensTheShop()
	{
		Run("click endless");
		// Both counts are zeroed so that the hammer button, and then the life button, opens the
		// shop instead of using a power-up.
		ProductManager.pm.HammerCount = 0;
		ProductManager.pm.LifeCount = 0;
		Run("click hammer");
		Assert.True(Game.mainUI.shopUI.gameObject.activeSelf);
		Assert.Equal(GameState.pause, Game.gameState);
		Run("click closeShop", "click life");
		Assert.True(Game.mainUI.shopUI.gameObject.activeSelf);
	}

	[Fact]
	public void TheBombClearsTheCellAndItsUnlockedNormalNeighbours()
	{
		Run("click endless");
		Put(30, 31, 29, 39);
		Board.addLock(21);
		Board.addIron(22);
		Run("click boom");
		Tap(30);
		Assert.True(new[] { 30, 31, 29, 39 }.All(i => Board.pieces[i] == null));
		Assert.True(Board.pieces[21] != null && Board.pieces[22] != null);
		Assert.Equal(2, ProductManager.pm.BoomCount);
		// Four cleared pieces give 2 * 4 * 4 = 32 points, and the bomb count drops from 3 to 2.
		Assert.Equal(2 * 4 * 4, Game.model.currentScore);
	}

	[Fact]
	public void ARevivePlaysOnWithSingleHexes()
	{
		Run("click endless");
		Game.showLoseUI();
		Run("click life");
		Assert.Equal(GameState.playing, Game.gameState);
		Assert.Equal(2, ProductManager.pm.LifeCount);
		// Every block offered after a revive has a single cell.
		Assert.All(Game.blocks, b => Assert.Single(b.shape.cells));

		Game.showLoseUI();
		// The second revive spends another life, taking the count from 2 to 1.
		Run("wait 1", "click revive");
		Assert.Equal(GameState.playing, Game.gameState);
		Assert.Equal(1, ProductManager.pm.LifeCount);
	}

	[Fact]
	public void TheAdRevivesOnceAGameAndAFailedAdShowsItsTip()
	{
		Run("click endless");
		Game.showLoseUI();
		Application.internetReachability = NetworkReachability.NotReachable;
		// With no network the ad fails, its tip appears and the game stays lost.
		Run("wait 1", "click reviveAd");
		Assert.True(Active("adFailTip"));
		Assert.Equal(GameState.lose, Game.gameState);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		Run("click closeTip", "click reviveAd");
		Assert.Equal(GameState.playing, Game.gameState);
		// The ad revive leaves the life count at its starting 3.
		Assert.Equal(3, ProductManager.pm.LifeCount);
		Game.showLoseUI();
		Assert.Contains("does not respond", Output("wait 1", "click reviveAd"));
		// Calling the handler directly, after the button ignored the click, checks that the
		// once-a-game limit holds there too.
		Find<LoseUI>("LoseUI").onBtnReviveByViewAD();
		Assert.Equal(GameState.lose, Game.gameState);
	}

	[Fact]
	public void TheShopAnswersUnpaidCreditsAPaidPackAndRefusesABadReceipt()
	{
		Run("click endless", "click shop");
		Assert.Equal(GameState.pause, Game.gameState);
		Run("click buyHammer");
		// Without a paid purchase the count stays at 8.
		Assert.Equal(8, ProductManager.pm.HammerCount);

		UnityPurchasing.testPays = true;
		Run("click buyHammer", "click buyBoom", "click buyLife");
		// A paid pack adds 20 hammers (8 to 28) and 5 each of bombs and lives (3 to 8).
		Assert.Equal(new[] { 28, 8, 8 }, new[] { ProductManager.pm.HammerCount, ProductManager.pm.BoomCount, ProductManager.pm.LifeCount });
		Assert.Equal("28", Find<UnityEngine.UI.Text>("hammers").text);

		UnityPurchasing.testReceipt = "{not a receipt";
		Run("click buyHammer");
		// A receipt that fails to parse leaves the count at 28 and shows the validation error.
		Assert.Equal(28, ProductManager.pm.HammerCount);
		Assert.Equal(LocalizationManager.mgr.GetValue("iapPurchaseValidateErr"), Find<UnityEngine.UI.Text>("message").text);

		Run("click closeMsg", "click closeShop");
		// Closing the shop resumes play after the pause it caused.
		Assert.Equal(GameState.playing, Game.gameState);
	}

	[Fact]
	public void RestoreAsksTheStoreOnIosOnly()
	{
		Run("click endless", "click shop");
		Assert.Contains("Not supported", Output("click restore"));
		// Restore is refused on the default platform and is sent to the store once the platform is
		// iPhone.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Assert.Contains("RestorePurchases continuing: True", Output("click restore"));
	}
}
