/*
 * Drives the persistent in-game overlay: result dialogs, localized labels and the buttons that
 * leave, replay or skip a level. initLanguage fills the labels from the nested LanguageHelper's
 * static strings and runs again from Main.changeLanguage when the language changes. Handlers move
 * between scenes with SceneManager.LoadScene while this overlay survives, so they hide the dialogs
 * they leave behind. Ads go through GameAdsManager and purchases through IAPManager. A coroutine
 * on this object hides the short toasts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUI : MonoBehaviour {
	public GameObject mainUI;
	public GameObject gameFinishDialog;
	public GameObject jumpLevelFinishDialog;
	public GameObject gameFailDialog;
	public GameObject gameUpdateDialog;
	public GameObject guideDialog;
	public GameObject toastDialog;
	public GameObject skipBtn;

	public Text okTextInGameFinish;
	public Text infoTextInGameFinish;

	public Text replayTextInGameFail;
	public Text backTextInGameFail;
	public Text infoTextInGameFail;
	public Text targetTextInGameFail;
	public Text yoursTextInGameFail;
	public Text targetVolumeTextInGameFail;
	public Text yoursVolumeTextInGameFail;

	public Text infoTextInJumpLevelFinish;
	public Text okTextInJumpLevelFinish;

	public Text infoTextInUpdate;
	public Text okTextInUpdate;

	public Text guideText;
	public Text guideText1;
	public Text guideText2;
	public Text okInGuide;

	public Text toastText;

	/// <summary>
	/// Remove-ads button in the fail dialog, shown by refreshRemoveAdsInFail until the purchase
	/// flag is set.
	/// </summary>
	public GameObject removeAdsInFail;

	/// <summary>
	/// Ad note in the guide dialog; Main.onLevelClick shows it only when the level needs ads and
	/// they have not been removed.
	/// </summary>
	public GameObject adTextInGuide;

	// Use this for initialization
	void Start () {
		initLanguage ();
	}

	/// <summary>
	/// LanguageHelper.init must run before the assignments, because its static strings stay null
	/// until a language case fills them.
	/// </summary>
	public void initLanguage(){
		LanguageHelper.init ();
		okTextInGameFinish.text = LanguageHelper.text_ok;
		infoTextInGameFinish.text = LanguageHelper.text_win;
		backTextInGameFail.text = LanguageHelper.text_back;
		infoTextInGameFail.text = LanguageHelper.text_fail;
		infoTextInJumpLevelFinish.text = LanguageHelper.text_jump_level_finish;
		okTextInJumpLevelFinish.text = LanguageHelper.text_ok;
		okTextInUpdate.text = LanguageHelper.text_ok;
		infoTextInUpdate.text = LanguageHelper.text_update;
		targetTextInGameFail.text = LanguageHelper.text_target_volume;
		yoursTextInGameFail.text = LanguageHelper.text_your_volume;

		// The guide captions come from GuideText, which reads the language itself rather than
		// going through LanguageHelper.
		guideText1.text = GuideText.getCommonGuideText1 ();
		guideText2.text = GuideText.getCommonGuideText2 ();
		okInGuide.text = LanguageHelper.text_ok;
	}

	/// <summary>
	/// Holds the current UI strings as static fields. init overwrites all ten for the language
	/// getSystemLanguage returns, which is always English or Chinese, so every field gets set.
	/// </summary>
	public class LanguageHelper{
		public static string text_back;
		public static string text_replay;
		public static string text_ok;
		public static string text_win;
		public static string text_fail;
		public static string text_jump_level_finish;
		public static string text_jump_level;
		public static string text_update;
		public static string text_target_volume;
		public static string text_your_volume;

		public static void init(){
			switch (GlobalGameConfigure.getSystemLanguage ()) {
			case SystemLanguage.English:
				text_back = "Back";
				text_replay = "Replay";
				text_ok = "OK";
				text_win = "Win!";
				text_fail = "Fail!";
				text_jump_level_finish = "Skip Level Success!";
				text_jump_level = "Skip Level";
				text_update = "New version releases!\nClick Ok To Update!";
				text_target_volume = "Target Volume";
				text_your_volume = "Your Volume";
				break;
			case SystemLanguage.Chinese:
				text_back = "返回";
				text_replay = "重玩";
				text_ok = "好的";
				text_win = "胜利!";
				text_fail = "失败!";
				text_jump_level_finish = "跳关成功!";
				text_jump_level = "跳关";
				text_update = "有新版本发布!\n点击好的进行下载";
				text_target_volume = "目标音量";
				text_your_volume = "你的音量";
				break;
			}
		}
	}

	/// <summary>
	/// Skipping is handed wholly to LevelsManager; this handler opens no dialog itself.
	/// </summary>
	public void onJumpLevelClick(){
		LevelsManager.instance.jumpLevel ();
	}

	public void onJumpLevelSuccess(){
	}

	/// <summary>
	/// LoadScene finishes on a later frame, so the overlay is hidden in the same frame the load is
	/// requested.
	/// </summary>
	public void onBackClick(){
		SceneManager.LoadScene ("main");
		hideAllUI ();
	}

	public void onReplayClick(){
		// Set before the reload is requested, so it is in place when the level scene starts.
		LevelsManager.instance.isNewGame = true;
		if (LevelsManager.instance.isCurrentLevelNeedAds()) {
			// The interstitial coroutine runs on the persistent GameAdsManager, so the scene
			// reload below does not cut off its two-second wait.
			replayAds();
		}
		SceneManager.LoadScene (LevelsManager.instance.currentGameName);

	}

	public void onOkInGameFinishDialogClick(){
		SceneManager.LoadScene ("main");
		hideAllUI ();
	}
	
	public void onOkInJumpLevelFinishDialogClick(){
		SceneManager.LoadScene ("main");
		hideAllUI ();
	}

	public void onReplayInFailDialogClick(){
		// Same reload as onReplayClick but with no interstitial request; only the fail dialog is
		// hidden, and mainUI stays up.
		LevelsManager.instance.isNewGame = true;
		SceneManager.LoadScene (LevelsManager.instance.currentGameName);
		gameFailDialog.SetActive (false);
	}

	public void onCloseInUpdateDialogClick(){
		gameUpdateDialog.SetActive (false);
	}

	public void onOkInUpdateDialogClick(){
		// The dialog closes right after the URL from RemoteConfig is handed to the system.
		Application.OpenURL (RemoteConfig.androidUpdateURL);
		gameUpdateDialog.SetActive (false);
	}

	/// <summary>
	/// Leaves the guide, update and toast dialogs as they are.
	/// </summary>
	public void hideAllUI(){
		mainUI.SetActive (false);
		gameFinishDialog.SetActive (false);
		jumpLevelFinishDialog.SetActive (false);
		gameFailDialog.SetActive (false);
	}

	public void replayAds(){
		// A null callback, so nothing runs when the ad finishes; GameAdsManager itself skips the
		// ad when ads are removed.
		GameAdsManager.instance.showReplayInterstitial (null);
	}

	/// <summary>
	/// Opens the guide and requests the hint interstitial without the isCurrentLevelNeedAds check
	/// that showHintAds makes.
	/// </summary>
	public void guide(){
		GameAdsManager.instance.showHintInterstitial (null);
		guideDialog.SetActive (true);
	}

	public void showHintAds(){
		if (LevelsManager.instance.isCurrentLevelNeedAds()) {
			GameAdsManager.instance.showHintInterstitial(null);
		}
	}

	public void refreshRemoveAdsInFail(){
		// The button stays visible until GlobalGameConfigure's remove_ads flag is set.
		bool showRemoveAds = true;

		if (GlobalGameConfigure.hasRemoveAds ()) {
			showRemoveAds = false;
		}
		removeAdsInFail.SetActive (showRemoveAds);
	}

	public void onRemoveAdsClick(){
		// The success callback is passed as a method group, and the third argument is null.
		IAPManager.instance.pay ("com.zenreza.volumecontroller.ios.removeads", onRemoveAdsSuccessInFail, null);
	}
	
	public void onRemoveAdsSuccessInFail(){
		// The flag is saved before the refresh, so refreshRemoveAdsInFail reads the new value and
		// hides the button.
		GlobalGameConfigure.removeAds ();
		refreshRemoveAdsInFail ();
		
		// Stays empty only for a language without a case, and getSystemLanguage returns neither.
		string text = string.Empty;
		switch (GlobalGameConfigure.getSystemLanguage ()) {
		case SystemLanguage.English:
			text = "Remove Ads Success!";
			break;
		case SystemLanguage.Chinese:
			text = "移除广告成功!";
			break;
		}
		toastText.text = text;
		toastDialog.SetActive (true);
		// A coroutine on this persistent object hides the toast two seconds later.
		StartCoroutine (hideGameObjectAfterWhile(2f, toastDialog));
	}
	
	/// <summary>
	/// Each call hides obj after its own delay, so overlapping toasts share the first deadline. For
	/// example, toasts shown at 0 s and 1.5 s are both hidden at 2 s, giving the second only 0.5 s,
	/// and it is hidden again at 3.5 s.
	/// </summary>
	public IEnumerator hideGameObjectAfterWhile(float time, GameObject obj){
		yield return new WaitForSeconds (time);
		obj.SetActive (false);
	}
}
