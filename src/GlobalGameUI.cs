/*
 * On first access, creates a persistent object that instantiates the GameUI prefab from Resources
 * as its child and exposes it through globalGameUI, so every scene shares one GameUI overlay.
 */
using UnityEngine;

public class GlobalGameUI : MonoBehaviour {
	public static GlobalGameUI instance;

	public GameUI globalGameUI;

	static GlobalGameUI(){
		GameObject container = new GameObject ("GlobalGameUI");
		instance = container.AddComponent<GlobalGameUI> ();
		instance.init ();
		DontDestroyOnLoad (container);
	}

	// Use this for initialization
	void Start () {
		
	}

	public void init(){
		GameObject prefs = Resources.Load ("GameUI", typeof(GameObject)) as GameObject;
		globalGameUI = Instantiate (prefs, transform).GetComponent<GameUI> ();
		globalGameUI.name = "GameUI";
		DontDestroyOnLoad (globalGameUI);
	}
}
