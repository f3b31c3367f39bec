// Stand-in for the Unity engine (UnityEngine): components and behaviours.

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, placeholder;
		// As in Unity, a destroyed component no longer reaches its object.
		public GameObject gameObject { get { if (dead) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it."); return go; } }
		public Transform transform { get { return gameObject.transform; } }
		/// <summary>
		/// These go through go rather than gameObject, so on a destroyed component they raise no
		/// MissingReferenceException here, while Unity throws.
		/// </summary>
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T GetComponentInParent<T>() where T : Component { return go.GetComponentInParent<T>(); }
	}

	public class MissingReferenceException : System.Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		internal bool on;
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (!awoken || !go.activeInHierarchy) return;
				if (value) Player.Wake(this);
				else if (on) { on = false; Player.Send(this, "OnDisable"); }
			}
		}
	}
}
