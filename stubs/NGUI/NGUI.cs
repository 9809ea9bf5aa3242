// Stand-in for the NGUI user-interface library: widgets keep their state (text, sprite, colour,
// fill) for the start to print; tweens really move their value over their duration, eased as asked.
// Nothing is rendered. Not the real library.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
	public virtual Material material { get; set; }
	public virtual void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int lineWidth, maxLineCount;
	public bool supportEncoding = true;
}

public class UISprite : UIWidget { public string spriteName = ""; }
public class UIFilledSprite : UISprite { public float fillAmount = 1; }
public class UITexture : UIWidget { public Texture mainTexture; }
/// <summary>
/// Refresh does nothing here, unlike NGUI, where it rebuilds the panel's draw calls.
/// </summary>
public class UIPanel : MonoBehaviour { public bool widgetsAreStatic; public void Refresh() { } }
public class UICheckbox : MonoBehaviour { public bool isChecked, startsChecked; }
public class UIButtonKeys : MonoBehaviour { public UIButtonKeys selectOnUp, selectOnDown, selectOnLeft, selectOnRight, selectOnClick; public bool startsSelected; }
public class UICamera : MonoBehaviour { public static GameObject selectedObject; }

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
	public Side side = Side.Center;
	public Vector2 relativeOffset;
	/// <summary>
	/// uiCamera is ignored here: NGUI places the anchor through that camera, while this Update sets
	/// localPosition in pixels from the screen centre.
	/// </summary>
	public Camera uiCamera;
	// Places the anchor at its side of the screen, moved by relativeOffset (a screen fraction).
	public void Update()
	{
		float x = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0 : side == Side.BottomRight || side == Side.Right || side == Side.TopRight ? 1 : 0.5f;
		float y = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0 : side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 1 : 0.5f;
		transform.localPosition = new Vector3((x + relativeOffset.x - 0.5f) * Screen.width, (y + relativeOffset.y - 0.5f) * Screen.height, transform.localPosition.z);
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }
	public Method method;
	public Style style;
	/// <summary>
	/// delay is never read here, so a tween starts at once, while NGUI waits delay seconds before
	/// it starts.
	/// </summary>
	public float duration = 1, delay;
	public float factor;
	public float tweenFactor { get { return factor; } }

	public void Reset() { factor = 0; Sample(0); }
	void Update()
	{
		factor += duration > 0 ? Time.deltaTime / duration : 1;
		if (style == Style.Loop && factor > 1) factor -= 1;
		float t = Mathf.Clamp01(style == Style.PingPong ? Mathf.PingPong(factor, 1) : factor);
		// EaseIn, EaseOut and EaseInOut use square and smoothstep curves here, while NGUI uses
		// sine curves, so values between 0 and 1 can differ.
		Sample(method == Method.EaseIn ? t * t : method == Method.EaseOut ? 1 - (1 - t) * (1 - t) : method == Method.EaseInOut ? t * t * (3 - 2 * t) : t);
		if (style == Style.Once && factor >= 1) enabled = false;
	}
	protected abstract void Sample(float t);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tw = go.GetComponent<T>();
		if (tw == null) tw = go.AddComponent<T>();
		tw.duration = duration;
		tw.factor = 0;
		tw.method = Method.Linear;
		tw.style = Style.Once;
		tw.enabled = true;
		return tw;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float t) { transform.localScale = from + (to - from) * t; }
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tw = Begin<TweenScale>(go, duration);
		tw.from = go.transform.localScale; tw.to = scale;
		return tw;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float t) { transform.localPosition = from + (to - from) * t; }
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tw = Begin<TweenPosition>(go, duration);
		tw.from = go.transform.localPosition; tw.to = pos;
		return tw;
	}
}

// Colours the widget on the object, or else its renderer's material.
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	public Color value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : renderer != null ? renderer.material.color : Color.white; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; else if (renderer != null) renderer.material.color = value; }
	}
	protected override void Sample(float t) { value = Color.Lerp(from, to, t); }
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tw = Begin<TweenColor>(go, duration);
		tw.from = tw.value; tw.to = color;
		return tw;
	}
}
