// Stand-in for the engine (Unity): the Android bridge and remote settings. The current activity is
// a stand-in device: its hash is never the game's signature, so the signature check quits as on a
// copy that is not the signed build. Remote settings are values that the host holds.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		readonly string className;

		public AndroidJavaObject(string className) {
			this.className = className;
		}

		// No Java reference is held here, so there is nothing to release.
		public void Dispose() {
		}

		public T Call<T>(string methodName, params object[] args) {
			return (T)Invoke(methodName);
		}

		public void Call(string methodName, params object[] args) {
			Invoke(methodName);
		}

		object Invoke(string methodName) {
			switch (methodName) {
			case "getHash":
				return "stand-in-device-unsigned";
			case "getPhonePower":
				return Engine.batteryLevel;
			case "gameInit":
				Debug.Log("activity: gameInit");
				return null;
			}
			throw new InvalidOperationException(className + " has no method " + methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}

		public T GetStatic<T>(string fieldName) where T : class {
			return fieldName == "currentActivity" ? new AndroidJavaObject("activity") as T : null;
		}
	}

	// The engine fetches these and raises Updated; here the host sets them and calls ForceUpdate.
	public static class RemoteSettings {
		public static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static event Action Updated;

		public static int GetInt(string key, int defaultValue) {
			return values.TryGetValue(key, out object v) ? Convert.ToInt32(v) : defaultValue;
		}

		public static string GetString(string key, string defaultValue) {
			return values.TryGetValue(key, out object v) ? v.ToString() : defaultValue;
		}

		public static void ForceUpdate() {
			if (Updated != null) {
				Updated();
			}
		}
	}
}
