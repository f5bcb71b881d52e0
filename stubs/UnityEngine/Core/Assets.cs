// Stand-in for the Unity engine: Resources (files under EngineHost.ResourcesPath), TextAsset,
// ScriptableObject, PlayerPrefs (a JSON file), Debug, Random and the script attributes src/ uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_Text;
		public TextAsset() : this("") { }
		internal TextAsset(string text) { m_Text = text; }
		public string text { get { return m_Text; } }
		public override string ToString() { return m_Text; }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.Call(so, "Awake");
			Engine.Call(so, "OnEnable");
			return so;
		}
	}

	public static class Resources
	{
		static readonly string[] s_textExts = { ".txt", ".csv", ".bytes", ".json", ".xml", ".html", ".htm", ".yaml" };
		static readonly Dictionary<string, Object> s_files = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> s_placeholders = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			var file = FindFile(path);
			if (file != null)
			{
				if (!s_files.TryGetValue(file, out var o) || o == null)
				{
					var ext = Path.GetExtension(file).ToLowerInvariant();
					if (ext == ".asset")
					{
						// In this stub an .asset file holds only a type name and loads as a new
						// instance with default fields, unlike Unity, which restores the saved
						// field values.
						var name = File.ReadAllText(file).Trim();
						var t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
						if (t != null && typeof(ScriptableObject).IsAssignableFrom(t)) o = ScriptableObject.CreateInstance(t);
					}
					else if (s_textExts.Contains(ext)) o = new TextAsset(File.ReadAllText(file));
					if (o != null) { o.name = Path.GetFileNameWithoutExtension(file); s_files[file] = o; }
				}
				if (o != null) return type.IsInstanceOfType(o) ? o : null;
			}
			// A path with no matching file can still give a placeholder object, cached per path
			// and type, in this stub, unlike Unity, whose Resources.Load returns null.
			var key = path + "|" + type.FullName;
			if (!s_placeholders.TryGetValue(key, out var p) || p == null)
			{
				p = Placeholder.Create(type, Path.GetFileName(path.TrimEnd('/')));
				if (p is GameObject go) Engine.MarkAsset(go);
				s_placeholders[key] = p;
			}
			return type.IsInstanceOfType(p) ? p : null;
		}

		/// Everything the folder (and its subfolders) holds that loads as T.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var dir = Path.Combine(EngineHost.ResourcesPath, path.TrimEnd('/'));
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta"))
				.Select(f => Path.ChangeExtension(Path.GetRelativePath(EngineHost.ResourcesPath, f), null).Replace('\\', '/'))
				.Distinct().Select(p => Load(p, typeof(T)) as T).Where(x => x != null).ToArray();
		}

		static string FindFile(string path)
		{
			var full = Path.Combine(EngineHost.ResourcesPath, path);
			var dir = Path.GetDirectoryName(full);
			var name = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir).FirstOrDefault(f => !f.EndsWith(".meta") && Path.GetFileNameWithoutExtension(f) == name);
		}

		internal static void Clear() { s_files.Clear(); s_placeholders.Clear(); }
	}

	public class PlayerPrefsException : Exception { }

	/// Kept in a JSON file (env PLAYERPREFS_PATH, else <local app data>/UnityStandIn/PlayerPrefs.json), read on
	/// first use and written at every change, so a restarted process resumes.
	public static class PlayerPrefs
	{
		static Dictionary<string, string[]> s_data;   // key -> [kind "i"/"f"/"s", value]

		static string FilePath
		{
			get
			{
				return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string p && p != "" ? p
					: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", "PlayerPrefs.json");
			}
		}

		static Dictionary<string, string[]> Data
		{
			get
			{
				if (s_data == null)
					s_data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) : new Dictionary<string, string[]>();
				return s_data;
			}
		}

		static string Get(string key, string kind) { return Data.TryGetValue(key, out var e) && e[0] == kind ? e[1] : null; }
		static void Set(string key, string kind, string value) { Data[key] = new[] { kind, value }; Save(); }

		public static string GetString(string key, string defaultValue = "") { return Get(key, "s") ?? defaultValue; }
		public static void SetString(string key, string value) { Set(key, "s", value); }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteAll() { Data.Clear(); Save(); }

		public static void Save()
		{
			var path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(Data));
			File.Move(path + ".tmp", path, true);
		}

		internal static void Clear() { s_data = null; }
	}

	/// Log goes to stdout only when env UNITY_LOG=1; errors always go to stderr.
	public static class Debug
	{
		static bool Verbose { get { return Environment.GetEnvironmentVariable("UNITY_LOG") == "1"; } }
		public static void Log(object message) { if (Verbose) Console.Out.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	public static class Random
	{
		static readonly System.Random s_rng = new System.Random();
		/// <summary>
		/// The result here never reaches max, unlike Unity's float Range, which includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)s_rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return min < max ? s_rng.Next(min, max) : min; }
	}

	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } }
}
