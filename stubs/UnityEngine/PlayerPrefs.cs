// Stand-in for the Unity engine (not Unity's code): PlayerPrefs kept in a JSON file, written on every
// change. FilePath (a stand-in setting) lets the host or a test use its own file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "PlayerPrefs.json");
		static Dictionary<string, string> prefs;

		/// <summary>The file the prefs live in; setting it reads that file.</summary>
		public static string FilePath
		{
			get { return path; }
			set { path = value; prefs = null; }
		}

		static Dictionary<string, string> Prefs
		{
			get {
				if (prefs == null)
					prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				return prefs;
			}
		}

		static string Get(string key, char type)
		{
			return Prefs.TryGetValue(key, out string v) && v.Length > 1 && v[0] == type ? v.Substring(2) : null;
		}
		static void Set(string key, char type, string value)
		{
			Prefs[key] = type + ":" + value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, JsonSerializer.Serialize(prefs));
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static void SetString(string key, string value) { Set(key, 's', value); }
	}
}
