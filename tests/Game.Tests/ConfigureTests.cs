/*
 * Checks configuration lookups: the index of a level name, which current game needs ads, and how
 * the device language from LANG yields to a saved choice. Every test but the first reruns itself
 * on a fresh load through Host.Fresh, so the singletons and saved values start empty.
 */
using System;
using UnityEngine;
using Xunit;

public class ConfigureTests {
	[Fact]
	public void LevelNameToIndexFindsTheLevelOrAnswersMinusOne() {
		Assert.Equal(9, GlobalGameConfigure.levelNameToIndex("level16"));
		Assert.Equal(-1, GlobalGameConfigure.levelNameToIndex("level10"));
	}

	[Fact]
	public void AdsStartAtLevelThree() {
		if (Host.Fresh(this)) return;
		LevelsManager.instance.currentGameName = "HorizontalParabola";
		Assert.False(LevelsManager.instance.isCurrentLevelNeedAds());
		LevelsManager.instance.currentGameName = "level14";
		Assert.True(LevelsManager.instance.isCurrentLevelNeedAds());
	}

	[Fact]
	public void SavedLanguageWinsOverTheDevice() {
		if (Host.Fresh(this)) return;
		string lang = Environment.GetEnvironmentVariable("LANG");
		try {
			foreach (string device in new[] { "zh_CN.UTF-8", "zh_TW.UTF-8" }) {
				Environment.SetEnvironmentVariable("LANG", device);
				Assert.Equal(SystemLanguage.Chinese, GlobalGameConfigure.getSystemLanguage());
			}
			GlobalGameConfigure.setSystemLanguage(SystemLanguage.English);
			Assert.Equal(SystemLanguage.English, GlobalGameConfigure.getSystemLanguage());
		} finally {
			// LANG is process-wide and the fresh load shares the process, so it is put back even
			// when an assertion throws.
			Environment.SetEnvironmentVariable("LANG", lang);
		}
	}
}
