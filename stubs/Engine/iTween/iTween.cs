// Stand-in for iTween: moves, scales or fades a GameObject over time, then sends its oncomplete message.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad = 0, easeInExpo = 15, easeInCirc = 18, linear = 21 }

	enum Kind { Move, Scale, Fade }
	static readonly List<iTween> live = new List<iTween>();
	Kind kind;
	Hashtable args;
	Vector3 from, to;
	float duration, elapsed, last;
	bool local, realtime;
	EaseType ease;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, false); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, false); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args, false); }
	public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args, true); }

	public static void Stop(GameObject target)
	{
		foreach (iTween t in live.ToArray()) if (t.go == target) t.Kill();
	}

	// The arguments are read at the call; a new tween replaces the target's running one of the same kind.
	static void Launch(GameObject target, Kind kind, Hashtable args, bool reverse)
	{
		foreach (iTween t in live.ToArray()) if (t.go == target && t.kind == kind) t.Kill();
		iTween tween = target.AddComponent<iTween>();
		live.Add(tween);
		tween.kind = kind;
		tween.args = new Hashtable(args);
		tween.local = args["islocal"] is bool l && l;
		tween.realtime = args["ignoretimescale"] is bool r && r;
		// With no easetype given this stub eases linearly, where iTween's default is easeOutExpo.
		tween.ease = args["easetype"] is EaseType e ? e : EaseType.linear;
		Vector3 now = tween.Current();
		Vector3 given = new Vector3(tween.Num("x", now.x), tween.Num("y", now.y), tween.Num("z", now.z));
		if (kind == Kind.Fade) given = new Vector3(tween.Num("alpha", now.x), 0f, 0f);
		tween.from = reverse ? given : now;
		tween.to = reverse ? now : given;
		Vector3 d = tween.to - tween.from;
		tween.duration = args.Contains("speed") ? (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z) / tween.Num("speed", 1f) : tween.Num("time", 1f);
		// Any delay argument is ignored, so the tween starts at once, unlike iTween, which first
		// waits for the delay.
		tween.last = Time.realtimeSinceStartup;
		tween.Apply(tween.from);
	}

	float Num(string key, float value) { return args.Contains(key) ? Convert.ToSingle(args[key]) : value; }

	Vector3 Current()
	{
		if (kind == Kind.Move) return local ? transform.localPosition : transform.position;
		if (kind == Kind.Scale) return transform.localScale;
		return new Vector3(gameObject.renderer.material.color.a, 0f, 0f);
	}

	void Apply(Vector3 v)
	{
		if (kind == Kind.Move && local) transform.localPosition = v;
		else if (kind == Kind.Move) transform.position = v;
		else if (kind == Kind.Scale) transform.localScale = v;
		else
		{
			// Only this object's own material fades, while iTween's FadeTo by default also fades
			// its children.
			Material m = gameObject.renderer.material;
			Color c = m.color;
			c.a = v.x;
			m.color = c;
		}
	}

	float Ease(float p)
	{
		switch (ease)
		{
			case EaseType.easeInQuad: return p * p;
			case EaseType.easeInExpo: return p <= 0f ? 0f : (float)Math.Pow(2, 10 * (p - 1));
			case EaseType.easeInCirc: return 1f - (float)Math.Sqrt(1 - p * p);
			default: return p;
		}
	}

	void Kill()
	{
		live.Remove(this);
		enabled = false;
		Destroy(this);
	}

	void OnDestroy() { live.Remove(this); }

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		elapsed += realtime ? now - last : Time.deltaTime;
		last = now;
		float p = duration > 0f ? Math.Min(1f, elapsed / duration) : 1f;
		Apply(Vector3.Lerp(from, to, Ease(p)));
		if (p < 1f) return;
		Kill();
		string message = args["oncomplete"] as string;
		GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
		if (message != null) target.SendMessage(message, args["oncompleteparams"]);
	}
}
