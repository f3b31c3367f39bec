// Stand-in for the Unity engine (UnityEngine): assets as plain holders of their bytes.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] mBytes = new byte[0];
		public TextAsset() { }
		internal TextAsset(string name, byte[] bytes) { this.name = name; mBytes = bytes; }
		public byte[] bytes { get { return mBytes; } }
		public string text { get { return Encoding.UTF8.GetString(mBytes).TrimStart('\uFEFF'); } }
	}

	public class Texture : Object
	{
		public int anisoLevel { get; set; }
		public FilterMode filterMode { get; set; }
		public int width { get; set; }
		public int height { get; set; }
		public float mipMapBias { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		internal byte[] data;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }

		// Keeps the image; a PNG gives the texture its own size, as loading an image does.
		public bool LoadImage(byte[] data)
		{
			this.data = data;
			if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			}
			return true;
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
	}

	public sealed class Sprite : Object
	{
		public Rect rect { get; private set; }
		public Rect textureRect { get; private set; }
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
		{
			return new Sprite { texture = texture, rect = rect, textureRect = rect };
		}
	}

	public sealed class Shader : Object { }

	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; color = Color.white; }
		public Shader shader { get; private set; }
		public Color color { get; set; }
		public Texture mainTexture { get; set; }
	}

	public sealed class AudioClip : Object
	{
		// A clip with no sound data lasts one second.
		int mSamples = 44100, mFrequency = 44100;
		public int samples { get { return mSamples; } }
		public float length { get { return (float)mSamples / mFrequency; } }

		// Reads the length of a RIFF/WAVE file; null when the bytes are not one.
		internal static AudioClip FromWave(string name, byte[] b)
		{
			if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return null;
			AudioClip clip = new AudioClip { name = name };
			int align = 1;
			for (int i = 12; i + 8 <= b.Length; i += 8 + BitConverter.ToInt32(b, i + 4))
			{
				string id = Encoding.ASCII.GetString(b, i, 4);
				if (id == "fmt ") { clip.mFrequency = BitConverter.ToInt32(b, i + 12); align = Math.Max(1, (int)BitConverter.ToInt16(b, i + 20)); }
				if (id == "data") clip.mSamples = BitConverter.ToInt32(b, i + 4) / align;
			}
			return clip;
		}
	}

	// A downloaded bundle file holds one asset: a WAVE file is an AudioClip, anything else a TextAsset of its bytes.
	public sealed class AssetBundle : Object
	{
		string mPath;
		byte[] mBytes;

		public static AssetBundle CreateFromFile(string path)
		{
			if (!File.Exists(path)) return null;
			return new AssetBundle { mPath = path, mBytes = File.ReadAllBytes(path), name = Path.GetFileName(path) };
		}

		public Object mainAsset { get { return Load(Path.GetFileNameWithoutExtension(mPath)); } }

		public Object Load(string name)
		{
			if (mBytes == null) return null;
			return (Object)AudioClip.FromWave(name, mBytes) ?? new TextAsset(name, mBytes);
		}

		public void Unload(bool unloadAllLoadedObjects) { mBytes = null; }
	}
}
