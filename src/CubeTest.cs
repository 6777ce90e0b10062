using UnityEngine;

/// <summary>
/// Logs the position every frame.
/// </summary>
public class CubeTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		print ("cube pos " + this.transform.localPosition);
	}
}
