// Stand-in for NGUI: localization (no table asset exists, so a key answers itself), real time, sprite animations.
using UnityEngine;

public static class Localization
{
	public static string language { get; set; } = "Japanese";

	public static string Get(string key) { return key; }
}

public class RealTime : MonoBehaviour
{
	public static float time { get { return Time.realtimeSinceStartup; } }
}

public class UISpriteAnimation : MonoBehaviour
{
	public void Play() { enabled = true; }
}
