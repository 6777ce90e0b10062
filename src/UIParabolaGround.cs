using UnityEngine;

public class UIParabolaGround : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Stops the ball so it lands once and reports that spot to the object named "GameController".
	/// </summary>
	void OnCollisionEnter2D(Collision2D coll){
		Rigidbody2D rigidbody2d = coll.gameObject.GetComponent<Rigidbody2D> ();
		rigidbody2d.velocity = Vector2.zero;

		GameObject.Find ("GameController").SendMessage ("FlyingFinish", coll.transform.localPosition);
	}

	void OnTriggerEnter2D(Collider2D collider){
	}
}
