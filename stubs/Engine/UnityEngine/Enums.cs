// Stand-in for the Unity engine (UnityEngine): enums and constants.
namespace UnityEngine
{
	public enum ScreenOrientation { Landscape = 3 }
	public enum FilterMode { Bilinear = 1 }
	public enum TextureFormat { RGBA4444 = 13, ATC_RGBA8 = 36 }
	public enum TextureWrapMode { Clamp = 1 }
	public enum SpriteMeshType { FullRect = 0 }

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
