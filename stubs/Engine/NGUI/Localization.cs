// Stand-in for NGUI: localization (no table asset exists, so a key answers itself), real time, sprite animations.
using UnityEngine;

public static class Localization
{
	// Kept in PlayerPrefs, so the chosen language holds at the next start.
	public static string language
	{
		get { string l = PlayerPrefs.GetString("Language"); return l.Length > 0 ? l : "Japanese"; }
		set { PlayerPrefs.SetString("Language", value); }
	}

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
