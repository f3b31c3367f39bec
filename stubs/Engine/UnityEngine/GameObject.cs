// Stand-in for the Unity engine (UnityEngine): game objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool selfActive = true, blank, asset, keep;
		// The component whose null field this blank child stands for; asked for that component, the child answers it
		// (in an asset such a field mostly points at the component's own object, e.g. a button script's UIButton).
		internal Component owner;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, false) { }
		internal GameObject(string name, bool blank, bool asset)
		{
			this.name = name;
			this.blank = blank;
			this.asset = asset;
			comps.Add(new Transform { go = this });
			if (!asset) Player.objs.Add(this);
		}

		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return selfActive && (transform.parent == null || transform.parent.go.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			bool was = activeInHierarchy;
			selfActive = value;
			Player.Changed(this, was);
		}
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)comps[0]; } }
		public int layer { get; set; }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// A placeholder that code asked a blank object for before adding that component is the one it adds.
		public T AddComponent<T>() where T : Component
		{
			Component c = comps.FirstOrDefault(x => x.placeholder && x.GetType() == typeof(T));
			if (c == null) return (T)Player.Add(this, typeof(T));
			c.placeholder = false;
			return (T)c;
		}
		public Component AddComponent(string className)
		{
			Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(x => x != null);
			if (t != null) return Player.Add(this, t);
			Debug.LogError("AddComponent: class '" + className + "' not found");
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			Component c = comps.FirstOrDefault(type.IsInstanceOfType);
			if (c == null && blank && type.IsInstanceOfType(owner)) return owner;
			if (c == null && blank && !type.IsAbstract) (c = Player.Add(this, type)).placeholder = true;
			return c;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : Component
		{
			T c = GetComponentsInChildren<T>().FirstOrDefault();
			return c == null && blank ? GetComponent<T>() : c;
		}
		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.gameObject.comps.OfType<T>().FirstOrDefault() is T c) return c;
			return blank ? GetComponent<T>() : null;
		}

		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			object[] args = value == null ? new object[0] : new[] { value };
			bool any = false;
			foreach (Component c in comps.ToArray()) any |= c is MonoBehaviour && Player.Send(c, methodName, args);
			if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) { return FindAll(name).FirstOrDefault(); }

		// Every active object with that name or path end, in tree order (the console's NAME#N picks one).
		internal static IEnumerable<GameObject> FindAll(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject g in Player.Roots().SelectMany(r => r.Tree()))
			{
				if (!g.activeInHierarchy) continue;
				Transform t = g.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.name == path[i]) { t = t.parent; i--; }
				if (i < 0 && (!name.StartsWith("/") || t == null)) yield return g;
			}
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform t in transform.children.ToArray())
				foreach (GameObject g in t.gameObject.Tree()) yield return g;
		}
	}
}
