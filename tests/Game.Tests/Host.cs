using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine's state and the game's singletons are static, so each test runs on a fresh load of
// the game, and plays the host: it creates each scene's objects when the engine loads it.
public static class Host {
	public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

	// In the default load, runs the calling test again on a fresh load and answers true.
	public static bool Fresh(object test, [CallerMemberName] string name = null) {
		if (AssemblyLoadContext.GetLoadContext(typeof(Host).Assembly) != AssemblyLoadContext.Default) {
			return false;
		}
		Assembly tests = new FreshLoad().LoadFromAssemblyPath(typeof(Host).Assembly.Location);
		Type type = tests.GetType(test.GetType().FullName);
		try {
			type.GetMethod(name).Invoke(Activator.CreateInstance(type), null);
		} catch (TargetInvocationException e) {
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	class FreshLoad : AssemblyLoadContext {
		protected override Assembly Load(AssemblyName name) {
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return name.Name == "Game" || name.Name == "Player" ? LoadFromAssemblyPath(path) : null;
		}
	}

	// Loads the main scene as the start does, and runs its first frame.
	public static Main StartGame() {
		SceneManager.sceneLoaded += (scene, mode) => {
			if (scene.name == "main") {
				MainScene.Build();
			} else if (scenes.ContainsKey(scene.name)) {
				scenes[scene.name]();
			}
		};
		SceneManager.LoadScene("main");
		Engine.Run(0.04f);
		return Main.instance;
	}

	// Opens a level from the menu as the player does, with the levels before it finished; build
	// creates the level scene's objects when the engine loads it. Runs the switch and the Starts.
	public static void OpenLevel(int level, Action build) {
		for (int i = 1; i < level; i++) {
			PlayerPrefs.SetInt("level-finish-" + i, 1);
		}
		scenes[GlobalGameConfigure.levelsData[level]] = build;
		StartGame();
		GameObject.Find("LevelItem-" + level).GetComponent<LevelItem>().onItemClick();
		Engine.Run(0.04f);
	}

	// Whether the game counts the level as finished.
	public static bool Finished(int level) {
		return LevelsManager.instance.isLevelFinish(level);
	}

	public static GameObject Child(GameObject parent, string name) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.SetParent(parent.transform);
		}
		return go;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component, new() {
		return Child(parent, name).AddComponent<T>();
	}

	public static GameUI Overlay {
		get { return GlobalGameUI.instance.globalGameUI; }
	}
}
