using UnityEngine;

namespace FallingCubeGame
{
	public class UIDeadline : MonoBehaviour {

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		void OnCollisionEnter2D(Collision2D coll){
			// Removes cubes that pass the catcher so they never score.
			Destroy (coll.gameObject);
		}
	}
}
