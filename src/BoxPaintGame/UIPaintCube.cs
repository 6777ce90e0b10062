/*
 * Represents a single paint cell. When the pointer enters a white cell, the cell turns black in
 * both its state and its Image color, and it sends AddScore to the object named GameController.
 * Reset only whitens the cell and its color.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BoxPaintGame
{
	public class UIPaintCube : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler {

		public enum COLOR
		{
			BLACK,
			WHITE
		}

		public COLOR CubeColor;

		// Use this for initialization
		void Start () {
		
		}
		
		void FixedUpdate () {
		
		}

		public void Reset()
		{
			CubeColor = COLOR.WHITE;
			gameObject.GetComponent<Image>().color = Color.white;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			print ("OnPointerDown");
		}

		public void OnPointerUp(PointerEventData eventData)
		{
		}

		public void OnPointerExit(PointerEventData eventData)
		{
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			if (BoxPaintGameController.isWin || BoxPaintGameController.isLose)
			{
				return;
			}
			// Only white cells score, so passing over a cell a second time does not count it
			// again.
			if(CubeColor == COLOR.WHITE){
				CubeColor = COLOR.BLACK;
				gameObject.GetComponent<Image>().color = Color.black;
				GameObject.Find ("GameController").SendMessage ("AddScore");
			}
		}
	}
}
