using System;
using UnityEngine;
using System.Runtime.InteropServices;
/*
 * 系统接口类
 * 统一管理，所有系统接口在此调用
 * 
 */
public class SenseInterfaces : MonoBehaviour {
	public static SenseInterfaces instance;
	
	[DllImport("__Internal", EntryPoint = "__getPhonePower")]
	private static extern int __getPhonePower();
	
	
	static SenseInterfaces(){
		GameObject senseInterface = new GameObject ("SenseInterfaces");
		instance = senseInterface.AddComponent<SenseInterfaces> ();
		DontDestroyOnLoad (senseInterface);
	}
	
	public int getPhonePower(){
#if UNITY_ANDROID && !UNITY_EDITOR
		using (AndroidJavaObject activity = getCurrentActivity()) {
			return activity.Call<int>("getPhonePower");
		}
        #elif UNITY_IPHONE && !UNITY_EDITOR
       return __getPhonePower();
#else
		return 0;
#endif
	}

#if UNITY_ANDROID && !UNITY_EDITOR
		public static AndroidJavaObject getCurrentActivity(){
			AndroidJavaObject jo;
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			}
			if (jo == null) {
				throw new NullReferenceException("currentActivity is null");
			}
			return jo;
		}
		#endif
}
