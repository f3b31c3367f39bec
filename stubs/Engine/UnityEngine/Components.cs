// Stand-in for the Unity engine (UnityEngine): renderers, cameras, colliders and the audio source.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mMaterial;
		public Material material
		{
			get { return mMaterial ?? (mMaterial = new Material(null)); }
			set { mMaterial = value; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public SpriteRenderer() { color = Color.white; }
		public Color color { get; set; }
		public Sprite sprite { get; set; }
	}

	public sealed class Camera : Behaviour
	{
		public float depth { get; set; }
		/// <summary>
		/// This starts at 0 here, while a camera added in Unity has an orthographic size of 5.
		/// </summary>
		public float orthographicSize { get; set; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public BoxCollider2D() { size = new Vector2(1, 1); }
		public Vector2 center { get; set; }
		public Vector2 size { get; set; }
	}

	// Plays silently: a clip is heard from Play for its length on the real clock, at the source's pitch.
	public sealed class AudioSource : Behaviour
	{
		bool mPlaying;
		float mStart, mOffset;

		public AudioSource() { volume = 1f; pitch = 1f; }
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float pitch { get; set; }
		public float volume { get; set; }

		float Position { get { return mOffset + Math.Max(0f, Time.realtimeSinceStartup - mStart) * pitch; } }

		public bool isPlaying { get { return mPlaying && clip != null && (loop || Position < clip.length); } }

		public float time
		{
			get
			{
				if (!isPlaying) return mPlaying ? 0f : mOffset;
				return loop && clip.length > 0f ? Position % clip.length : Position;
			}
			set { mOffset = value; mStart = Time.realtimeSinceStartup; }
		}

		public void Play() { PlayDelayed(0f); }

		public void PlayDelayed(float delay)
		{
			mStart = Time.realtimeSinceStartup + delay;
			mPlaying = true;
		}

		public void Stop() { mPlaying = false; mOffset = 0f; }
	}
}
