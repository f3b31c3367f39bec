// Stand-in for NGUI: grids, scroll views and the spring that moves a panel to a position.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform) if (t.gameObject.activeSelf) list.Add(t);
		return list;
	}

	// The child goes to the end of the grid, so children re-added in a new order are laid out in it.
	public void AddChild(Transform trans)
	{
		trans.parent = null;
		trans.parent = transform;
	}

	// Lays the active children out in a row of cells, in child order.
	public virtual void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++) list[i].localPosition = new Vector3(cellWidth * i, 0f, list[i].localPosition.z);
	}
}

public class UIScrollView : MonoBehaviour
{
	public float momentumAmount = 35f;
	Vector3 mStart;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	void Awake() { mStart = transform.localPosition; }

	public void ResetPosition()
	{
		SpringPanel sp = NGUITools.Find<SpringPanel>(gameObject);
		if (sp != null) sp.enabled = false;
		transform.localPosition = mStart;
	}

	internal void Drag(Vector2 delta) { transform.localPosition += new Vector3(delta.x, delta.y, 0f); }
}

public class UIDragScrollView : MonoBehaviour
{
	void OnDrag(Vector2 delta)
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv != null) sv.Drag(delta);
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();
	public OnFinished onFinished;
	Vector3 mTarget;
	float mStrength, mLast;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = NGUITools.Find<SpringPanel>(go) ?? go.AddComponent<SpringPanel>();
		sp.mTarget = pos;
		sp.mStrength = strength;
		sp.mLast = RealTime.time;
		sp.enabled = true;
		return sp;
	}

	// Closes in on the target by a share that grows with strength and time, and stops on it.
	void Update()
	{
		float now = RealTime.time;
		Vector3 p = Vector3.Lerp(transform.localPosition, mTarget, 1f - (float)Math.Exp(-mStrength * (now - mLast)));
		mLast = now;
		Vector3 d = mTarget - p;
		bool arrived = d.x * d.x + d.y * d.y + d.z * d.z < 0.01f;
		transform.localPosition = arrived ? mTarget : p;
		if (!arrived) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}
