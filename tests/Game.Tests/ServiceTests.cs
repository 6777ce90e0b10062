/*
 * Checks the paid features, interstitial ads, the billing restore callback, the remote update
 * prompt, the snapping level list and the battery level. IAPManager.instance.markPaid makes a
 * product count as bought, so each purchase test clicks once before paying and once after.
 * MoPubAdsManager.instance.shownAds records the ids of interstitials shown, and the ad tests count
 * them. Toasts and dialogs are checked against timed runs, again stopping just short of each
 * delay.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ServiceTests {
	const string removeAds = GameIAPManager.idRemoveAds;

	[Fact]
	public void RemoveAdsFromTheMenuOnlyOncePaid() {
		if (Host.Fresh(this)) return;
		Main main = Host.StartGame();
		// Clicking before payment leaves ads on and the icon shown.
		main.onRemoveAdsClick();
		Assert.False(GlobalGameConfigure.hasRemoveAds());
		Assert.True(main.removeAdsIcon.activeSelf);

		IAPManager.instance.markPaid(removeAds);
		main.onRemoveAdsClick();
		Assert.True(GlobalGameConfigure.hasRemoveAds());
		Assert.False(main.removeAdsIcon.activeSelf);
		Assert.Equal("Remove Ads Success!", main.toastTextInDialog.text);
		// The success toast stays up for two seconds: it is visible at 1.98 s and gone one frame
		// later.
		Engine.Run(1.98f);
		Assert.True(main.toastDialog.activeSelf);
		Engine.Frame();
		Assert.False(main.toastDialog.activeSelf);
	}

	[Fact]
	public void RemoveAdsFromTheFailDialogOnlyOncePaid() {
		if (Host.Fresh(this)) return;
		Host.OpenLevel(3, () => { });
		LevelsManager.instance.onLevelFail(50, 10);
		Engine.Run(0.5f);
		Host.Overlay.onRemoveAdsClick();
		Assert.True(Host.Overlay.removeAdsInFail.activeSelf);
		IAPManager.instance.markPaid(removeAds);
		Host.Overlay.onRemoveAdsClick();
		Assert.False(Host.Overlay.removeAdsInFail.activeSelf);
		Assert.True(Host.Overlay.toastDialog.activeSelf);
		Assert.Equal("Remove Ads Success!", Host.Overlay.toastText.text);
		Engine.Run(2f);
		Assert.False(Host.Overlay.toastDialog.activeSelf);
	}

	[Fact]
	public void SkipALevelOnlyOncePaid() {
		if (Host.Fresh(this)) return;
		Host.OpenLevel(4, () => { });
		// Before payment the skip neither saves the level nor shows a dialog.
		Host.Overlay.onJumpLevelClick();
		Assert.Equal(0, PlayerPrefs.GetInt("level-finish-4"));
		Assert.False(Host.Overlay.jumpLevelFinishDialog.activeSelf);
		IAPManager.instance.markPaid(GameIAPManager.idJumpLevel);
		Host.Overlay.onJumpLevelClick();
		Assert.Equal(1, PlayerPrefs.GetInt("level-finish-4"));
		Assert.True(Host.Overlay.jumpLevelFinishDialog.activeSelf);
		Assert.Equal("Skip Level Success!", Host.Overlay.infoTextInJumpLevelFinish.text);
	}

	[Fact]
	public void RestoreResultFromTheBillingPlugIn() {
		if (Host.Fresh(this)) return;
		Main main = Host.StartGame();
		// Restore results arrive by message name; an empty result shows no toast at all.
		main.gameObject.SendMessage("onRestoreFinish", "");
		Assert.False(main.toastDialog.activeSelf);
		// The error code shows an error toast and grants nothing; the remove-ads product id both
		// grants it and hides the icon.
		main.gameObject.SendMessage("onRestoreFinish", GameIAPManager.iOSRestoreError);
		Assert.Equal("Restore Error!", main.toastTextInDialog.text);
		Assert.False(GlobalGameConfigure.hasRemoveAds());
		main.gameObject.SendMessage("onRestoreFinish", removeAds);
		Assert.Equal("Restore Success!", main.toastTextInDialog.text);
		Assert.True(GlobalGameConfigure.hasRemoveAds());
		Assert.False(main.removeAdsIcon.activeSelf);
	}

	[Fact]
	public void InterstitialsFromLevelThreeGiveTheMusicBackAsTheyClose() {
		if (Host.Fresh(this)) return;
		Host.OpenLevel(3, () => { });
		LevelsManager.instance.onLevelFinish(60);
		// On level 3 the success interstitial appears two seconds after the finish, and meanwhile
		// the volume drops to 0.6 while music still counts as on.
		Engine.Run(1.98f);
		Assert.Empty(MoPubAdsManager.instance.shownAds);
		Engine.Frame();
		Assert.Equal(new[] { GameAdsManager.mopubIdGameSuccess }, MoPubAdsManager.instance.shownAds);
		Assert.Equal(0.6f, GlobalBgMusic.instance.bgPlayer.volume);
		Assert.True(GlobalBgMusic.instance.isMusicOn());

		Host.Overlay.onReplayClick();
		Host.Overlay.showHintAds();
		Host.Overlay.guide();
		Assert.True(Host.Overlay.guideDialog.activeSelf);
		LevelsManager.instance.onLevelFail(60, 1);
		Engine.Run(2f);
		// Together with the success ad, these calls and the failure bring the list to five ads,
		// one of them the failure ad.
		Assert.Equal(5, MoPubAdsManager.instance.shownAds.Count);
		Assert.Contains(GameAdsManager.mopubIdGameFail, MoPubAdsManager.instance.shownAds);

		// Once ads are removed, neither a failure nor a replay adds an interstitial.
		GlobalGameConfigure.removeAds();
		LevelsManager.instance.onLevelFail(60, 1);
		Host.Overlay.onReplayClick();
		Engine.Run(2.5f);
		Assert.Equal(5, MoPubAdsManager.instance.shownAds.Count);
	}

	[Fact]
	public void NoInterstitialBeforeLevelThree() {
		if (Host.Fresh(this)) return;
		Host.OpenLevel(2, () => { });
		LevelsManager.instance.onLevelFail(60, 1);
		Host.Overlay.onReplayClick();
		Host.Overlay.showHintAds();
		Engine.Run(2.5f);
		Assert.Empty(MoPubAdsManager.instance.shownAds);
	}

	[Fact]
	public void UpdatePromptOnceADayOpensTheRemoteAddress() {
		if (Host.Fresh(this)) return;
		Host.StartGame();
		// Version 1 raises no prompt, but version 2 with an update address does.
		RemoteSettings.values["InternationalAndroidVersion"] = 1;
		RemoteSettings.ForceUpdate();
		Assert.False(Host.Overlay.gameUpdateDialog.activeSelf);

		RemoteSettings.values["InternationalAndroidVersion"] = 2;
		RemoteSettings.values["InternationalAndroidUpdateURL"] = "http://localhost/update";
		RemoteSettings.ForceUpdate();
		Assert.True(Host.Overlay.gameUpdateDialog.activeSelf);
		Host.Overlay.onOkInUpdateDialogClick();
		Assert.Equal(new[] { "http://localhost/update" }, Engine.openedURLs);
		Assert.False(Host.Overlay.gameUpdateDialog.activeSelf);
		// After OK, another forced update does not bring the prompt back.
		RemoteSettings.ForceUpdate();
		Assert.False(Host.Overlay.gameUpdateDialog.activeSelf);
	}

	// Drags the list as the event system does, to every drag handler of the scroll view: moves
	// the pointer by dx each frame for that many frames, then lets go.
	static void Drag(Main main, float dx, int frames) {
		ScrollRect scroll = main.scrollview.GetComponent<ScrollRect>();
		PointerEventData drag = new PointerEventData { delta = new Vector2(dx, 0) };
		// Both the ScrollRect and the scrollview component receive begin and end, so the snapping
		// logic sees the whole drag.
		scroll.OnBeginDrag(drag);
		main.scrollview.OnBeginDrag(drag);
		for (int i = 0; i < frames; i++) {
			scroll.OnDrag(drag);
			Engine.Frame();
		}
		scroll.OnEndDrag(drag);
		main.scrollview.OnEndDrag(drag);
	}

	[Fact]
	public void TheListCentresTheNearestItemAfterASlowDragOrAFling() {
		if (Host.Fresh(this)) return;
		Main main = Host.StartGame();
		Engine.Frame();
		RectTransform content = (RectTransform)main.levelItemContainer.transform;
		Transform view = main.scrollview.transform;
		// A slow drag is followed by 50 still frames with zero delta, so the release carries no
		// fling.
		Drag(main, -5, 100);
		Engine.Run(1.2f);
		Drag(main, 0, 50);
		Assert.NotEqual(-660f, content.anchoredPosition.x);
		Engine.Run(1.6f);
		// Items are 220 apart: item 3 centres at -660 and item 5 at -1100.
		Assert.Equal(-660f, content.anchoredPosition.x, 0.01f);
		Assert.Equal(0f, view.InverseTransformPoint(content.GetChild(3).position).x, 0.01f);
		// The snapping tween component is removed once it has finished.
		Assert.Null(main.scrollview.GetComponent<iTween>());

		// A short, fast drag flings the list; the scroll velocity is zeroed by 0.9 s and the snap
		// lands one second later.
		Drag(main, -18, 5);
		Engine.Run(0.9f);
		Assert.Equal(0f, main.scrollview.GetComponent<ScrollRect>().velocity.x);
		Engine.Run(1f);
		Assert.Equal(-1100f, content.anchoredPosition.x, 0.01f);
		Assert.Equal(0f, view.InverseTransformPoint(content.GetChild(5).position).x, 0.01f);
		Assert.Null(main.scrollview.GetComponent<iTween>());
	}

	[Fact]
	public void BatteryLevelFinishesWhenTheBatteryFallsToTheTarget() {
		if (Host.Fresh(this)) return;
		// A battery at 80 makes the target fall between 70 and 79.
		Engine.batteryLevel = 80;
		BatteryGame.GameController game = null;
		Host.OpenLevel(15, () => {
			game = Host.Add<BatteryGame.GameController>(null, "GameController");
			game.userVolumeText = Host.Add<Text>(game.gameObject, "User");
			game.targetVolumeText = Host.Add<Text>(game.gameObject, "Target");
		});
		Assert.InRange(game.targetVolume, 70, 79);
		Assert.Equal(game.targetVolume.ToString(), game.targetVolumeText.text);
		Assert.Equal("80", game.userVolumeText.text);
		// Dropping the battery to the target finishes the level within two seconds and saves it.
		Engine.batteryLevel = game.targetVolume;
		Engine.Run(2f);
		Assert.Equal(1, PlayerPrefs.GetInt("level-finish-15"));
		Assert.Equal(game.targetVolume.ToString(), game.userVolumeText.text);
	}
}
