// Stand-in for the Unity engine (UnityEngine): components and behaviours.

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, placeholder;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T GetComponentInParent<T>() where T : Component { return go.GetComponentInParent<T>(); }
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
