/*
 * Checks a fresh install: the home scene, 64 levels with only the first unlocked, level 1, a zero
 * endless high score, the starting power-up counts and playing music. A restart then shows this
 * setup is not repeated.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstStartSetsUpTheInstallAndOpensHomeWithMusic()
	{
		Assert.Equal(SceneName.home, Scene);
		var levels = new PlayerUtils().Load();
		Assert.Equal(64, levels.Count);
		Assert.False(levels[0].Locked);
		Assert.True(levels.Skip(1).All(l => l.Locked));
		Assert.Equal(1, new PlayerUtils().getCurrentLevel());
		Assert.Equal(0, new PlayerUtils().getEndlessHightScore());
		Assert.Equal(new[] { 3, 8, 3 }, new[] { ProductManager.pm.BoomCount, ProductManager.pm.HammerCount, ProductManager.pm.LifeCount });
		var music = Find<AudioSource>("BackGroundMusic");
		Assert.True(music.isPlaying && !music.mute);

		// Only once per install: a second start keeps the progress.
		ProductManager.pm.HammerCount = 1;
		EngineHost.Reset();
		// Clearing the cached manager makes the count below come from the second start, not from
		// the old instance.
		ProductManager._pm = null;
		Program.Start(RuntimePlatform.Android, 1);
		Assert.Equal(1, ProductManager.pm.HammerCount);
	}
}
