/*
 * Drives the level overlay and the main menu through the simulated engine. Each test opens a level
 * or the menu and calls the handlers that buttons or level scripts call. It then advances time
 * with Engine.Run or Engine.Frame and checks dialogs, saved progress, music and the active scene.
 * Several tests pin an exact delay: a run stops just short of it, and then a single frame must
 * cross it. Each test returns at once when Host.Fresh(this) answers true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OverlayTests {
	[Fact]
	public void FinishingSavesSetsTheMusicAndOpensTheWinDialogHalfASecondLater() {
		if (Host.Fresh(this)) return;
		Host.OpenLevel(3, () => { });
		// A finish score of 70 leaves the background volume at 0.7, so the score is read as a
		// percentage.
		LevelsManager.instance.onLevelFinish(70);
		Assert.Equal(1, PlayerPrefs.GetInt("level-finish-3"));
		Assert.Equal(0.7f, GlobalBgMusic.instance.bgPlayer.volume);
		// At 0.48 s the dialog is still hidden and one frame later it is shown, so it opens after
		// about half a second.
		Engine.Run(0.48f);
		Assert.False(Host.Overlay.gameFinishDialog.activeSelf);
		Engine.Frame();
		Assert.True(Host.Overlay.gameFinishDialog.activeSelf);

		// OK goes back to the main scene, and because level 3 is now saved as finished, the level
		// 4 item shows its next-level flag.
		Host.Overlay.onOkInGameFinishDialogClick();
		Engine.Run(0.04f);
		Assert.Equal("main", SceneManager.GetActiveScene().name);
		Assert.False(Host.Overlay.gameFinishDialog.activeSelf);
		Assert.False(Host.Overlay.mainUI.activeSelf);
		Assert.True(GameObject.Find("LevelItem-4").GetComponent<LevelItem>().nextLevelFlag.activeSelf);
	}

	[Fact]
	public void FailingShowsTargetAndYoursAndReplayReloadsTheLevel() {
		if (Host.Fresh(this)) return;
		// Counts builder calls: one from OpenLevel and one from the replay reload, hence 2 below.
		int builds = 0;
		Host.OpenLevel(2, () => builds++);
		LevelsManager.instance.onLevelFail(40, 25);
		// Only the first failure report is kept, so the dialog still shows 25 and not 26.
		LevelsManager.instance.onLevelFail(40, 26);
		Engine.Run(0.5f);
		Assert.True(Host.Overlay.gameFailDialog.activeSelf);
		Assert.Equal("40", Host.Overlay.targetVolumeTextInGameFail.text);
		Assert.Equal("25", Host.Overlay.yoursVolumeTextInGameFail.text);
		Assert.Equal("Target Volume", Host.Overlay.targetTextInGameFail.text);
		Assert.True(Host.Overlay.removeAdsInFail.activeSelf);

		Host.Overlay.onReplayInFailDialogClick();
		Assert.False(Host.Overlay.gameFailDialog.activeSelf);
		Engine.Frame();
		Assert.Equal(2, builds);
		// Replaying level 2 reloads its own scene and marks the run as a new game.
		Assert.Equal("HorizontalParabola", SceneManager.GetActiveScene().name);
		Assert.True(LevelsManager.instance.isNewGame);
	}

	[Fact]
	public void ChangingTheLanguageToChineseRewritesTheOverlayAndReloadsTheMenu() {
		if (Host.Fresh(this)) return;
		Main main = Host.StartGame();
		// The overlay texts change at once, while the menu is rebuilt a moment later as a new Main
		// instance with the Chinese title sprite.
		main.changeLanguage("Chinese");
		Assert.Equal("失败!", Host.Overlay.infoTextInGameFail.text);
		Assert.Equal("好的", Host.Overlay.okInGuide.text);
		Assert.Equal(GuideText.getCommonGuideText1(), Host.Overlay.guideText1.text);
		Assert.Equal("内数字表示目标分数", Host.Overlay.guideText1.text);
		Engine.Run(0.04f);
		Assert.NotSame(main, Main.instance);
		Assert.Same(Main.instance.titleChinese, Main.instance.titleImage.sprite);
		// An unknown language name falls back to the English texts.
		Main.instance.changeLanguage("Klingon");
		Assert.Equal("Fail!", Host.Overlay.infoTextInGameFail.text);
	}

	[Fact]
	public void MusicOffAndOnFromTheMenu() {
		if (Host.Fresh(this)) return;
		Main main = Host.StartGame();
		GameObject on = main.volumeIcon.transform.Find("On").gameObject;
		GameObject off = main.volumeIcon.transform.Find("Off").gameObject;
		Assert.True(on.activeSelf);
		// The first click turns music off, and a later setBgMusicVolume(130) still leaves the
		// volume at 0.
		main.onVolumeClick();
		Assert.False(on.activeSelf);
		Assert.True(off.activeSelf);
		Assert.Equal(0f, GlobalBgMusic.instance.bgPlayer.volume);
		GlobalBgMusic.instance.setBgMusicVolume(130);
		Assert.Equal(0f, GlobalBgMusic.instance.bgPlayer.volume);
		// Turning music back on gives volume 1 and plays the game_bg_music clip, whatever volume
		// was set while music was off.
		main.onVolumeClick();
		Assert.True(on.activeSelf);
		Assert.False(off.activeSelf);
		Assert.Equal(1f, GlobalBgMusic.instance.bgPlayer.volume);
		Assert.True(GlobalBgMusic.instance.bgPlayer.isPlaying);
		Assert.Equal("game_bg_music", GlobalBgMusic.instance.bgPlayer.clip.name);
	}
}
