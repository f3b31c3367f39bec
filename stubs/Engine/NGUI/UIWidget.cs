// Stand-in for NGUI: widgets, panels and the UI root, holding what the screens set on them.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mWidth = 100, mHeight = 100, mDepth;
	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	/// <summary>
	/// Does nothing here, unlike NGUI, where a widget rounds its position and size to whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public abstract class UIBasicSprite : UIWidget
{
	[SerializeField] float mFill = 1f;
	public float fillAmount { get { return mFill; } set { mFill = System.Math.Clamp(value, 0f, 1f); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] string mSpriteName;
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] Sprite mSprite;
	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }

	public override void MakePixelPerfect()
	{
		if (sprite2D == null) return;
		width = (int)sprite2D.rect.width;
		height = (int)sprite2D.rect.height;
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] int mFontSize = 16;
	public string text { get { return mText; } set { mText = value ?? ""; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector4 mClipRange;
	public override float alpha { get { return mAlpha; } set { mAlpha = System.Math.Clamp(value, 0f, 1f); } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
}

/// <summary>
/// Only holds these settings: nothing here scales the UI by them, unlike NGUI's UIRoot, which sets
/// its own scale from them.
/// </summary>
public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }
	public Scaling scalingStyle = Scaling.Flexible;
	public int manualWidth = 1136;
	public int manualHeight = 640;
	public bool fitWidth;
	public bool fitHeight = true;
}

public class UIWidgetContainer : MonoBehaviour { }

// Component lookups that never add the component, as the blank objects' GetComponent would.
internal static class NGUITools
{
	internal static T Find<T>(GameObject go) where T : class
	{
		foreach (Component c in go.comps) if (c is T t && c != null) return t;
		return null;
	}

	internal static T FindInParents<T>(GameObject go) where T : class
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T found = Find<T>(t.gameObject);
			if (found != null) return found;
		}
		return null;
	}
}
