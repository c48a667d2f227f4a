/*
 * Drives the level-list scene and checks several things. It checks what the saved progress turns
 * into on screen and how the scroll view steps between pages. It also checks how the popup
 * captures input, and that the back key returns home with the same background music still playing.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The level list: its looks, its pages, the popup and the back key.</summary>
public class MapSceneTests : GameTest
{
	static ScrollRect List { get { return Find<ScrollRect>("scrollView"); } }

	[Fact]
	public void TheListShowsSixtyFourLevelsOnFourPagesFromTheSavedProgress()
	{
		var pu = new PlayerUtils();
		var saved = pu.Load();
		saved[0].Stars = 1;
		saved[1].Locked = false;
		pu.Save(saved);
		pu.saveCurrentLevel(2);
		Run("click stage");
		Assert.Equal(SceneName.map, Scene);
		var items = Program.Named("levelItem(Clone)").Select(g => g.GetComponent<MapItem>()).ToList();
		// 64 levels over 4 pages gives 16 items a page, with one page button per page.
		Assert.Equal(64, items.Count);
		Assert.Equal(4, Program.Named("page(Clone)").Count());
		Assert.Equal(4, Program.Named("pageButton(Clone)").Count());
		// Level 1 has a star, level 2 is unlocked and current, and level 3 is still locked and
		// ignores clicks.
		Assert.True(items[0].passImg.enabled && items[0].GetComponent<Button>().enabled);
		Assert.Equal("currentLevelItem", items[1].img.overrideSprite.name);
		Assert.Equal("2", items[1].levelID.text);
		Assert.True(items[2].lockImg.enabled && !items[2].levelID.enabled);
		Assert.Contains("does not respond", Output("click levelItem(Clone) 3"));
		Assert.Equal(SceneName.map, Scene);
	}

	[Fact]
	public void NextPrevAndSwipesEaseToAPageClampedAtTheEnds()
	{
		Run("click stage", "click prev");
		Assert.Equal(0f, List.horizontalNormalizedPosition, 3);
		// Prev on page 0 stays at 0, and four steps forward stop at the last page, position 1.
		Run("click next", "click next", "click next", "click next");
		Assert.Equal(1f, List.horizontalNormalizedPosition, 3);
		Run("click prev");
		Assert.Equal(2f / 3f, List.horizontalNormalizedPosition, 3);
		// A swipe of -0.1 turns back one page and one of 0.05 turns forward one, each snapping to
		// a third.
		Run("swipe scrollView -0.1");
		Assert.Equal(1f / 3f, List.horizontalNormalizedPosition, 3);
		Run("swipe scrollView 0.05");
		Assert.Equal(2f / 3f, List.horizontalNormalizedPosition, 3);
	}

	[Fact]
	public void ThePopupBlocksTheListUntilClosedAndItsOkStartsTheLevel()
	{
		Run("click stage");
		MapSceneManager.manager.showPopup(LevelListLoader.data[0]);
		Assert.True(Active("popup"));
		Assert.Contains("does not respond", Output("click levelItem(Clone) 1"));
		Run("click close");
		Assert.False(Active("popup"));
		Assert.DoesNotContain("does not respond", Output("click prev"));
		MapSceneManager.manager.showPopup(LevelListLoader.data[0]);
		Run("click ok");
		Assert.Equal(SceneName.play, Scene);
		Assert.Equal(1, GlobalInfo.currentLevel.id);
	}

	[Fact]
	public void TheBackKeyGoesHome()
	{
		var music = Find<AudioSource>("BackGroundMusic");
		var err = Console.Error;
		var w = new StringWriter();
		Console.SetError(w);
		try { Run("click stage", "back"); }
		finally { Console.SetError(err); }
		Assert.Equal(SceneName.home, Scene);
		// Nothing is written to the error stream while the scene changes.
		Assert.Equal("", w.ToString());
		Assert.Same(music, Program.Named("BackGroundMusic").Single().GetComponent<AudioSource>());
		Assert.True(music.isPlaying);
	}
}
