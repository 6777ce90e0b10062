/*
 * Measures how long the pointer was held on the button and, on release, passes that time to the
 * single registered listener. Registering again replaces the listener. The hold runs from pointer
 * down to pointer up, because exiting the button does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HorizontalParabola
{
	public class UIButtonCallback : MonoBehaviour ,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler{
		public delegate void OnLongClick(float lastingTime);
		public OnLongClick LongClickEvent;
		private bool isDown;
		private float lastIsDownTime;
		private float firstClickTime;
		private float lastClickTime;
		private float delay = 0.2f;
		void FixedUpdate(){
		}

		public void OnPointerDown(PointerEventData eventData){
			isDown = true;
			lastIsDownTime = Time.time;
			firstClickTime = Time.time;
		}

		public void OnPointerUp(PointerEventData eventData){
			float lastingTime = Time.time - firstClickTime;
			if (LongClickEvent != null) {
				LongClickEvent (lastingTime);
			}
		}

		public void OnPointerExit(PointerEventData eventData){
		}

		public void SetOnLongClickListener(OnLongClick clickEvent){
			LongClickEvent = clickEvent;
		}

	}
}
