/*
 * Drives the level menu: the start builds one item per level from the saved finish flags, and
 * clicking an item opens that level with the shared overlay and its guide. A scene change shows
 * only after a frame, when the engine applies the pending load at the end of it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests {
	static GameObject Item(int level) {
		return GameObject.Find("LevelItem-" + level);
	}

	[Fact]
	public void StartBuildsTheLevelListThenTheSignatureCheckQuits() {
		if (Host.Fresh(this)) return;
		PlayerPrefs.SetInt("level-finish-1", 1);
		PlayerPrefs.SetInt("level-finish-2", 1);
		Main main = Host.StartGame();

		// With levels 1 and 2 saved as finished, level 3 is valid and flagged as next but has
		// validBg off, which item 2 has on; level 4 is not valid yet.
		Assert.Equal(15, main.levelItemContainer.transform.childCount);
		Assert.True(Item(3).GetComponent<LevelItem>().isValid);
		Assert.False(Item(4).GetComponent<LevelItem>().isValid);
		Assert.True(Item(2).GetComponent<LevelItem>().validBg.activeSelf);
		Assert.Equal(Color.white, Item(2).GetComponent<LevelItem>().levelText.color);
		Assert.False(Item(3).GetComponent<LevelItem>().validBg.activeSelf);
		Assert.True(Item(3).GetComponent<LevelItem>().nextLevelFlag.activeSelf);
		Assert.False(Item(1).GetComponent<LevelItem>().nextLevelFlag.activeSelf);
		Assert.Same(main.titleEnglish, main.titleImage.sprite);
		Assert.True(main.removeAdsIcon.activeSelf);
		Assert.False(main.restoreIcon.activeSelf);
		// The start is expected to have asked to quit by the end of its first frame.
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void OpeningLevelOneShowsTheOverlayAndTheNewUserGuideOnce() {
		if (Host.Fresh(this)) return;
		Host.StartGame();
		// With nothing finished, item 2 does not open: a frame later the active scene is still
		// main.
		Item(2).GetComponent<LevelItem>().onItemClick();
		Engine.Frame();
		Assert.Equal("main", SceneManager.GetActiveScene().name);

		Item(1).GetComponent<LevelItem>().onItemClick();
		Assert.True(Host.Overlay.mainUI.activeSelf);
		Assert.True(Host.Overlay.skipBtn.activeSelf);
		Assert.True(Host.Overlay.guideDialog.activeSelf);
		Assert.False(Host.Overlay.adTextInGuide.activeSelf);
		Assert.Equal(GuideText.enVersion("RandomPlusMinus"), Host.Overlay.guideText.text);
		Engine.Frame();
		Assert.Equal("RandomPlusMinus", SceneManager.GetActiveScene().name);
		Assert.Null(GameObject.Find("Canvas"));
		Assert.NotNull(GameObject.Find("GameUI"));

		Host.Overlay.guideDialog.SetActive(false);
		PlayerPrefs.SetInt("level-finish-1", 1);
		PlayerPrefs.SetInt("level-finish-2", 1);
		Host.Overlay.onBackClick();
		Engine.Run(0.04f);
		Item(1).GetComponent<LevelItem>().onItemClick();
		// Once level 1 is finished, reopening it shows neither the guide nor the skip button.
		Assert.False(Host.Overlay.guideDialog.activeSelf);
		Assert.False(Host.Overlay.skipBtn.activeSelf);
		Assert.False(Host.Overlay.adTextInGuide.activeSelf);

		// Level 3 brings back the skip button and shows the ad note in the guide.
		Item(3).GetComponent<LevelItem>().onItemClick();
		Assert.True(Host.Overlay.skipBtn.activeSelf);
		Assert.True(Host.Overlay.adTextInGuide.activeSelf);
	}
}
