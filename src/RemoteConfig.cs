/*
 * Keeps a persistent object created on first type access that listens for RemoteSettings updates.
 * On each update it compares the remote Android version with this build's and, if the remote one
 * is higher and the prompt has not shown today, stores the remote update URL and opens the update
 * dialog.
 */
using UnityEngine;

public class RemoteConfig : MonoBehaviour {
	
	public static RemoteConfig instance;

	public static string androidUpdateURL = "http://zenreza.net";

	static RemoteConfig() {
		GameObject remoteConfigs = new GameObject ("RemoteConfig");
		instance = remoteConfigs.AddComponent<RemoteConfig> ();
		DontDestroyOnLoad (remoteConfigs);
		instance.init ();

	}

	void HandleRemoteUpdate()
	{
		Debug.Log(RemoteSettings.GetString("RSTest","Fail"));
		androidData ();
	}
	public void init(){
		
		RemoteSettings.Updated+= HandleRemoteUpdate;
		
	}

    private void androidData()
    {
		string versionKey = "InternationalAndroidVersion";
		string urlKey = "InternationalAndroidUpdateURL";
		// ownVersion is this build's own version; a remote value above it triggers the update
		// prompt.
		int ownVersion = GlobalGameConfigure.androidInternationalGameVersion;//自身版本号


        int remoteVersion = RemoteSettings.GetInt(versionKey, 0);
		// The yyyyMMdd date saved in PlayerPrefs limits the prompt to once per local calendar day.
		if (remoteVersion > ownVersion && !PlayerPrefs.GetString("last_update_pop_date",string.Empty).Equals(getDate())) {
			//有更新 
			androidUpdateURL = RemoteSettings.GetString(urlKey,"http://zenreza.net");
			PlayerPrefs.SetString("last_update_pop_date",getDate());
			GlobalGameUI.instance.globalGameUI.gameUpdateDialog.SetActive(true);
		}
	}

	public string getDate(){
		System.DateTime now = System.DateTime.Now;
		// For example, 5 March 2024 gives "20240305", which is compared as a plain string.
		return now.ToString("yyyyMMdd");

	}
}
