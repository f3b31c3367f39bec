// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in PlayerPrefs.json in the data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		static readonly object gate = new object();
		static Store store;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store Prefs
		{
			get
			{
				if (store == null) store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) : new Store();
				return store;
			}
		}

		static T Get<T>(Dictionary<string, T> map, string key, T defaultValue)
		{
			T value;
			return map.TryGetValue(key, out value) ? value : defaultValue;
		}

		static void Set<T>(Dictionary<string, T> map, string key, T value)
		{
			DeleteKey(key);
			map[key] = value;
			// Every set writes the whole file at once, while Unity keeps changes in memory until
			// Save is called or the application quits.
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0) { lock (gate) return Get(Prefs.ints, key, defaultValue); }
		public static float GetFloat(string key) { lock (gate) return Get(Prefs.floats, key, 0f); }
		public static string GetString(string key) { lock (gate) return Get(Prefs.strings, key, ""); }
		public static void SetInt(string key, int value) { lock (gate) Set(Prefs.ints, key, value); }
		public static void SetFloat(string key, float value) { lock (gate) Set(Prefs.floats, key, value); }
		public static void SetString(string key, string value) { lock (gate) Set(Prefs.strings, key, value); }

		public static bool HasKey(string key)
		{
			lock (gate) return Prefs.ints.ContainsKey(key) || Prefs.floats.ContainsKey(key) || Prefs.strings.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			lock (gate) { Prefs.ints.Remove(key); Prefs.floats.Remove(key); Prefs.strings.Remove(key); }
		}

		public static void DeleteAll() { lock (gate) store = new Store(); }

		public static void Save()
		{
			lock (gate)
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs, options));
			}
		}
	}
}
