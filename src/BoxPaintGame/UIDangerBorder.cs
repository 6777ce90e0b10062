using UnityEngine;
using UnityEngine.EventSystems;

namespace BoxPaintGame
{
	/// <summary>
	/// Moving the pointer onto the border fails the level; the controller is looked up by the name
	/// "GameController".
	/// </summary>
	public class UIDangerBorder : MonoBehaviour, IPointerEnterHandler {

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		public void OnPointerEnter(PointerEventData eventData)
		{

			GameObject.Find ("GameController").SendMessage ("GameFail");
		}
			
	}
}
