// Stand-in for the Unity engine (UnityEngine): application, time, input, screen, log, resources.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		static readonly string dataPath = Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_DATA") ?? "data").FullName;
		public static string loadedLevelName { get; internal set; }
		public static string persistentDataPath { get { return dataPath; } }
		public static int targetFrameRate { get; set; } = -1;
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			var op = new AsyncOperation();
			Player.levels.Add((op, levelName));
			return op;
		}
		/// <summary>
		/// Only writes the address to standard error, whereas Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.Error.WriteLine("OpenURL: " + url); }
		public static void Quit() { Player.Stop(); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		internal static float time;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)Player.Clock(); } }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Player.down.Contains(key); }
	}

	public sealed class Screen
	{
		static readonly string[] size = (Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "1136x640").Split('x');
		public static int width { get { return int.Parse(size[0]); } }
		public static int height { get { return int.Parse(size[1]); } }
		public static ScreenOrientation orientation { get; set; }
		public static int sleepTimeout { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Player.Load(path); }
		/// <summary>
		/// Loads at once and ignores the type, so the request is done when returned, unlike Unity,
		/// which loads over later frames.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { done = true, loaded = Player.Load(path) }; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
	}
}
