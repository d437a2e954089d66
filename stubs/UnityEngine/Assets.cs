// Stands in for the Unity engine: assets (TextAsset, Sprite, AudioClip, Material), Resources,
// PlayerPrefs and Debug. Resources reads the Resources folder copied next to the built program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
		public override string ToString() { return text; }
	}

	public class Sprite : Object { }

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		/// <summary>
		/// path has no extension: a .json file loads as a TextAsset, a .png as a Sprite and a
		/// .prefab as a prefab asset. The same asset object is given back on every load.
		/// </summary>
		public static Object Load(string path)
		{
			Object asset;
			if (sCache.TryGetValue(path, out asset)) return asset;
			string file = Path.Combine(Root, path);
			string name = Path.GetFileName(path);
			if (File.Exists(file + ".json")) asset = new TextAsset(File.ReadAllText(file + ".json")) { name = name };
			else if (File.Exists(file + ".png")) asset = new Sprite { name = name };
			else if (File.Exists(file + ".prefab")) asset = LoadPrefab(name, File.ReadAllLines(file + ".prefab"));
			if (asset != null) sCache[path] = asset;
			return asset;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		public static Object[] LoadAll(string path)
		{
			var list = new List<Object>();
			string dir = Path.Combine(Root, path);
			if (Directory.Exists(dir))
			{
				foreach (string f in Directory.GetFiles(dir))
				{
					Object o = Load(path + "/" + Path.GetFileNameWithoutExtension(f));
					if (o != null && !list.Contains(o)) list.Add(o);
				}
			}
			return list.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload) { }

		/// <summary>
		/// One line per object: its path from the root ('.' for the root) and its component type
		/// names, looked up by name among the loaded assemblies.
		/// </summary>
		static GameObject LoadPrefab(string name, string[] lines)
		{
			GameObject root = EngineHost.NewPrefab(name);
			foreach (string line in lines)
			{
				string[] parts = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 0 || parts[0].StartsWith("#")) continue;
				Transform t = root.transform;
				if (parts[0] != ".")
				{
					foreach (string seg in parts[0].Split('/'))
					{
						Transform child = t.Find(seg);
						if (child == null)
						{
							child = new GameObject(seg).transform;
							child.SetParent(t, false);
						}
						t = child;
					}
				}
				for (int i = 1; i < parts.Length; i++) t.gameObject.AddComponent(FindType(parts[i]));
			}
			return root;
		}

		static Type FindType(string typeName)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (Type t in asm.GetTypes())
				{
					if (t.Name == typeName && typeof(Component).IsAssignableFrom(t)) return t;
				}
			}
			throw new ArgumentException("unknown component type in prefab: " + typeName);
		}
	}

	/// <summary>
	/// Keeps its strings in one JSON file whose path the UNITY_PLAYERPREFS_FILE environment
	/// variable gives; without it they live in memory only.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> sData;
		static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_FILE"); } }

		static Dictionary<string, string> Data
		{
			get
			{
				if (sData == null)
				{
					string path = FilePath;
					sData = !string.IsNullOrEmpty(path) && File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
						: new Dictionary<string, string>();
				}
				return sData;
			}
		}

		public static string GetString(string key)
		{
			string v;
			return Data.TryGetValue(key, out v) ? v : "";
		}

		public static void SetString(string key, string value) { Data[key] = value; }

		public static void Save()
		{
			string path = FilePath;
			if (!string.IsNullOrEmpty(path)) File.WriteAllText(path, JsonSerializer.Serialize(Data));
		}
	}

	/// <summary>
	/// Writes each message with its level to standard error.
	/// </summary>
	public static class Debug
	{
		static void Write(string level, object message) { Console.Error.WriteLine("[{0}] {1}", level, message); }
		public static void Log(object message) { Write("Log", message); }
		public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args)); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning", string.Format(format, args)); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args)); }
		public static void AssertFormat(bool condition, string format, params object[] args)
		{
			if (!condition) Write("Assert", string.Format(format, args));
		}
	}
}
