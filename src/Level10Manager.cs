/*
 * Logs at start whether multitouch is enabled. On each pointer press, it logs the event's screen
 * position together with the mouse position converted to world space through the main camera. Drag
 * and release do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Level10Manager : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler {

	public Text targetValue;
	public Text currentValue;

	public GameObject pipe;

	private float x;
	private float y;

	private Vector2 currentClickPosition;
	private float speed = 100;
	void Start () {

		bool multiTouchEnabled = Input.multiTouchEnabled;
		print ("MultiTouchSupport : " + multiTouchEnabled);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnPointerDown(PointerEventData eventData){
		Vector2 touchPosition = eventData.position;
		Vector3 worldPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		print (string.Format (" the value is : {0}, {1}", touchPosition, worldPos));
	}

	public void OnPointerUp(PointerEventData eventData){
	}

	public void OnDrag(PointerEventData eventData)
	{
	}
}
