using UnityEngine;

namespace HorizontalParabola
{
	/// <summary>
	/// Holds no behaviour.
	/// </summary>
	public class GameControllerTemp : MonoBehaviour {

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}
