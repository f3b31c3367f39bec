// Stand-in for the Unity engine (UnityEngine): Mathf and Random.
namespace UnityEngine
{
	public struct Mathf
	{
		public static float Abs(float f) { return System.Math.Abs(f); }
		public static float Pow(float f, float p) { return (float)System.Math.Pow(f, p); }
	}

	public sealed class Random
	{
		/// <summary>
		/// This never returns max, which Unity's float Range can return.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)System.Random.Shared.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : System.Random.Shared.Next(min, max); }
	}
}
