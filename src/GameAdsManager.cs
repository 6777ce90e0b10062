/*
 * Wraps interstitial ads for five game moments around MoPubAdsManager. It runs as one persistent
 * instance that its own static constructor creates the first time the class is touched. Each show
 * method stores the caller's callback in onGameAdsFinish. Except for the reward video, each then
 * starts a coroutine, usually only when ads have not been removed, that waits two seconds and
 * shows the ad if MoPubAdsManager reports it valid. onAdsFinish runs and clears the stored
 * callback, so only the latest caller's callback is kept. Background music is silenced for the ad
 * and restored through MoPubAdsManager's finish hook.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameAdsManager : MonoBehaviour {
	public static  GameAdsManager instance;

	/// <summary>
	/// Ad unit ids used as keys with MoPubAdsManager: each is registered in Start, then passed to
	/// the matching validity check and to showIAdAfterWhile.
	/// </summary>
	public const string mopubIdGameSuccess = "YOUR_MOPUB_AD_UNIT_ID_GAME_SUCCESS";
	public const string mopubIdGameFail = "YOUR_MOPUB_AD_UNIT_ID_GAME_FAIL";
	public const string mopubIdJumpLevel = "YOUR_MOPUB_AD_UNIT_ID_JUMP_LEVEL";
	public const string mopubIdReplay = "YOUR_MOPUB_AD_UNIT_ID_REPLAY";
	public const string mopubIdHint = "YOUR_MOPUB_AD_UNIT_ID_HINT";

	/// <summary>
	/// Signature of the one-shot callback that callers hand to the show methods; a null callback is
	/// allowed and makes onAdsFinish do nothing.
	/// </summary>
	public delegate void OnGameAdsFinish ();
	public OnGameAdsFinish onGameAdsFinish;

	
	// Use this for initialization
	void Start () {
		// Runs on the component the static constructor added; init is called before any of the
		// five interstitial ids is registered.
		MoPubAdsManager.instance.init ();
		MoPubAdsManager.instance.addInterstitialId (mopubIdGameSuccess);
		MoPubAdsManager.instance.addInterstitialId (mopubIdGameFail);
		MoPubAdsManager.instance.addInterstitialId (mopubIdJumpLevel);
		MoPubAdsManager.instance.addInterstitialId (mopubIdReplay);
		MoPubAdsManager.instance.addInterstitialId (mopubIdHint);
	}

	/// <summary>
	/// Runs once, on first use of the class, such as reading GameAdsManager.instance in Main.Start.
	/// It builds its own host object, so no scene has to contain one. DontDestroyOnLoad keeps that
	/// object, and every coroutine started on it, alive across the many SceneManager.LoadScene
	/// calls.
	/// </summary>
	static GameAdsManager(){
		GameObject container = new GameObject ("GameAdsManager");
		instance = container.AddComponent<GameAdsManager> ();
		DontDestroyOnLoad (container);
	}

	public bool isGameFailInterstitialValid(){
		return MoPubAdsManager.instance.isInterstitialValid (mopubIdGameFail);
	}

	/// <summary>
	/// The callback is stored even when ads are removed. In that case it only runs if onAdsFinish
	/// is called from elsewhere.
	/// </summary>
	public void showGameFailInterstitial(OnGameAdsFinish onGameAdsFinish){
		// Overwrites any callback still pending from an earlier show call.
		this.onGameAdsFinish = onGameAdsFinish;
		if (!GlobalGameConfigure.hasRemoveAds ()) {
			StartCoroutine (showIAdAfterWhile (mopubIdGameFail));
		}
	}

	public bool isGameFinishInterstitialValid(){
		return MoPubAdsManager.instance.isInterstitialValid (mopubIdGameSuccess);
	}

	public void showGameFinishInterstitial(OnGameAdsFinish onGameAdsFinish){
		this.onGameAdsFinish = onGameAdsFinish;

		if (!GlobalGameConfigure.hasRemoveAds ()) {
			StartCoroutine (showIAdAfterWhile (mopubIdGameSuccess));
		}
	}

	public bool isRewardVideoValid(){
		// Always true, without asking MoPubAdsManager.
		return true;
	}

	public void showRewardVideo(OnGameAdsFinish onGameAdsFinish){
		// No ad is shown: the callback is stored, then run and cleared at once by onAdsFinish, so
		// the caller continues immediately.
		this.onGameAdsFinish = onGameAdsFinish;

		onAdsFinish ();
	}

	public bool isJumpLevelInterstitialValid(){
		return MoPubAdsManager.instance.isInterstitialValid (mopubIdJumpLevel);
	}

	public void showJumpLevelInterstitial(OnGameAdsFinish onGameAdsFinish){
		this.onGameAdsFinish = onGameAdsFinish;
		StartCoroutine (showIAdAfterWhile (mopubIdJumpLevel));
	}

	public bool isReplayInterstitialValid(){
		return MoPubAdsManager.instance.isInterstitialValid (mopubIdReplay);
	}

	public void showReplayInterstitial(OnGameAdsFinish onGameAdsFinish){
		this.onGameAdsFinish = onGameAdsFinish;
		if (!GlobalGameConfigure.hasRemoveAds ()) {
			StartCoroutine (showIAdAfterWhile (mopubIdReplay));
		}
	}

	public bool isHintInterstitialValid(){
		return MoPubAdsManager.instance.isInterstitialValid (mopubIdHint);
	}

	public void showHintInterstitial(OnGameAdsFinish onGameAdsFinish){
		this.onGameAdsFinish = onGameAdsFinish;
		if (!GlobalGameConfigure.hasRemoveAds ()) {
			StartCoroutine (showIAdAfterWhile (mopubIdHint));
		}
	}

	/// <summary>
	/// Runs the stored callback at most once; clearing it right after the call means a second
	/// onAdsFinish does nothing until a show method stores a new one.
	/// </summary>
	public void onAdsFinish(){
		if (onGameAdsFinish != null) {
			onGameAdsFinish ();
			onGameAdsFinish = null;
		}
	}

	/// <summary>
	/// Validity is checked after the two-second wait, not when the coroutine starts. An ad that is
	/// not valid then is skipped without a call, and any stored callback stays pending.
	/// </summary>
	public IEnumerator showIAdAfterWhile(string mopubId){
		yield return new WaitForSeconds (2f);
		if (MoPubAdsManager.instance.isInterstitialValid (mopubId)) {
			// Music is muted during the ad and resumed only if it was on before. Only the player is
			// muted, so the saved setting stays on if the ad never finishes.
			if (GlobalBgMusic.instance.isMusicOn ()) {
				GlobalBgMusic.instance.bgPlayer.volume = 0;
				// Assigned, not added, so it replaces whatever handler MoPubAdsManager held;
				// resumeMusic reapplies the saved volume after the ad.
				MoPubAdsManager.instance.onAdsFinish = GlobalBgMusic.instance.resumeMusic;
				MoPubAdsManager.instance.interstitialAds (mopubId);
			} else {
				MoPubAdsManager.instance.interstitialAds (mopubId);
			}
		}
	}
}
