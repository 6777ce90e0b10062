// Stand-in for the engine (Unity): the host side. The frame loop that the host drives, coroutines,
// repeated invokes, destroys at the end of the frame, scene switches, cloning, and the messages
// sent to scripts by method name. Own code, written from the scripts' calls; no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class Engine {
		public const float frameTime = 0.02f;

		// Host-side state: what the host asks of the game and what it holds for it.
		public static bool quitRequested;
		public static int batteryLevel = 100;
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysHeldBefore = new HashSet<KeyCode>();
		public static readonly List<string> openedURLs = new List<string>();

		internal static double time;
		internal static int frame;
		internal static bool readingAsset;
		internal static string activeScene = string.Empty;
		internal static string pendingScene;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<Repeat> repeats = new List<Repeat>();

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public double resumeAt;
			public int resumeFrame;
		}

		internal class Repeat {
			public MonoBehaviour owner;
			public string method;
			public double next;
			public float rate;
		}

		// One frame: pending Starts, FixedUpdate, the physics step, Update, due coroutines and
		// invokes, the layout, then pending destroys, a pending scene switch, and the keys held.
		public static void Frame() {
			frame++;
			time += frameTime;
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.started && b.isActiveAndEnabled) {
					b.started = true;
					Call(b, "Start", false, null);
				}
			}
			Tick("FixedUpdate");
			Physics2D.Step(frameTime);
			Tick("Update");
			foreach (Routine r in routines.ToList()) {
				if (routines.Contains(r) && r.owner.isActiveAndEnabled && time >= r.resumeAt - 1e-4 && frame >= r.resumeFrame) {
					Advance(r);
				}
			}
			foreach (Repeat r in repeats.ToList()) {
				if (r.owner.isActiveAndEnabled && time >= r.next - 1e-4) {
					r.next += r.rate;
					Call(r.owner, r.method, false, null);
				}
			}
			repeats.RemoveAll(r => r.owner.destroyed);
			// The canvases rebuild their layout once a frame, as before the engine draws them.
			Canvas.ForceUpdateCanvases();
			foreach (Object o in destroyQueue.ToList()) {
				DestroyNow(o);
			}
			destroyQueue.Clear();
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				foreach (GameObject root in roots.Where(r => !r.persistent).ToList()) {
					DestroyNow(root);
				}
				activeScene = scene;
				SceneManager.OnLoaded(scene);
			}
			keysHeldBefore.Clear();
			keysHeldBefore.UnionWith(keysHeld);
		}

		// Runs frames for that much game time.
		public static void Run(float seconds) {
			int frames = (int)Math.Round(seconds / frameTime);
			for (int i = 0; i < frames; i++) {
				Frame();
			}
		}

		// The live objects of the scene, roots first, each followed by its children.
		public static IEnumerable<GameObject> SceneObjects() {
			return roots.ToList().SelectMany(Tree);
		}

		// Reads a prefab from its text, as Resources.Load does for the files it finds.
		public static GameObject ReadPrefab(string text) {
			return Resources.Read(text);
		}

		static void Tick(string message) {
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started && b.isActiveAndEnabled) {
					Call(b, message, false, null);
				}
			}
		}

		static List<MonoBehaviour> Behaviours() {
			return SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static IEnumerable<GameObject> Tree(GameObject go) {
			yield return go;
			foreach (Transform child in go.transform.children.ToList()) {
				foreach (GameObject g in Tree(child.gameObject)) {
					yield return g;
				}
			}
		}

		internal static void Awake(Component c) {
			if (!c.awoken) {
				c.awoken = true;
				Call(c, "Awake", false, null);
			}
		}

		// Wakes the components of an object and its children that are active.
		internal static void AwakeAll(GameObject root) {
			foreach (GameObject go in Tree(root).Where(g => g.activeInHierarchy).ToList()) {
				foreach (Component c in go.components.ToList()) {
					Awake(c);
				}
			}
		}

		// The fields of a component's own classes, below the engine's Component.
		internal static IEnumerable<FieldInfo> Fields(Type type) {
			for (Type t = type; t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					yield return f;
				}
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine) {
			Routine r = new Routine { owner = owner, routine = routine };
			routines.Add(r);
			Advance(r);
			return new Coroutine();
		}

		// Runs a coroutine to its next yield: a WaitForSeconds resumes it that much later, anything
		// else on the next frame.
		static void Advance(Routine r) {
			if (!r.routine.MoveNext()) {
				routines.Remove(r);
				return;
			}
			WaitForSeconds wait = r.routine.Current as WaitForSeconds;
			r.resumeAt = time + (wait != null ? wait.seconds : 0);
			r.resumeFrame = frame + 1;
		}

		internal static void DestroyNow(Object o) {
			if (o.destroyed) {
				return;
			}
			if (o is GameObject go) {
				go.transform.SetParent(null, false);
				roots.Remove(go);
				foreach (GameObject g in Tree(go).ToList()) {
					g.destroyed = true;
					g.transform.destroyed = true;
					g.components.ForEach(c => c.destroyed = true);
				}
			} else if (o is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			} else {
				o.destroyed = true;
			}
			routines.RemoveAll(r => r.owner.destroyed);
		}

		// Calls a method by name on every script of the object, with or without its one argument.
		internal static void Send(GameObject go, string methodName, bool hasArg, object arg) {
			if (!go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToList()) {
				Call(c, methodName, hasArg, arg);
			}
		}

		internal static void Call(Component c, string methodName, bool hasArg, object arg) {
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (MethodInfo m in c.GetType().GetMethods(flags).Where(m => m.Name == methodName)) {
				int count = m.GetParameters().Length;
				if (count == 0 || (count == 1 && hasArg)) {
					try {
						m.Invoke(c, count == 0 ? null : new[] { arg });
					} catch (TargetInvocationException e) {
						System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
					return;
				}
			}
		}

		// Copies an object tree with its components and their fields; a field that refers to an
		// object inside the original refers to its copy.
		internal static T Clone<T>(T original, Transform parent) where T : Object {
			GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			bool reading = readingAsset;
			readingAsset = true;
			GameObject copy = Copy(source, copies, pairs);
			readingAsset = reading;
			copy.name = source.name + "(Clone)";
			foreach (GameObject g in Tree(copy)) {
				g.isAsset = reading;
			}
			foreach ((Component from, Component to) in pairs) {
				foreach (FieldInfo f in Fields(from.GetType()).Where(f => f.DeclaringType != typeof(Transform) || f.IsPublic)) {
					object value = f.GetValue(from);
					if (value is Object o && copies.ContainsKey(o)) {
						value = copies[o];
					}
					f.SetValue(to, value);
				}
			}
			copy.transform.parentTransform = null;
			if (!reading) {
				roots.Add(copy);
			}
			if (parent != null) {
				copy.transform.SetParent(parent, false);
			}
			AwakeAll(copy);
			return (T)(original is GameObject ? (Object)copy : copies[original]);
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> copies, List<(Component, Component)> pairs) {
			GameObject copy = new GameObject(source.name) { active = source.active };
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			pairs.Add((source.transform, copy.transform));
			foreach (Component c in source.components) {
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(cc);
				copies[c] = cc;
				pairs.Add((c, cc));
			}
			foreach (Transform child in source.transform.children) {
				GameObject childCopy = Copy(child.gameObject, copies, pairs);
				childCopy.transform.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy.transform);
			}
			return copy;
		}
	}

	public sealed class Coroutine {
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
