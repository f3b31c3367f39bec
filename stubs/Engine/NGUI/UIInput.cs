// Stand-in for NGUI: sliders, pop-up lists and text inputs, which raise their change delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = System.Math.Clamp(value, 0f, 1f);
			if (v == mValue) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}

	// A drag along the bar moves the value by the dragged share of its widget's width.
	void OnDrag(Vector2 delta)
	{
		UIWidget w = NGUITools.Find<UIWidget>(gameObject);
		value += delta.x / (w != null ? w.width : 100);
	}
}

public class UISlider : UIProgressBar { }

public class UIPopupList : UIWidgetContainer
{
	public static UIPopupList current;
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mValue;
	GameObject mList;

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}

	public void AddItem(string text) { items.Add(text); }

	public void Clear() { items.Clear(); }

	// A tap opens the drop-down: one tappable label per item, named after it; picking one sets the value.
	void OnClick()
	{
		if (mList != null) { Destroy(mList); mList = null; return; }
		mList = new GameObject("Drop-down List");
		mList.transform.parent = transform;
		foreach (string item in items)
		{
			GameObject go = new GameObject(item);
			go.transform.parent = mList.transform;
			go.AddComponent<UILabel>().text = item;
			string picked = item;
			go.AddComponent<UIButton>().onClickListener += obj => { Destroy(mList); mList = null; value = picked; };
		}
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	[SerializeField] string mValue = "";
	string mTmpStr = "";

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = value;
			EventDelegate.Execute(onChange);
		}
	}

	// The project's addition: the current text becomes the baseline the input starts from.
	public void SetTmpStr() { mTmpStr = mValue; }

	public void Submit() { EventDelegate.Execute(onSubmit); }
}
