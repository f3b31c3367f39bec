// Stand-in for the Unity engine (UnityEngine): the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform mParent;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		// Like Unity, a new parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (value == mParent) return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool was = go.activeInHierarchy;
				mParent?.children.Remove(this);
				mParent = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				Player.Changed(go, was);
			}
		}
		internal Transform Root() { return mParent == null ? this : mParent.Root(); }
		internal Vector3 lossyScale
		{
			get
			{
				if (mParent == null) return localScale;
				Vector3 p = mParent.lossyScale, s = localScale;
				return new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
			}
		}

		public Vector3 position
		{
			get
			{
				if (mParent == null) return localPosition;
				Vector3 s = mParent.lossyScale, l = localPosition;
				return mParent.position + mParent.rotation * new Vector3(s.x * l.x, s.y * l.y, s.z * l.z);
			}
			set
			{
				if (mParent == null) { localPosition = value; return; }
				Vector3 s = mParent.lossyScale, l = Inverse(mParent.rotation) * (value - mParent.position);
				localPosition = new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
			}
		}
		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Inverse(mParent.rotation) * value; }
		}
		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
		// Degrees in Unity's z, x, y order, each in [0, 360).
		public Vector3 localEulerAngles
		{
			get
			{
				Quaternion q = localRotation;
				double x = Math.Asin(Math.Max(-1, Math.Min(1, 2 * (q.w * q.x - q.y * q.z))));
				double y = Math.Atan2(2 * (q.w * q.y + q.x * q.z), 1 - 2 * (q.x * q.x + q.y * q.y));
				double z = Math.Atan2(2 * (q.w * q.z + q.x * q.y), 1 - 2 * (q.x * q.x + q.z * q.z));
				return new Vector3(Degrees(x), Degrees(y), Degrees(z));
			}
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}
		static float Degrees(double r) { return (float)((r * 180 / Math.PI + 360) % 360); }

		static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Transform Find(string name) { return FindChild(name); }

		// On a blank object, a missing child is made blank.
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform c = t.children.FirstOrDefault(x => x.name == part);
				// Unity's Find gives null for a child that is not there, but this stub builds the
				// missing child under the blank object and goes on down the path.
				if (c == null && t.go.blank) (c = new GameObject(part, true, t.go.asset).transform).parent = t;
				if ((t = c) == null) return null;
			}
			return t;
		}
	}
}
