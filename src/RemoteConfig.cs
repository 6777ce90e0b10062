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
		string iNVersion = string.Empty;
		string iNURL = string.Empty;
		// sVersion is this build's own version; a remote value above it triggers the update
		// prompt.
		int sVersion = -1;     
		iNVersion = "InternationalAndroidVersion";
		iNURL = "InternationalAndroidUpdateURL";
		sVersion = 1;//自身版本号


        int inVersion = RemoteSettings.GetInt(iNVersion, 0);
		// The prompt shows at most once per local calendar day, keyed by the yyyyMMdd string.
		if (inVersion > sVersion && !PlayerPrefs.GetString("last_update_pop_date",string.Empty).Equals(getDate())) {
			//有更新 
			androidUpdateURL = RemoteSettings.GetString(iNURL,"http://zenreza.net");
			PlayerPrefs.SetString("last_update_pop_date",getDate());
			GlobalGameUI.instance.globalGameUI.gameUpdateDialog.SetActive(true);
		}
	}

	public string getDate(){
		System.DateTime now = System.DateTime.Now;
		return now.ToString("yyyyMMdd");

	}
}
