/*
 * Plays one looping background track on a persistent object that the class creates for itself. It
 * stores the music on/off flag and a 0–100 volume in PlayerPrefs. Muting sets the volume to zero
 * while the clip keeps playing, and any volume applied to the player is the saved value divided by
 * 100.
 */
using UnityEngine;

public class GlobalBgMusic : MonoBehaviour {
	public static GlobalBgMusic instance;

	public AudioSource bgPlayer;

	static GlobalBgMusic(){
		GameObject container = new GameObject ("GlobalBgMusic");
		instance = container.AddComponent<GlobalBgMusic> ();
		instance.initBgPlayer ();
		DontDestroyOnLoad (container);
	}
	
	// Use this for initialization
	void Start () {
	}

	public void initBgPlayer(){
		// The clip always starts playing; the on/off flag only picks the volume, e.g. a saved 75
		// gives 0.75 and off gives 0.
		bgPlayer = gameObject.AddComponent <AudioSource>();
		AudioClip bgClip = Resources.Load ("game_bg_music", typeof(AudioClip)) as AudioClip;
		bgPlayer.clip = bgClip;
		bgPlayer.loop = true;
		bgPlayer.Play ();
		if (isMusicOn ()) {
			bgPlayer.volume = getBgMusicVolume () / 100.0f;
		} else {
			bgPlayer.volume = 0;
		}
	}

	public void stopMusic(){
		instance.bgPlayer.volume = 0;
		// stopMusic and resumeMusic change both the live volume and the saved flag, unlike the ad
		// mute in GameAdsManager, which changes only the volume.
		PlayerPrefs.SetInt ("isBgMusicOn", 0);
	}

	public void resumeMusic(){
		instance.bgPlayer.volume = GlobalBgMusic.instance.getBgMusicVolume () / 100.0f;
		PlayerPrefs.SetInt ("isBgMusicOn", 1);
	}

	public bool isMusicOn(){
		// Defaults to on when nothing has been saved.
		return PlayerPrefs.GetInt ("isBgMusicOn", 1) == 1 ? true : false;
	}

	public int getBgMusicVolume(){
		return PlayerPrefs.GetInt ("BgMusicVolume", 100);
	}

	/// <summary>
	/// Clamps to 0–100 before saving, e.g. 150 becomes 100 and -5 becomes 0. While music is off,
	/// only the saved value changes, and resumeMusic applies it later.
	/// </summary>
	public void setBgMusicVolume(int volume){
		if (volume > 100) {
			volume = 100;
		}
		if (volume < 0) {
			volume = 0;
		}
		PlayerPrefs.SetInt ("BgMusicVolume", volume);
		if (isMusicOn()) {
			instance.bgPlayer.volume = getBgMusicVolume () / 100.0f;
		}
	}
}
