// Stand-in for the engine (Unity): the UI components, UI events, pointer events and scene
// management that the scripts use. Own code, written from the scripts' calls; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent {
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) {
			listeners.Add(call);
		}

		public void Invoke() {
			foreach (UnityAction call in listeners.ToArray()) {
				call();
			}
		}
	}

	public class UnityEvent<T0> {
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) {
			listeners.Add(call);
		}

		public void Invoke(T0 arg0) {
			foreach (UnityAction<T0> call in listeners.ToArray()) {
				call(arg0);
			}
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : Behaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = string.Empty;
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Button : Behaviour {
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Behaviour {
		public bool isOn;
	}

	// The value is kept inside minValue and maxValue.
	public class Slider : Behaviour {
		public float minValue;
		public float maxValue = 1;
		float current;

		public float value {
			get { return current; }
			set { current = System.Math.Clamp(value, minValue, maxValue); }
		}
	}

	// A drag that the host delivers moves the content; after the release the content goes on at
	// the release speed, which slows down each frame until it stops. Every move of the content
	// raises onValueChanged with its position.
	public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
		const float decelerationRate = 0.135f;
		public RectTransform content;
		public Vector2 velocity;
		public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();
		bool dragging;
		Vector2 shown;

		public void OnBeginDrag(PointerEventData eventData) {
			dragging = true;
		}

		public void OnDrag(PointerEventData eventData) {
			content.anchoredPosition += eventData.delta;
		}

		public void OnEndDrag(PointerEventData eventData) {
			dragging = false;
		}

		void Update() {
			if (dragging) {
				velocity = (content.anchoredPosition - shown) * (1 / Time.deltaTime);
			} else {
				velocity = Vector2.Distance(Vector2.zero, velocity) < 1 ? Vector2.zero : velocity * (float)System.Math.Pow(decelerationRate, Time.deltaTime);
				content.anchoredPosition += velocity * Time.deltaTime;
			}
			if (Vector2.Distance(shown, content.anchoredPosition) > 0) {
				shown = content.anchoredPosition;
				onValueChanged.Invoke(shown);
			}
		}
	}

	public class GridLayoutGroup : Behaviour {
		public Vector2 cellSize = new Vector2(100, 100);
		public Vector2 spacing;
	}
}

namespace UnityEngine.EventSystems {
	// The host calls a handler as the event system would.
	public class PointerEventData {
		public Vector2 position;
		public Vector2 delta;
	}

	public interface IPointerDownHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler {
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerEnterHandler {
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler {
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IBeginDragHandler {
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler {
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler {
		void OnEndDrag(PointerEventData eventData);
	}
}

namespace UnityEngine.SceneManagement {
	using UnityEngine.Events;

	public struct Scene {
		public string name;
	}

	public enum LoadSceneMode {
		Single
	}

	// A load takes effect at the end of the frame; sceneLoaded tells the host, which creates the
	// scene's objects.
	public static class SceneManager {
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(string sceneName) {
			Engine.pendingScene = sceneName;
		}

		public static Scene GetActiveScene() {
			return new Scene { name = Engine.activeScene };
		}

		internal static void OnLoaded(string sceneName) {
			if (sceneLoaded != null) {
				sceneLoaded(new Scene { name = sceneName }, LoadSceneMode.Single);
			}
		}
	}
}
