// Stand-in for the Unity engine (UnityEngine): base of engine objects, with Unity's null for destroyed ones.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool dead;
		string mName;
		public virtual string name { get { return mName; } set { mName = value; } }

		public static bool operator ==(Object x, Object y)
		{
			if ((object)x == null || (object)y == null) return ((object)x == null || x.dead) && ((object)y == null || y.dead);
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object o) { return this == (o as Object); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj, float t = 0f) { Player.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Player.Kill(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null) g.transform.Root().gameObject.keep = true;
		}
		/// <summary>
		/// The cast fails for any Object that is not a GameObject, while Unity's Instantiate also
		/// copies components and other objects.
		/// </summary>
		public static Object Instantiate(Object original) { return Player.Clone((GameObject)original); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			return Player.objs.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).Where(type.IsInstanceOfType).ToArray();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
