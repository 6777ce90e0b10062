// Stand-in for the MoPub ads plug-in: there is no ad network here. An interstitial is ready once
// init ran and its id was added; showing one logs it and records it, then it closes at once and
// the close callback runs.
using System.Collections.Generic;
using UnityEngine;

public class MoPubAdsManager {
	public static MoPubAdsManager instance = new MoPubAdsManager();

	public delegate void OnAdsFinish();
	public OnAdsFinish onAdsFinish;

	public readonly List<string> shownAds = new List<string>();
	readonly List<string> interstitialIds = new List<string>();
	bool inited;

	public void init() {
		inited = true;
	}

	public void addInterstitialId(string id) {
		interstitialIds.Add(id);
	}

	public bool isInterstitialValid(string id) {
		return inited && interstitialIds.Contains(id);
	}

	public void interstitialAds(string id) {
		Debug.Log("interstitial shown: " + id);
		shownAds.Add(id);
		OnAdsFinish finish = onAdsFinish;
		onAdsFinish = null;
		if (finish != null) {
			finish();
		}
	}
}
