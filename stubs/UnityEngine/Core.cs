// Stand-in for the engine (Unity): values, time, randomness, saved settings, the application,
// input, and the plain components (audio, camera, canvas, sprites). Own code, written from the
// scripts' calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2(0, 0); }
		}

		public static float Distance(Vector2 a, Vector2 b) {
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) {
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator -(Vector2 a, Vector2 b) {
			return new Vector2(a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator *(Vector2 a, float d) {
			return new Vector2(a.x * d, a.y * d);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}

		public override string ToString() {
			return string.Format("({0:F1}, {1:F1})", x, y);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one {
			get { return new Vector3(1, 1, 1); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public override string ToString() {
			return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white {
			get { return new Color(1, 1, 1, 1); }
		}

		public static Color black {
			get { return new Color(0, 0, 0, 1); }
		}
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public Vector2 size {
			get { return new Vector2(width, height); }
		}
	}

	public struct Bounds {
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			this.size = size;
		}

		public bool Intersects(Bounds other) {
			// Here only x and y are compared, with strict inequality, so boxes that merely touch
			// do not intersect; Unity's Bounds.Intersects also checks z and counts touching edges
			// as intersecting.
			return Math.Abs(center.x - other.center.x) * 2 < size.x + other.size.x
				&& Math.Abs(center.y - other.center.y) * 2 < size.y + other.size.y;
		}
	}

	public static class Mathf {
		public static int Abs(int value) {
			return Math.Abs(value);
		}

		public static float Abs(float f) {
			return Math.Abs(f);
		}

		public static int Max(int a, int b) {
			return Math.Max(a, b);
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static void InitState(int seed) {
			random = new System.Random(seed);
		}

		// The upper bound is excluded.
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Time {
		public static float time {
			get { return (float)Engine.time; }
		}

		public static float deltaTime {
			get { return Engine.frameTime; }
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) {
			return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static void SetInt(string key, int value) {
			values[key] = value;
		}

		public static string GetString(string key, string defaultValue = "") {
			return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetString(string key, string value) {
			values[key] = value;
		}
	}

	public enum SystemLanguage {
		Chinese,
		ChineseSimplified,
		ChineseTraditional,
		English
	}

	public static class Application {
		// The machine's locale, as a device reports it: a LANG of zh_TW or zh_HK is Traditional
		// Chinese, any other starting with "zh" Simplified Chinese, anything else English.
		public static SystemLanguage systemLanguage {
			get {
				string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				if (lang.StartsWith("zh_TW") || lang.StartsWith("zh_HK")) {
					return SystemLanguage.ChineseTraditional;
				}
				return lang.StartsWith("zh") ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
			}
		}

		// No browser here: the address is printed and recorded for the host.
		public static void OpenURL(string url) {
			Debug.Log("OpenURL " + url);
			Engine.openedURLs.Add(url);
		}

		public static void Quit() {
			Engine.quitRequested = true;
		}
	}

	public enum KeyCode {
		LeftArrow,
		RightArrow
	}

	public static class Input {
		public static bool simulateMouseWithTouches;
		public static bool multiTouchEnabled;
		public static Vector3 mousePosition;

		// A key that the host holds down now and did not hold in the frame before.
		public static bool GetKeyDown(KeyCode key) {
			return Engine.keysHeld.Contains(key) && !Engine.keysHeldBefore.Contains(key);
		}
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) {
		}
	}

	public class SerializeField : Attribute {
	}

	public class HideInInspector : Attribute {
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying;

		public void Play() {
			// Here Play only sets isPlaying and nothing sounds; unlike Unity, isPlaying stays true
			// after the clip would have ended.
			isPlaying = true;
		}
	}

	public class Camera : Behaviour {
		public static Camera main {
			// Here the first camera found in scene order counts, even one on an inactive object;
			// Unity returns the first enabled camera tagged MainCamera.
			get { return Engine.SceneObjects().Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			// Returns the screen point unchanged here; Unity maps it through the camera's position
			// and projection.
			return position;
		}
	}

	public class Canvas : Behaviour {
		// Lays the children of each grid out in one row, a cell and a spacing apart.
		public static void ForceUpdateCanvases() {
			foreach (GameObject go in Engine.SceneObjects().ToList()) {
				UI.GridLayoutGroup grid = go.GetComponent<UI.GridLayoutGroup>();
				if (grid != null) {
					for (int i = 0; i < go.transform.childCount; i++) {
						go.transform.GetChild(i).localPosition = new Vector3(i * (grid.cellSize.x + grid.spacing.x), 0, 0);
					}
				}
			}
		}
	}

	public class CanvasRenderer : Component {
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}
}
