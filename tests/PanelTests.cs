/*
 * Each test clicks through a panel and checks the saved settings, game state, shown objects or
 * printed output that result. It covers the audio switches, the pause menu, one-time tips, the
 * queued message box, screen capture and the stage timer.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Switches, pause, help tips, messages, capture and the stage timer.</summary>
public class PanelTests : GameTest
{
	[Fact]
	public void MusicAndSoundSwitchesAreSavedAndMute()
	{
		var music = Find<AudioSource>("BackGroundMusic");
		Run("click music");
		Assert.False(AudioSetting.BGMOn);
		Assert.True(music.mute);
		Assert.Equal("musicOff", Find<Image>("music").overrideSprite.name);
		// The click that turns sound off makes no click sound itself.
		Assert.DoesNotContain("[sound] click", Output("click sound"));
		Assert.False(AudioSetting.SoundOn);
		Assert.Equal("soundOff", Find<Image>("sound").overrideSprite.name);
		Run("click music", "click sound");
		Assert.True(AudioSetting.BGMOn && AudioSetting.SoundOn && !music.mute);
	}

	[Fact]
	public void PausePanelResumesRestartsAndSwitches()
	{
		Run("click endless", "click pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(GameState.pause, Game.gameState);
		Run("click soundSwitch");
		Assert.False(AudioSetting.SoundOn);
		Run("click musicSwitch");
		Assert.False(AudioSetting.BGMOn);
		Run("click resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GameState.playing, Game.gameState);

		// The back key while playing pauses the game.
		Run("back");
		Assert.Equal(GameState.pause, Game.gameState);
		var old = Game;
		Run("click restart");
		// Restart replaces the game controller, so the old one reads as null.
		Assert.True(old == null);
		Assert.Equal(GameState.playing, Game.gameState);
		Run("click pause", "click pauseMenu");
		Assert.Equal(SceneName.home, Scene);
	}

	[Fact]
	public void AHelpTipShowsOncePerInstall()
	{
		Run("click endless");
		Board.addLock(1);
		Assert.True(Active("lockTip"));
		Run("click closeTip");
		Assert.False(Active("helpTip"));
		// A second lock shows no tip, since the lock tip was already seen. The hammer has a tip of
		// its own.
		Board.addLock(2);
		Assert.False(Active("lockTip"));
		Run("click hammer");
		Assert.True(Active("hammerTip"));
	}

	[Fact]
	public void QueuedMessagesShowOneAfterAnother()
	{
		Run("click endless");
		MessageCenter.mc.notify(MessageCenter.Evt_IAPNotInit);
		MessageCenter.mc.notify(MessageCenter.Evt_IAPNoProduct);
		var text = Find<Text>("message");
		// The first message stays up until closed, and then the second takes its place.
		Assert.Equal(LocalizationManager.mgr.GetValue("iapNoInitErr"), text.text);
		Run("click closeMsg");
		Assert.Equal(LocalizationManager.mgr.GetValue("iapNoProductErr"), text.text);
		Run("click closeMsg");
		Assert.False(Active("msgBox"));
	}

	[Fact]
	public void ScreenCaptureWritesAPng()
	{
		Run("click endless");
		var before = Directory.Exists(Application.dataPath) ? Directory.GetFiles(Application.dataPath, "*.png") : new string[0];
		MessageCenter.mc.notify(MessageCenter.Evt_FunCaptureScreen);
		var png = Directory.GetFiles(Application.dataPath, "*.png").Except(before).Single();
		// 0x89 is the first byte of the PNG signature.
		Assert.Equal(0x89, File.ReadAllBytes(png)[0]);
		File.Delete(png);
	}

	[Fact]
	public void TheStageTimerEmptiesOverItsTimeThenLoses()
	{
		Run("click stage", "click levelItem(Clone) 1");
		GameTimer.timer.setUpdateEnable(true);
		Run("wait 74");
		// About half the bar is left after 74 seconds, to one decimal. By 149 seconds in all, the
		// stage is lost.
		Assert.Equal(0.5f, Find<Image>("timeBar").fillAmount, 1);
		Assert.Equal(GameState.playing, Game.gameState);
		Run("wait 75");
		Assert.Equal(GameState.lose, Game.gameState);
	}
}
