// Stand-in for the engine (Unity): Resources.Load over the files under Resources/ beside the
// program. A prefab is a plain text file <path>.prefab, one object a line, two spaces of indent a
// level, "name: Type, Type" for its components (full names where they have a namespace), each
// type followed by the number fields that the prefab holds ("Type field=value"), and a trailing
// " -" for an object that starts inactive. It is built as an asset outside the scene;
// each still-empty field that refers to an object or component is filled with the object of the
// same name in that prefab. As the editor does when a component is added, each component's Reset
// runs once. A clip or sprite loads when a file of that name is there.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Resources {
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance) {
			if (!loaded.ContainsKey(path)) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
				string dir = Path.GetDirectoryName(file);
				if (File.Exists(file + ".prefab")) {
					loaded[path] = Read(File.ReadAllText(file + ".prefab"));
				} else if (Directory.Exists(dir) && Directory.GetFiles(dir, Path.GetFileName(file) + ".*").Length > 0) {
					Object asset = systemTypeInstance == typeof(Sprite) ? new Sprite() : new AudioClip();
					asset.name = Path.GetFileName(path);
					loaded[path] = asset;
				} else {
					return null;
				}
			}
			return systemTypeInstance.IsInstanceOfType(loaded[path]) ? loaded[path] : null;
		}

		internal static GameObject Read(string text) {
			bool reading = Engine.readingAsset;
			Engine.readingAsset = true;
			List<GameObject> objects = new List<GameObject>();
			List<GameObject> levels = new List<GameObject>();
			foreach (string line in text.Split('\n').Where(l => l.Trim().Length > 0)) {
				int depth = (line.Length - line.TrimStart(' ').Length) / 2;
				string entry = line.Trim();
				bool inactive = entry.EndsWith(" -");
				if (inactive) {
					entry = entry.Substring(0, entry.Length - 2);
				}
				string[] parts = entry.Split(':');
				GameObject go = new GameObject(parts[0].Trim()) { active = !inactive };
				if (depth > 0) {
					go.transform.SetParent(levels[depth - 1].transform, false);
				}
				if (parts.Length > 1) {
					foreach (string component in parts[1].Split(',')) {
						string[] words = component.Trim().Split(' ');
						Type type = typeof(Object).Assembly.GetType(words[0], true);
						Component c = (Component)Activator.CreateInstance(type);
						foreach (string[] value in words.Skip(1).Select(w => w.Split('='))) {
							type.GetField(value[0]).SetValue(c, float.Parse(value[1], CultureInfo.InvariantCulture));
						}
						go.Attach(c);
					}
				}
				levels.RemoveRange(depth, levels.Count - depth);
				levels.Add(go);
				objects.Add(go);
			}
			Engine.readingAsset = reading;
			foreach (Component c in objects.SelectMany(o => o.components)) {
				foreach (FieldInfo f in Engine.Fields(c.GetType())) {
					GameObject named = objects.FirstOrDefault(o => o.name == f.Name);
					if (named == null || f.GetValue(c) != null) {
						continue;
					}
					if (f.FieldType == typeof(GameObject)) {
						f.SetValue(c, named);
					} else if (typeof(Component).IsAssignableFrom(f.FieldType)) {
						f.SetValue(c, named.components.FirstOrDefault(f.FieldType.IsInstanceOfType));
					}
				}
				Engine.Call(c, "Reset", false, null);
			}
			return objects[0];
		}
	}
}
