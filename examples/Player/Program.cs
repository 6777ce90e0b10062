// The start: plays the host's part for the game on the stand-in engine. It creates the objects of
// the main scene when the engine loads it, runs frames until the game quits (the signature check
// quits it on the first frame) or a few seconds pass, then prints the active objects once.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	public static void Main() {
		SceneManager.sceneLoaded += (scene, mode) => {
			if (scene.name == "main") {
				MainScene.Build();
			}
		};
		SceneManager.LoadScene("main");
		while (!Engine.quitRequested && Time.time < 3) {
			Engine.Frame();
		}
		foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy)) {
			int depth = 0;
			for (Transform t = go.transform.parent; t != null; t = t.parent) {
				depth++;
			}
			Text text = go.GetComponent<Text>();
			Image image = go.GetComponent<Image>();
			Console.WriteLine(new string(' ', depth * 2) + go.name + (text != null ? ": \"" + text.text + "\"" : string.Empty)
				+ (image != null && image.sprite != null ? " [" + image.sprite.name + "]" : string.Empty));
		}
		Console.WriteLine(Engine.quitRequested ? "The game quit at the signature check." : "The game is still running.");
	}
}

// What the main scene holds, created as the scene would create it.
public static class MainScene {
	public const string levelItem = "LevelItem: LevelItem -\n  levelText: UnityEngine.UI.Text\n  validBg -\n  invalidBg -\n  nextLevelFlag -\n";

	public static Main Build() {
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		Main main = Child(canvas, "Main").AddComponent<Main>();
		main.titleImage = Child(canvas, "Title").AddComponent<Image>();
		main.titleEnglish = new Sprite { name = "title_english" };
		main.titleChinese = new Sprite { name = "title_chinese" };
		main.levelCount = 15;
		main.levelItemPrefs = Engine.ReadPrefab(levelItem);

		GameObject scrollView = Child(canvas, "ScrollView");
		main.levelItemContainer = Child(scrollView, "Content");
		GridLayoutGroup grid = main.levelItemContainer.AddComponent<GridLayoutGroup>();
		grid.cellSize = new Vector2(200, 200);
		grid.spacing = new Vector2(20, 0);
		ScrollRect scrollRect = scrollView.AddComponent<ScrollRect>();
		scrollRect.content = (RectTransform)main.levelItemContainer.transform;
		main.scrollview = scrollView.AddComponent<OnCenterScrollView>();
		scrollRect.onValueChanged.AddListener(main.scrollview.onOnCenterScrollViewScroll);

		main.volumeIcon = Child(canvas, "Volume");
		Child(main.volumeIcon, "On");
		Child(main.volumeIcon, "Off");
		main.removeAdsIcon = Child(canvas, "RemoveAds");
		main.restoreIcon = Child(canvas, "Restore");
		main.toastDialog = Child(canvas, "Toast");
		main.toastTextInDialog = Child(main.toastDialog, "ToastText").AddComponent<Text>();
		main.toastDialog.SetActive(false);
		return main;
	}

	static GameObject Child(GameObject parent, string name) {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}
}
