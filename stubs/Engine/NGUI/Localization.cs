// Stand-in for NGUI: localization (no table asset exists, so a key answers itself), real time, the UI camera, sprite animations.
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

public class UICamera : MonoBehaviour
{
	// The project's addition: whether the object has left the screen, the UI's origin being its centre.
	public static bool CheckOutOfCamera(GameObject go)
	{
		Vector3 p = go.transform.position;
		return Mathf.Abs(p.x) > Screen.width / 2f || Mathf.Abs(p.y) > Screen.height / 2f;
	}
}

public class UISpriteAnimation : MonoBehaviour
{
	public void Play() { enabled = true; }
}
