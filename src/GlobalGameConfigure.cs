/*
 * Holds compile-time flags and the static game settings: the table from level number to scene
 * name, the saved language choice and the remove-ads flag. The static constructor fills the table
 * once. Language and remove-ads state live in PlayerPrefs and are read fresh on each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalGameConfigure : MonoBehaviour {
	public const bool isRelease = true;
	public const bool levelsCheat = false;
	public const bool checkdecompiler = true;

	public const int gameVersion = 2;
	public const int androidInternationalGameVersion = 1;
	public const bool isChineseVersion = false;
	
	/// <summary>
	/// Maps level numbers 1 to 15 to the scene names that Main.onLevelClick loads.
	/// </summary>
	public static Dictionary<int, string> levelsData;

	static GlobalGameConfigure(){
		levelsData = new Dictionary<int, string> ();
		initLevelsData ();
	}

	/// <summary>
	/// Must run only once. Dictionary.Add throws ArgumentException for a key already present, so a
	/// second call fails on level 1.
	/// </summary>
	public static void initLevelsData(){
		levelsData.Add (1, "RandomPlusMinus");
        levelsData.Add(2, "HorizontalParabola");
        levelsData.Add(3, "level14");
        levelsData.Add(4, "BinarySwitcher");
        levelsData.Add(5, "BoxPaint");
        levelsData.Add(6, "level3");
        levelsData.Add(7, "level15");
        levelsData.Add(8, "AccelerationVolume");
        levelsData.Add(9, "level16");
        levelsData.Add(10, "level5");
        levelsData.Add(11, "CastTarget");
        levelsData.Add(12, "level19");
        levelsData.Add(13, "level17");
        levelsData.Add(14, "FallingCube");
        levelsData.Add(15, "BatteryGame");
    }

	/// <summary>
	/// Searches the keys one by one and returns the level number whose scene name matches, e.g.
	/// BoxPaint gives 5. It returns -1 when no entry matches, and the comparison is case-sensitive.
	/// </summary>
	public static int levelNameToIndex(string levelName){
		int index = -1;
		foreach (int a in levelsData.Keys) {
			if (levelsData[a].Equals(levelName)) {
				index = a;
				break;
			}
		}
		return index;
	}

	/// <summary>
	/// A saved choice wins. Otherwise Chinese is used only when the device language is Chinese,
	/// simplified or traditional, and everything else falls back to English.
	/// </summary>
	public static SystemLanguage getSystemLanguage(){
		// The saved string is compared with the enum names that setSystemLanguage writes, such as
		// English; an empty or any other saved value falls through to the device check.
		string language = PlayerPrefs.GetString ("language", string.Empty);
		SystemLanguage device = Application.systemLanguage;
		if (language.Equals (SystemLanguage.English.ToString ())) {
			return SystemLanguage.English;
		} else if (language.Equals (SystemLanguage.Chinese.ToString ())) {
			return SystemLanguage.Chinese;
		} else if (device == SystemLanguage.Chinese || device == SystemLanguage.ChineseSimplified || device == SystemLanguage.ChineseTraditional) {
			return SystemLanguage.Chinese;
		} else {
			return SystemLanguage.English;
		}
	}

	public static void setSystemLanguage(SystemLanguage language){
		PlayerPrefs.SetString ("language", language.ToString ());
	}

	public static void removeAds(){
		// Nothing in these methods clears the flag, so once it is set, hasRemoveAds keeps
		// returning true.
		PlayerPrefs.SetInt ("remove_ads", 1);
	}

	public static bool hasRemoveAds(){
		// Defaults to 0, so ads are shown until removeAds is called.
		return PlayerPrefs.GetInt ("remove_ads", 0) == 1 ? true : false;
	}
}
