using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton created by the static constructor on first use of the type, and kept across
/// scene loads.
/// </summary>
public class GameAdsManager : MonoBehaviour {
	public static  GameAdsManager instance;

	public const string mopudIdGameSuccess = "YOUR_MOPUB_AD_UNIT_ID_GAME_SUCCESS";
	public const string mopudIdGameFail = "YOUR_MOPUB_AD_UNIT_ID_GAME_FAIL";
	public const string mopudIdJumpLevel = "YOUR_MOPUB_AD_UNIT_ID_JUMP_LEVEL";
	public const string mopudIdReplay = "YOUR_MOPUB_AD_UNIT_ID_REPLAY";
	public const string mopudIdHint = "YOUR_MOPUB_AD_UNIT_ID_HINT";

	public delegate void OnGameAdsFinish ();
	public OnGameAdsFinish onGameAdsFinish;

	
	// Use this for initialization
	void Start () {
		MoPubAdsManager.instance.init ();
		MoPubAdsManager.instance.addInterstitialId (mopudIdGameSuccess);
		MoPubAdsManager.instance.addInterstitialId (mopudIdGameFail);
		MoPubAdsManager.instance.addInterstitialId (mopudIdJumpLevel);
		MoPubAdsManager.instance.addInterstitialId (mopudIdReplay);
		MoPubAdsManager.instance.addInterstitialId (mopudIdHint);
	}

	static GameAdsManager(){
		GameObject container = new GameObject ("GameAdsManager");
		instance = container.AddComponent<GameAdsManager> ();
		DontDestroyOnLoad (container);
	}

	public bool isGameFailInterstitialValid(){
		return MoPubAdsManager.instance.isInterstitialValid (mopudIdGameFail);
	}

	/// <summary>
	/// The callback is stored even when ads are removed. In that case it only runs if onAdsFinihs
	/// is called from elsewhere.
	/// </summary>
	public void showGameFailInterstitial(OnGameAdsFinish onGameAdsFinish){
		this.onGameAdsFinish = onGameAdsFinish;
		if (!GlobalGameConfigure.hasRemoveAds ()) {
			StartCoroutine (showIAdAfterWhile (mopudIdGameFail));
		}
	}

	public bool isGameFinishInterstitialValid(){
		return MoPubAdsManager.instance.isInterstitialValid (mopudIdGameSuccess);
	}

	public void showGameFinishInterstitial(OnGameAdsFinish onGameAdsFinish){
		this.onGameAdsFinish = onGameAdsFinish;

		if (!GlobalGameConfigure.hasRemoveAds ()) {
			StartCoroutine (showIAdAfterWhile (mopudIdGameSuccess));
		}
	}

	public bool isRewardVideoValid(){
		return true;
	}

	/// <summary>
	/// No video is shown; the callback runs immediately, so the reward is always granted.
	/// </summary>
	public void showRewardVideo(OnGameAdsFinish onGameAdsFinish){
		this.onGameAdsFinish = onGameAdsFinish;

		onAdsFinihs ();
	}

	public bool isJumpLevelInterstitialValid(){
		return MoPubAdsManager.instance.isInterstitialValid (mopudIdJumpLevel);
	}

	/// <summary>
	/// Unlike the other show methods, this one does not check hasRemoveAds.
	/// </summary>
	public void showJumpLevelInterstitial(OnGameAdsFinish onGameAdsFinish){
		this.onGameAdsFinish = onGameAdsFinish;
		StartCoroutine (showIAdAfterWhile (mopudIdJumpLevel));
	}

	public bool isReplayInterstitialValid(){
		return MoPubAdsManager.instance.isInterstitialValid (mopudIdReplay);
	}

	public void showReplayInterstitial(OnGameAdsFinish onGameAdsFinish){
		this.onGameAdsFinish = onGameAdsFinish;
		if (!GlobalGameConfigure.hasRemoveAds ()) {
			StartCoroutine (showIAdAfterWhile (mopudIdReplay));
		}
	}

	public bool isHintInterstitialValid(){
		return MoPubAdsManager.instance.isInterstitialValid (mopudIdHint);
	}

	public void showHintIInterstitial(OnGameAdsFinish onGameAdsFinish){
		this.onGameAdsFinish = onGameAdsFinish;
		if (!GlobalGameConfigure.hasRemoveAds ()) {
			StartCoroutine (showIAdAfterWhile (mopudIdHint));
		}
	}

	/// <summary>
	/// The callback is cleared after one call so a later finish event cannot run it twice.
	/// </summary>
	public void onAdsFinihs(){
		if (onGameAdsFinish != null) {
			onGameAdsFinish ();
			onGameAdsFinish = null;
		}
	}

	/// <summary>
	/// Waits 2 seconds, then checks again whether the ad is loaded. If it is not, nothing is shown
	/// and no callback fires.
	/// </summary>
	public IEnumerator showIAdAfterWhile(string mopubId){
		yield return new WaitForSeconds (2f);
		if (MoPubAdsManager.instance.isInterstitialValid (mopubId)) {
			// Music is muted during the ad and resumed only if it was on before. Only the player is
			// muted, so the saved setting stays on if the ad never finishes.
			if (GlobalBgMusic.instance.isMusicOn ()) {
				GlobalBgMusic.instance.bgPlayer.volume = 0;
				MoPubAdsManager.instance.onAdsFinish = GlobalBgMusic.instance.resumeMusic;
				MoPubAdsManager.instance.interstitialAds (mopubId);
			} else {
				MoPubAdsManager.instance.interstitialAds (mopubId);
			}
		}
	}
}
