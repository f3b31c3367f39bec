// Stand-in for NGUI: buttons (with this project's click listener and background locks) and event delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	protected Color mDefaultColor, mPressedColor = new Color(0.72f, 0.72f, 0.72f, 1f), mDisabledColor = Color.grey;
	protected bool mInit, mPressed;

	protected void Init()
	{
		if (mInit) return;
		mInit = true;
		UIWidget w = NGUITools.Find<UIWidget>(gameObject);
		mDefaultColor = w != null ? w.color : Color.white;
	}

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	public void UpdateColor(bool instant)
	{
		Init();
		UIWidget w = NGUITools.Find<UIWidget>(gameObject);
		// instant is ignored and the color changes at once, where NGUI tweens it over the button's
		// duration; hover gives no color here.
		if (w != null) w.color = !isEnabled ? mDisabledColor : mPressed ? mPressedColor : mDefaultColor;
	}

	protected virtual void OnPress(bool isDown)
	{
		if (!isEnabled) return;
		mPressed = isDown;
		UpdateColor(true);
	}
}

public class UIButton : UIButtonColor
{
	public delegate void OnClickListener(GameObject obj);
	public event OnClickListener onClickListener;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] bool mEnabled = true;
	[SerializeField] string mNormalSprite;

	public override bool isEnabled
	{
		get { return enabled && mEnabled; }
		set { mEnabled = value; UpdateColor(true); }
	}

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite s = NGUITools.Find<UISprite>(gameObject);
			if (s != null) s.spriteName = value;
		}
	}

	// The project's additions: listeners raised on click, and a background that press and
	// disabled states no longer change.
	public bool IsButtonEvent() { return onClickListener != null || onClick.Count > 0; }

	public void Click() { OnClick(); }

	public void ClearEvent()
	{
		onClickListener = null;
		onClick.Clear();
	}

	public void LockBackgroundColor(Color c)
	{
		mInit = true;
		mDefaultColor = mPressedColor = mDisabledColor = c;
		UpdateColor(true);
	}

	public void LockBackgroundSprite(string spriteName) { normalSprite = spriteName; }

	public void LockBackground2DSprite(Sprite sprite)
	{
		UI2DSprite s = NGUITools.Find<UI2DSprite>(gameObject);
		if (s != null) s.sprite2D = sprite;
	}

	void OnClick()
	{
		if (!isEnabled) return;
		if (onClickListener != null) onClickListener(gameObject);
		EventDelegate.Execute(onClick);
	}
}

public class EventDelegate
{
	public delegate void Callback();
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public void Execute() { if (mCallback != null) mCallback(); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list) if (d.mCallback == callback) return d;
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	public static void Execute(List<EventDelegate> list)
	{
		// Every delegate runs each time here; NGUI's version also drops one-shot delegates after
		// running them and skips invalid ones.
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}
