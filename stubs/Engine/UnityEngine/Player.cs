// Stand-in for the Unity engine (UnityEngine): the headless player, its frame loop, scenes and blank placeholders.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Player
	{
		internal static readonly List<GameObject> objs = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<(AsyncOperation op, string name)> levels = new List<(AsyncOperation, string)>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Type[]> prefabs = new Dictionary<string, Type[]>();
		static readonly Dictionary<(Type, string), int> lists = new Dictionary<(Type, string), int>();
		static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Stopwatch watch = Stopwatch.StartNew();
		static readonly double speed = double.TryParse(Environment.GetEnvironmentVariable("GAME_SPEED"), NumberStyles.Float, CultureInfo.InvariantCulture, out double s) && s > 0 ? s : 1;
		static double last, next, clock;
		static int frame, building;
		static volatile bool stopped;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string path, params Type[] components) { prefabs[path] = components; }
		public static void RegisterList(Type owner, string field, int count) { lists[(owner, field)] = count; }
		public static GameObject Blank(string name, params Type[] components) { return Make(name, false, components); }
		public static List<GameObject> Roots() { return objs.Where(g => g.transform.parent == null).ToList(); }
		public static void PressKey(KeyCode key) { pressed.Add(key); }
		public static void Stop() { stopped = true; }

		public static void Run()
		{
			var lines = new ConcurrentQueue<string>();
			bool eof = false;
			new Thread(() => { string l; while ((l = Console.In.ReadLine()) != null) lines.Enqueue(l); Volatile.Write(ref eof, true); }) { IsBackground = true }.Start();
			while (!stopped)
			{
				if (lines.TryDequeue(out string line))
				{
					try { DeviceConsole.Execute(line); }
					catch (Exception e) { Console.Error.WriteLine(e); }
					Console.Out.WriteLine("#done");
				}
				else if (Volatile.Read(ref eof)) break;
				Tick();
			}
			Console.Out.Flush();
			Environment.Exit(0);
		}

		public static void RunFor(float seconds)
		{
			double end = Clock() + seconds;
			while (!stopped && Clock() < end) Tick();
		}

		// The clock moves a fixed step a frame, so a slow frame slows the game down rather than skipping it.
		internal static double Clock() { return clock; }

		static void Tick()
		{
			double rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
			clock += speed / rate;
			Frame();
			double now = watch.Elapsed.TotalSeconds;
			next = Math.Max(next + 1.0 / rate, now);
			Thread.Sleep(TimeSpan.FromSeconds(next - now));
		}

		static void Frame()
		{
			frame++;
			double now = Clock();
			// deltaTime is the fixed step times timeScale, not the measured frame time Unity uses.
			// With the default 60 frames a second and no GAME_SPEED, that step is 1/60 s.
			Time.deltaTime = (float)(now - last) * Time.timeScale;
			Time.time += Time.deltaTime;
			last = now;
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
			for (bool more = true; more;)
			{
				more = false;
				foreach (Behaviour b in Behaviours().Where(b => !b.started && b.on)) { b.started = more = true; Send(b, "Start"); }
			}
			Pass("Update");
			foreach (Coroutine c in routines.ToArray()) if (!c.done && c.frame < frame && Ready(c)) Step(c);
			routines.RemoveAll(c => c.done);
			foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (i.owner != null && !Send(i.owner, i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
			Pass("LateUpdate");
			foreach (var d in doomed.Where(d => d.at <= Time.time).ToList()) { doomed.Remove(d); Kill(d.obj); }
			foreach (var l in levels.Where(l => l.op.allowSceneActivation).ToList()) { levels.Remove(l); LoadScene(l.name); l.op.done = true; }
		}

		static List<Behaviour> Behaviours() { return objs.ToArray().SelectMany(g => g.comps.ToArray()).OfType<Behaviour>().ToList(); }
		static void Pass(string message) { foreach (Behaviour b in Behaviours()) if (b.started && b.on) Send(b, message); }

		static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			foreach (GameObject g in Roots()) if (!g.keep) Kill(g);
			Application.loadedLevelName = name;
			build();
		}

		// Messages are found by name, private ones included; a script's exception is logged and the loop goes on.
		internal static MethodInfo Method(Type t, string name, int argc)
		{
			if (!methods.TryGetValue((t, name, argc), out MethodInfo m))
			{
				for (Type k = t; k != null && m == null; k = k.BaseType)
					m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
				methods[(t, name, argc)] = m;
			}
			return m;
		}

		internal static bool Send(Component c, string name, params object[] args)
		{
			MethodInfo m = Method(c.GetType(), name, args.Length) ?? (args.Length > 0 ? Method(c.GetType(), name, 0) : null);
			if (m == null) return false;
			try
			{
				if (m.Invoke(c, m.GetParameters().Length == 0 ? null : args) is IEnumerator r && c is MonoBehaviour b) Start(b, r, null);
			}
			catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
			catch (ArgumentException e) { Console.Error.WriteLine(e); }
			return true;
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, name = name };
			routines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.frame = frame;
			try { c.done = !c.routine.MoveNext(); }
			catch (Exception e) { Console.Error.WriteLine(e); c.done = true; }
			if (c.done) return;
			c.wait = c.routine.Current;
			if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
		}

		static bool Ready(Coroutine c)
		{
			switch (c.wait)
			{
				case WaitForSeconds _: return Time.time >= c.until;
				case Coroutine n: return n.done;
				case AsyncOperation a: return a.done;
				case WWW w: return w.isDone;
				default: return true;
			}
		}

		// Awake and OnEnable when an object becomes active; OnDisable when it stops being active.
		internal static void Changed(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (now && !was) Wake(g);
			else if (was && !now) Sleep(g);
		}

		internal static void Wake(GameObject g)
		{
			if (building > 0 || g.dead || g.asset || !g.activeInHierarchy) return;
			foreach (Component c in g.comps.ToArray()) Wake(c);
			foreach (Transform t in g.transform.children.ToArray()) Wake(t.go);
		}

		internal static void Wake(Component c)
		{
			if (building > 0 || c.dead || c.go.asset || !c.go.activeInHierarchy) return;
			if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
			if (c is Behaviour b && b.enabled && !b.on && !c.dead && c.go.activeInHierarchy) { b.on = true; Send(c, "OnEnable"); }
		}

		static void Sleep(GameObject g)
		{
			foreach (Component c in g.comps.ToArray()) if (c is Behaviour b && b.on) { b.on = false; Send(c, "OnDisable"); }
			routines.ForEach(r => r.done |= r.owner.go == g);
			foreach (Transform t in g.transform.children.ToArray()) if (t.go.selfActive) Sleep(t.go);
		}

		internal static void Destroy(Object obj, float t) { doomed.Add((obj, Time.time + t)); }

		/// <summary>
		/// Destroying a Transform does nothing here and logs nothing, while Unity logs an error.
		/// Other components are removed at once, and any other Object is only marked dead.
		/// </summary>
		internal static void Kill(Object o)
		{
			if (o == null) return;
			if (o is GameObject g)
			{
				foreach (Component c in g.comps.ToArray()) Unbind(c);
				foreach (Transform t in g.transform.children.ToArray()) Kill(t.go);
				g.transform.parent?.children.Remove(g.transform);
				objs.Remove(g);
				g.dead = true;
			}
			else if (o is Component c) { if (!(c is Transform)) { Unbind(c); c.go.comps.Remove(c); } }
			else o.dead = true;
		}

		static void Unbind(Component c)
		{
			if (c is Behaviour b && b.on) { b.on = false; Send(c, "OnDisable"); }
			if (c.awoken) Send(c, "OnDestroy");
			c.dead = true;
			routines.ForEach(r => r.done |= ReferenceEquals(r.owner, c));
		}

		internal static Component Add(GameObject g, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			g.comps.Add(c);
			if (g.blank) Fill(c);
			Wake(c);
			return c;
		}

		static GameObject Make(string name, bool asset, Type[] components)
		{
			building++;
			var g = new GameObject(name, true, asset);
			foreach (Type t in components) g.GetComponent(t);
			building--;
			Wake(g);
			return g;
		}

		internal static GameObject Load(string path)
		{
			if (!assets.TryGetValue(path, out GameObject o) || o == null)
				assets[path] = o = Make(path.Substring(path.LastIndexOf('/') + 1), true, prefabs.TryGetValue(path, out Type[] c) ? c : new Type[0]);
			return o;
		}

		// The serialized fields of a script: public or [SerializeField], not [NonSerialized].
		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly) yield return f;
		}

		// A component added to a blank object is read as from an asset: strings and lists are never null,
		// registered lists get their entries, a field named as a registered prefab holds that prefab, and each
		// other null reference field gets a blank child (or the ancestor's component of that type, which ends
		// a loop of types).
		static void Fill(Component c)
		{
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				Type ft = f.FieldType;
				object v = f.GetValue(c);
				int n = lists.Where(l => l.Key.Item2 == f.Name && l.Key.Item1.IsInstanceOfType(c)).Select(l => l.Value).FirstOrDefault();
				if ((ft.IsArray || ft.IsGenericType) && Kept(ft) && (v == null || n > 0 && ((ICollection)v).Count == 0))
				{
					Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
					IList list = ft.IsArray ? Array.CreateInstance(et, n) : (IList)Activator.CreateInstance(ft);
					for (int i = 0; i < n; i++)
					{
						object e = et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et) ? Child(c, f.Name + i, et)
							: et == typeof(string) ? "" : et.IsValueType || et.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(et) : null;
						if (ft.IsArray) list[i] = e; else list.Add(e);
					}
					f.SetValue(c, list);
				}
				else if (v == null && ft == typeof(string)) f.SetValue(c, "");
				else if (v == null && ft == typeof(GameObject) && prefabs.ContainsKey(f.Name)) f.SetValue(c, Load(f.Name));
				else if (v == null && (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract))
				{
					Transform up = c.transform.parent;
					while (up != null && !up.go.comps.Any(ft.IsInstanceOfType)) up = up.parent;
					f.SetValue(c, up != null ? up.go.comps.First(ft.IsInstanceOfType) : Child(c, f.Name, ft));
				}
			}
		}

		static object Child(Component owner, string name, Type type)
		{
			var ch = new GameObject(name, true, owner.go.asset) { owner = owner };
			ch.transform.parent = owner.transform;
			return type == typeof(GameObject) ? ch : (object)ch.GetComponent(type);
		}

		// Instantiate: the copy's serialized fields that point into the original point at the copy.
		internal static GameObject Clone(GameObject src)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			building++;
			GameObject copy = Copy(src, null, map);
			// A field holding an instance of a [Serializable] class keeps that same instance in
			// the copy, shared with the original, while Unity gives the copy its own.
			foreach (var kv in map)
			{
				if (kv.Key is Component from && !(from is Transform))
					foreach (FieldInfo f in Fields(from.GetType()))
						if (Kept(f.FieldType)) f.SetValue(kv.Value, Map(f.GetValue(from), map));
				if (kv.Key is GameObject og && og.owner != null) ((GameObject)kv.Value).owner = (Component)Map(og.owner, map);
			}
			building--;
			copy.name = src.name + "(Clone)";
			Wake(copy);
			return copy;
		}

		static GameObject Copy(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(s.name, s.blank, false) { selfActive = s.selfActive, layer = s.layer };
			Transform a = s.transform, b = g.transform;
			b.parent = parent;
			b.localPosition = a.localPosition;
			b.localRotation = a.localRotation;
			b.localScale = a.localScale;
			map[s] = g;
			map[a] = b;
			foreach (Component c in s.comps.Skip(1))
			{
				// Apart from enabled, only script fields are copied later, because Fields stops at
				// Component, Behaviour and MonoBehaviour. A copied SpriteRenderer, AudioSource,
				// Camera or BoxCollider2D keeps its constructor defaults, such as a white colour
				// or a 1 by 1 size, while Unity copies their settings.
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.comps.Add(n);
				if (c is Behaviour cb) ((Behaviour)n).enabled = cb.enabled;
				map[c] = n;
			}
			foreach (Transform t in a.children) Copy(t.go, b, map);
			return g;
		}

		static bool Kept(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Kept(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Kept(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static object Map(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : v;
			if (v is Array a)
			{
				var r = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) r.SetValue(Map(a.GetValue(i), map), i);
				return r;
			}
			if (v is IList l)
			{
				var r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l) r.Add(Map(x, map));
				return r;
			}
			return v;
		}
	}
}
