// Stand-in for the Unity engine (UnityEngine): layers, the RPC mark, this machine's facts and the IMGUI calls (OnGUI is not called).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };

		// Other names get the user layers from 8 on, in the order first asked.
		public static int NameToLayer(string layerName)
		{
			lock (layers)
			{
				int layer;
				// Unity returns -1 for a name with no layer. Here an unknown name gets the next
				// free number, so with the five built-in layers the first new name gets 3 + 5 = 8.
				if (!layers.TryGetValue(layerName, out layer)) layers[layerName] = layer = 3 + layers.Count;
				return layer;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute { }

	public sealed class SystemInfo
	{
		public static string deviceModel { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.VersionString; } }
		public static string graphicsDeviceName { get { return "None"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
	}

	public sealed class Profiler
	{
		public static uint usedHeapSize { get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); } }
	}

	public class GUI
	{
		public static Color contentColor { get; set; }
	}

	public sealed class GUILayoutOption { }

	public class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
	}
}
