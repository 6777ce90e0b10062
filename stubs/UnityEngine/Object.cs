// Stand-in for the engine (Unity): its object model. Objects, game objects in a parent/child
// hierarchy, components and behaviours, as the game's scripts use them. Own code, written from the
// scripts' calls; the frame loop that drives them is in Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return o != null;
		}

		public override bool Equals(object other) {
			return base.Equals(other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static T Instantiate<T>(T original) where T : Object {
			return Instantiate(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object {
			return Engine.Clone(original, parent);
		}

		public static void Destroy(Object obj) {
			if (obj != null) {
				Engine.destroyQueue.Add(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is Component c ? c.gameObject : (GameObject)target;
			go.transform.root.gameObject.persistent = true;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool persistent;
		internal bool isAsset;

		public Transform transform { get; }

		public GameObject(string name) {
			this.name = name;
			isAsset = Engine.readingAsset;
			// Every object gets a RectTransform here, unlike Unity, where a plain new GameObject
			// has a Transform.
			transform = new RectTransform { go = this };
			if (!isAsset) {
				Engine.roots.Add(this);
			}
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return !isAsset && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// Activation wakes the components that could not wake while the object was inactive.
		public void SetActive(bool value) {
			// Unlike Unity, no OnEnable or OnDisable message is sent when the active state
			// changes.
			active = value;
			Engine.AwakeAll(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			Attach(component);
			if (activeInHierarchy) {
				Engine.Awake(component);
			}
			return component;
		}

		internal void Attach(Component component) {
			component.go = this;
			components.Add(component);
		}

		public T GetComponent<T>() {
			if (transform is T t) {
				return t;
			}
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>() {
			foreach (GameObject go in Engine.Tree(this)) {
				if (go.activeInHierarchy && go.GetComponent<T>() is T found && found != null) {
					return found;
				}
			}
			return default(T);
		}

		public static GameObject Find(string name) {
			return Engine.SceneObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		public void SendMessage(string methodName) {
			Engine.Send(this, methodName, false, null);
		}

		public void SendMessage(string methodName, object value) {
			Engine.Send(this, methodName, true, value);
		}

		public void BroadcastMessage(string methodName, object parameter) {
			foreach (GameObject go in Engine.Tree(this).ToList()) {
				Engine.Send(go, methodName, true, parameter);
			}
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken;
		internal bool started;

		public GameObject gameObject {
			get { return go; }
		}

		public Transform transform {
			get { return go.transform; }
		}

		public override string name {
			get { return go.name; }
			set { go.name = value; }
		}

		public T GetComponent<T>() {
			return go.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;

		public bool isActiveAndEnabled {
			get { return go != null && !destroyed && enabled && go.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartRoutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine) {
			Engine.routines.RemoveAll(r => r.routine == routine);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.repeats.Add(new Engine.Repeat { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	// Position is the parent's position plus the local one; rotation and scale are only stored.
	public class Transform : Component {
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public Transform root {
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public int GetChildCount() {
			return children.Count;
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public Transform Find(string name) {
			// Only direct children are matched here, by exact name; Unity's Transform.Find also
			// takes a slash-separated path to deeper descendants.
			return children.FirstOrDefault(c => c.name == name);
		}

		public Vector3 InverseTransformPoint(Vector3 position) {
			return position - this.position;
		}

		public void SetParent(Transform parent) {
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays) {
			Vector3 world = position;
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			} else {
				Engine.roots.Remove(go);
			}
			parentTransform = parent;
			if (parent != null) {
				parent.children.Add(this);
			} else if (!go.isAsset) {
				Engine.roots.Add(go);
			}
			if (worldPositionStays) {
				position = world;
			}
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta = new Vector2(100, 100);

		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect {
			// The rect is always centred on the object here, as if the pivot were fixed at one
			// half; Unity places it by the RectTransform's pivot.
			get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
		}
	}
}
