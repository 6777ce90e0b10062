/*
 * Runs a persistent level-result controller whose static constructor creates its own host object,
 * kept across scene loads, the first time the type is touched. It tracks the current level by name
 * and records completion in PlayerPrefs under "level-finish-" plus the index that
 * GlobalGameConfigure maps from that name. Fail and finish callbacks fill in and open the matching
 * dialog after half a second and show an interstitial ad for levels past index 2. A paid level
 * skip runs a one-shot callback, marks the level done and opens the skip dialog.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelsManager : MonoBehaviour{
	public static LevelsManager instance;
	public string currentGameName;
	public delegate void OnJumpLevelSuccess ();
	public OnJumpLevelSuccess onJumpLevelSuccessDelegate;
	static LevelsManager(){
		GameObject gameObject = new GameObject ("LevelsManager");
		instance = gameObject.AddComponent<LevelsManager> ();
		DontDestroyOnLoad (gameObject);
	}
	public bool isNewGame = true;
	// Use this for initialization
	void Start () {
	}

	public void onLevelFail(int targetVolume,int userVolume,params object[] arg){
		// isNewGame gates both fail and finish, so only the first result of a round shows a dialog
		// and ad; both clear it.
		if (isNewGame) {
			isNewGame = false;
			if(instance.isCurrentLevelNeedAds()){
				GameAdsManager.instance.showGameFailInterstitial (null);
			}
			// The fail dialog's text fields are filled now, so they already hold the two volumes
			// when the coroutine activates the dialog half a second later.
			GlobalGameUI.instance.globalGameUI.targetVolumeTextInGameFail.text = targetVolume.ToString();
			GlobalGameUI.instance.globalGameUI.yoursVolumeTextInGameFail.text = userVolume.ToString();

			StartCoroutine(showGameFailDialog());
	}
	}
	public IEnumerator showGameFailDialog(){
		yield return new WaitForSeconds (0.5f);
		GlobalGameUI.instance.globalGameUI.gameFailDialog.SetActive (true);
		GlobalGameUI.instance.globalGameUI.refreshRemoveAdsInFail ();

	}
	public void onLevelFinish(int targetVolume,params object[] arg){
		if (isNewGame) {
			isNewGame = false;
			// Completion is stored before the ad and dialog, so the level counts as finished even
			// if the player never dismisses them.
			finishLevel ();
			if(instance.isCurrentLevelNeedAds()){
				GameAdsManager.instance.showGameFinishInterstitial (null);
			}
			GlobalBgMusic.instance.setBgMusicVolume (targetVolume);
			StartCoroutine(showGameSuccessDialog());
	}
	}
	public IEnumerator showGameSuccessDialog(){
		yield return new WaitForSeconds (0.5f);
		GlobalGameUI.instance.globalGameUI.gameFinishDialog.SetActive (true);
	}
	public void jumpLevel(){
		// onJumpLevelSuccess is handed to the purchase as its success callback, so the level is
		// only marked done once IAPManager reports a completed payment.
		IAPManager.instance.pay ("com.zenreza.volumecontroller.ios.levelskip", onJumpLevelSuccess, null);
	}

	public bool isCurrentLevelFinish(){
		int levelIndex = GlobalGameConfigure.levelNameToIndex (currentGameName);
		// Only a stored value of exactly 1 counts as finished; a missing key reads as 0, so levels
		// never finished return false.
		return PlayerPrefs.GetInt ("level-finish-"+levelIndex,0)==1;
	}
	public bool isLevelFinish(int level){
		return PlayerPrefs.GetInt ("level-finish-"+level,0)==1;
	}

	public void onJumpLevelSuccess(){
		// The delegate is called once and then cleared, so a subscriber set before a purchase
		// fires for that purchase only.
		if (onJumpLevelSuccessDelegate != null) {
			onJumpLevelSuccessDelegate ();
			onJumpLevelSuccessDelegate = null;
		}
		finishLevel();
		GlobalGameUI.instance.globalGameUI.jumpLevelFinishDialog.SetActive (true);
	}

	private void finishLevel(){
		int levelIndex = GlobalGameConfigure.levelNameToIndex (currentGameName);
		PlayerPrefs.SetInt ("level-finish-"+levelIndex,1);
	}
	public void finishLevel(int level){
		PlayerPrefs.SetInt ("level-finish-"+level,1);
	}

	public bool isCurrentLevelNeedAds(){
		// The index decides the ad: index 2 gives 2 > 2, false, so no ad; index 3 gives true.
		return GlobalGameConfigure.levelNameToIndex (instance.currentGameName) > 2;
	}
}
