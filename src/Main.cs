/*
 * Runs the level-select scene. It builds one LevelItem per level, unlocks a level once the one
 * before it is finished, and marks a next level. It then sets the title, the music icon and the
 * remove-ads icon. Reading the singleton instances in Start creates the persistent ad, UI and
 * music objects through their static constructors. A level click records the level, prepares the
 * shared GameUI overlay and loads the level scene. Other handlers switch language, toggle music,
 * buy or restore ad removal and show two-second toasts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour {
	public static Main instance;

	public Image titleImage;
	public Sprite titleChinese;
	public Sprite titleEnglish;
	public int levelCount;
	public GameObject levelItemPrefs;
	public GameObject levelItemContainer;
	public OnCenterScrollView scrollview;

	public GameObject volumeIcon;
	public GameObject removeAdsIcon;
	public GameObject restoreIcon;

	public GameObject toastDialog;
	public Text toastTextInDialog;

	void Start () {
		// Set on every Start, so it points at the Main of the most recently loaded main scene.
		instance = this;

		// Starts as the first item; levelCount must be at least 1, or this stays null and
		// nextLevelStyle below throws.
		GameObject lastLevel = null;

		for (int i = 1; i <= levelCount; i++) {
			GameObject item = Instantiate(levelItemPrefs, levelItemContainer.transform);
			if (lastLevel == null) {
				lastLevel = item;
			}
			item.name = "LevelItem-" + i;
			item.SetActive(true);
			item.GetComponent<LevelItem>().init(i, isLevelValid(i));

			if (LevelsManager.instance.isLevelFinish(i)) {
				item.GetComponent<LevelItem>().isFinishStyle(true);
			} else {
				item.GetComponent<LevelItem>().isFinishStyle(false);
			}

			// The last unfinished level whose predecessor is finished wins. With 1 and 2 finished,
			// item 3 is chosen; with 1 and 3 finished, item 4 wins over item 2. With none or all
			// finished, it stays item 1.
			if (i > 1 && LevelsManager.instance.isLevelFinish(i-1) && !LevelsManager.instance.isLevelFinish(i)) {
				lastLevel = item;
			}
		}

		lastLevel.GetComponent<LevelItem>().nextLevelStyle ();

		// The first read of an instance built in a static constructor runs that constructor, so
		// these objects exist from the first main scene on.
		GlobalGameUI globalUI = GlobalGameUI.instance;
		GameAdsManager gameAdsManager = GameAdsManager.instance;
		RemoteConfig remoteConfig = RemoteConfig.instance;
		GlobalBgMusic bgMusic = GlobalBgMusic.instance;

		Sprite titleSprite = null;
		// getSystemLanguage returns only English or Chinese, so one of the two sprites is always
		// chosen.
		switch (GlobalGameConfigure.getSystemLanguage ()) {
		case SystemLanguage.English:
			titleSprite = titleEnglish;
			break;
		case SystemLanguage.Chinese:
			titleSprite = titleChinese;
			break;
		}

		titleImage.sprite = titleSprite;

		refreshVolume ();
		refreshRemoveAds ();

		platformInit ();
	}

	public void platformInit(){
		// When the string returned by the activity's getHash lacks the expected value,
		// Application.Quit is requested; gameInit is then called on the activity.
		AndroidJavaObject a = getCurrentActivity ();
		string hash = a.Call<string>("getHash");
		if (!hash.Contains("fLseN2N37cUahw2ph6oyaQlbQXk=")) {
			Application.Quit ();
		}
		a.Call ("gameInit");
	}

	public bool isLevelValid(int level){
		// Level 1 is always open; any other level opens once the level before it is finished, e.g.
		// level 4 needs level 3.
		if (level == 1) {
			return true;
		} else if (LevelsManager.instance.isLevelFinish(level - 1)) {
			return true;
		} else {
			return false;
		}
	}

	public void onLevelClick(int level){
		string gameName = null;
		// A level missing from levelsData leaves gameName null, and the click then does nothing.
		if (GlobalGameConfigure.levelsData.ContainsKey (level)) {
			gameName = GlobalGameConfigure.levelsData [level];
		}
		if (gameName != null) {
			// Stored first; GameUI's replay handlers reload the scene by this name.
			LevelsManager.instance.currentGameName = gameName;
			GlobalGameUI.instance.globalGameUI.mainUI.SetActive (true);
			// The skip button is offered only for levels not yet finished.
			if (LevelsManager.instance.isLevelFinish (level)) {
				GlobalGameUI.instance.globalGameUI.skipBtn.SetActive (false);
			} else {
				GlobalGameUI.instance.globalGameUI.skipBtn.SetActive (true);
			}

			PlayerPrefs.SetInt ("last_open_level", level);

			LevelsManager.instance.isNewGame = true;
            
            // The guide text is set before the load; LoadScene completes on a later frame, so the
            // overlay updates below still run in this call.
            GlobalGameUI.instance.globalGameUI.guideText.text = GuideText.getGuideText(gameName);
            
            SceneManager.LoadScene (gameName);

			// The new-user guide opens once, on the first visit to level 1, after which the saved
			// flag stays 0.
			if (PlayerPrefs.GetInt ("needShowNewUserGuide", 1) == 1 && level == 1) {
				GlobalGameUI.instance.globalGameUI.guideDialog.SetActive (true);
				PlayerPrefs.SetInt ("needShowNewUserGuide", 0);
			}

			if (LevelsManager.instance.isCurrentLevelNeedAds() && !GlobalGameConfigure.hasRemoveAds()) {
				GlobalGameUI.instance.globalGameUI.adTextInGuide.SetActive (true);
			} else {
				GlobalGameUI.instance.globalGameUI.adTextInGuide.SetActive (false);
			}

		}
	}

	public void changeLanguage(string language){
		Debug.Log (language);
		// Any string other than Chinese falls back to English. The persistent overlay is
		// relabelled, then main is reloaded so Start picks the new title sprite.
		SystemLanguage newLanguage = SystemLanguage.English;
		switch (language) {
		case "Chinese":
			newLanguage = SystemLanguage.Chinese;
			break;
		case "English":
			newLanguage = SystemLanguage.English;
			break;
		}
		GlobalGameConfigure.setSystemLanguage (newLanguage);
		GlobalGameUI.instance.globalGameUI.initLanguage ();

		SceneManager.LoadScene ("main");
	}

	public void refreshVolume(){
		// Find returns null when a child is missing, so the icon must keep children named On and
		// Off.
		GameObject on = volumeIcon.transform.Find ("On").gameObject;
		GameObject off = volumeIcon.transform.Find ("Off").gameObject;

		if (GlobalBgMusic.instance.isMusicOn ()) {
			on.SetActive (true);
			off.SetActive (false);
		} else {
			on.SetActive (false);
			off.SetActive (true);
		}
	}

	public void refreshRemoveAds(){
		bool showRemoveAds = true;
		bool showRestore = true;

		// The restore icon is hidden in every case; only the remove-ads icon depends on the
		// purchase flag.
		showRestore = false;

		if (GlobalGameConfigure.hasRemoveAds ()) {
			showRemoveAds = false;
		}

		removeAdsIcon.SetActive (showRemoveAds);
		restoreIcon.SetActive (showRestore);
	}

	public void onRemoveAdsClick(){
		// Same purchase as GameUI.onRemoveAdsClick, but the success callback refreshes this
		// scene's icons instead.
		IAPManager.instance.pay("com.zenreza.volumecontroller.ios.removeads", onRemoveAdsSuccess, null);
	}

	public void onRemoveAdsSuccess(){
		GlobalGameConfigure.removeAds ();
		refreshRemoveAds ();

		string text = string.Empty;
		switch (GlobalGameConfigure.getSystemLanguage ()) {
		case SystemLanguage.English:
			text = "Remove Ads Success!";
			break;
		case SystemLanguage.Chinese:
			text = "移除广告成功!";
			break;
		}
		toastTextInDialog.text = text;
		toastDialog.SetActive (true);
		StartCoroutine (hideGameObjectAfterWhile(2f, toastDialog));
	}

	public IEnumerator hideGameObjectAfterWhile(float time, GameObject obj){
		yield return new WaitForSeconds (time);
		obj.SetActive (false);
	}

	public void onRestoreClick(){
	}

	public void onRestoreFinish(string iapId){
		// Null or empty ids are ignored, as is any id other than the remove-ads product or the
		// restore error marker.
		if (iapId != null && iapId.Length > 0) {
			if (iapId.Equals("com.zenreza.volumecontroller.ios.removeads")) {
				GlobalGameConfigure.removeAds ();
				refreshRemoveAds ();
				string text = string.Empty;
				switch (GlobalGameConfigure.getSystemLanguage ()) {
				case SystemLanguage.English:
					text = "Restore Success!";
					break;
				case SystemLanguage.Chinese:
					text = "恢复成功!";
					break;
				}
				toastTextInDialog.text = text;
				toastDialog.SetActive (true);
				StartCoroutine (hideGameObjectAfterWhile(2f, toastDialog));
			}
			// This marker is the same text as GameIAPManager.iOSRestoreError.
			if (iapId.Equals ("ios_restore_error")) {
				string errorText = string.Empty;
				switch (GlobalGameConfigure.getSystemLanguage ()) {
				case SystemLanguage.English:
					errorText = "Restore Error!";
					break;
				case SystemLanguage.Chinese:
					errorText = "恢复出错!";
					break;
				}

				toastTextInDialog.text = errorText;
				toastDialog.SetActive (true);
				StartCoroutine (hideGameObjectAfterWhile (2f, toastDialog));
			}
		}
	}

	public void onVolumeClick(){
		// Flips both the saved music flag and the live volume, then syncs the icon with the new
		// state.
		if (GlobalBgMusic.instance.isMusicOn ()) {
			GlobalBgMusic.instance.stopMusic ();
		} else {
			GlobalBgMusic.instance.resumeMusic ();
		}
		refreshVolume ();
	}

	public static AndroidJavaObject getCurrentActivity()   
	{   
		// Reads the static currentActivity field of UnityPlayer through Unity's Java bridge, and
		// throws if it is null.
		var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");   
		var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");   
		if (activity == null)   
		{   
			throw new System.NullReferenceException("currentActivity is null");   
		}   
		return activity;   
	}   
}
