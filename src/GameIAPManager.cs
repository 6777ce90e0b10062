using UnityEngine;

/// <summary>
/// Holds the product ids and the restore-error marker; it has no behaviour of its own.
/// </summary>
public class GameIAPManager : MonoBehaviour {
	public const string idJumpLevel = "com.zenreza.volumecontroller.ios.levelskip";
	public const string idRemoveAds = "com.zenreza.volumecontroller.ios.removeads";
	public const string iOSRestoreError = "ios_restore_error";
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
