// Stand-in for the Spine runtime (spine-csharp 2): skeleton data read from the skeleton JSON, and tracks played by time.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Spine
{
	public class Event
	{
		readonly string name;
		internal Event(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public class Animation
	{
		public string name;
		public float duration;
		internal readonly List<(float time, Event e)> events = new List<(float, Event)>();
		internal Animation(string name, float duration) { this.name = name; this.duration = duration; }
		public float Duration { get { return duration; } set { duration = value; } }
	}

	public class SkeletonData
	{
		public List<Animation> animations = new List<Animation>();
		bool blank;

		// Without skeleton data any name is an animation of one second; an attack's sound and hit come at its middle.
		public Animation FindAnimation(string animationName)
		{
			Animation a = animations.Find(x => x.name == animationName);
			if (a == null && blank)
			{
				a = new Animation(animationName, 1f);
				if (animationName.EndsWith("attack")) a.events.AddRange(new[] { (0.5f, new Event("se1")), (0.5f, new Event("hit")) });
				animations.Add(a);
			}
			return a;
		}

		// An animation lasts until its last key; its events fire at their times.
		internal static SkeletonData Read(string json)
		{
			var data = new SkeletonData { blank = true };
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json ?? ""))
				{
					// A root that is not an object, or has no animations, leaves the data blank,
					// so every name is then found as a one-second animation; Spine's reader fails
					// on such JSON instead.
					if (doc.RootElement.ValueKind != JsonValueKind.Object || !doc.RootElement.TryGetProperty("animations", out JsonElement anims)) return data;
					foreach (JsonProperty p in anims.EnumerateObject())
					{
						var a = new Animation(p.Name, LastTime(p.Value));
						if (p.Value.TryGetProperty("events", out JsonElement evs))
							foreach (JsonElement ev in evs.EnumerateArray())
								a.events.Add((ev.TryGetProperty("time", out JsonElement t) ? t.GetSingle() : 0f, new Event(ev.GetProperty("name").GetString())));
						data.animations.Add(a);
					}
					data.blank = false;
				}
			}
			catch (JsonException) { }
			return data;
		}

		static float LastTime(JsonElement e)
		{
			float max = 0f;
			if (e.ValueKind == JsonValueKind.Object)
				foreach (JsonProperty p in e.EnumerateObject())
					max = Math.Max(max, p.Name == "time" && p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetSingle() : LastTime(p.Value));
			else if (e.ValueKind == JsonValueKind.Array)
				foreach (JsonElement x in e.EnumerateArray()) max = Math.Max(max, LastTime(x));
			return max;
		}
	}

	public class AnimationStateData
	{
		public SkeletonData skeletonData;
		internal AnimationStateData(SkeletonData skeletonData) { this.skeletonData = skeletonData; }
	}

	public class TrackEntry
	{
		internal Animation animation;
		internal bool loop;
		internal float delay, time, lastTime = -1f;
		internal TrackEntry next;
		public override string ToString() { return animation.name; }
	}

	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);
		/// <summary>
		/// Only End and Event are raised here; Spine's AnimationState also has Start and Complete
		/// events.
		/// </summary>
		public event StartEndDelegate End;
		public event EventDelegate Event;

		readonly AnimationStateData data;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public AnimationState(AnimationStateData data) { this.data = data; }

		public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = NewEntry(animationName, loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		// The entry follows the last one queued on the track; a delay of 0 or less counts from that one's end.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry entry = NewEntry(animationName, loop);
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null)
			{
				SetCurrent(trackIndex, entry);
				return entry;
			}
			while (last.next != null) last = last.next;
			last.next = entry;
			// Spine also takes off the mix time between the two animations here; nothing is mixed
			// in this stub, so the next entry starts only at the last one's end.
			entry.delay = delay <= 0f ? delay + last.animation.duration : delay;
			return entry;
		}

		public void ClearTracks()
		{
			for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
		}

		TrackEntry NewEntry(string animationName, bool loop)
		{
			Animation a = data.skeletonData.FindAnimation(animationName);
			if (a == null) throw new ArgumentException("Animation not found: " + animationName);
			return new TrackEntry { animation = a, loop = loop };
		}

		// End fires while the ending entry is still current.
		void SetCurrent(int index, TrackEntry entry)
		{
			while (tracks.Count <= index) tracks.Add(null);
			if (tracks[index] != null && End != null) End(this, index);
			tracks[index] = entry;
		}

		void ClearTrack(int index)
		{
			if (tracks[index] == null) return;
			if (End != null) End(this, index);
			tracks[index] = null;
		}

		// Events passed in (lastTime, time] fire; a finished entry gives way to the next or leaves the track.
		internal void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry cur = tracks[i];
				if (cur == null) continue;
				cur.time += delta;
				float d = cur.animation.duration;
				int to = cur.loop && d > 0f ? (int)(cur.time / d) : 0;
				for (int k = cur.loop && d > 0f ? Math.Max(0, (int)(cur.lastTime / d)) : 0; k <= to && tracks[i] == cur; k++)
				{
					foreach ((float time, Spine.Event e) in cur.animation.events)
						if (k * d + time > cur.lastTime && k * d + time <= cur.time && tracks[i] == cur && Event != null) Event(this, i, e);
				}
				cur.lastTime = cur.time;
				if (tracks[i] != cur) continue;
				if (cur.next != null && cur.time >= cur.next.delay)
				{
					cur.next.time = cur.time - cur.next.delay;
					SetCurrent(i, cur.next);
				}
				else if (cur.next == null && !cur.loop && cur.time >= d) ClearTrack(i);
			}
		}
	}
}
