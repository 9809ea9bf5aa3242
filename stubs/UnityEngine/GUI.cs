// Stand-in for the game engine's immediate GUI (UnityEngine.GUI): Button hit-tests a click (pressed
// and released inside it) through GUI.matrix and scroll views; Label, DrawTexture, Button and
// TextField are recorded so the start can print the screen; TextField keeps a focus. Nothing is
// rendered. Not the engine itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }
	public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, Used = 12 }

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}

	public class GUIStyleState { public Color textColor = Color.white; public Texture2D background; }

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap, richText;
		public Font font;
		public GUIStyle() { }
		/// <summary>
		/// Copies only the name, font size, alignment and normal text colour; Unity's copy
		/// constructor copies every property of the other style.
		/// </summary>
		public GUIStyle(GUIStyle other) { name = other.name; fontSize = other.fontSize; alignment = other.alignment; normal.textColor = other.normal.textColor; }
		public static GUIStyle none { get { return new GUIStyle(); } }
		// A plain estimate: half the font size a character, the font size high.
		public Vector2 CalcSize(GUIContent c)
		{
			float size = fontSize > 0 ? fontSize : 14;
			return new Vector2(c.text.Length * size * 0.5f, size * 1.2f);
		}
		/// <summary>
		/// The width is ignored, so word wrap never adds lines here; Unity measures the wrapped
		/// height for that width.
		/// </summary>
		public float CalcHeight(GUIContent c, float width) { return CalcSize(c).y; }
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle(), textField = new GUIStyle();
		public List<GUIStyle> customStyles = new List<GUIStyle>();
		// A style the skin does not hold is made, plain, on first use.
		public GUIStyle FindStyle(string name)
		{
			// Only custom styles are searched, and a missing one is created and added; Unity's
			// FindStyle also finds built-in styles such as button by name and returns null for an
			// unknown name.
			GUIStyle s = customStyles.FirstOrDefault(x => x.name == name);
			if (s == null) { s = new GUIStyle { name = name }; customStyles.Add(s); }
			return s;
		}
		public GUIStyle GetStyle(string name) { return FindStyle(name); }
	}

	public class Event
	{
		public EventType type = EventType.Repaint;
		public Vector2 mousePosition;
		public KeyCode keyCode;
		public static Event current = new Event();
		public void Use() { type = EventType.Used; }
	}

	public static class GUIUtility
	{
		public static int hotControl, keyboardControl;
		/// <summary>
		/// Returns the point unchanged, ignoring GUI.matrix and any open group; Unity maps it into
		/// the current GUI space.
		/// </summary>
		public static Vector2 ScreenToGUIPoint(Vector2 p) { return p; }
	}

	public static class GUI
	{
		public class Drawn { public string kind, text; public Rect rect; }
		public static List<Drawn> drawn = new List<Drawn>(), lastFrame = new List<Drawn>();
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static bool changed, enabled = true;
		public static int depth;
		static GUISkin defaultSkin = new GUISkin { name = "default" };
		public static GUISkin skin { get { return currentSkin ?? defaultSkin; } set { currentSkin = value; } }
		static GUISkin currentSkin;
		// The clip area of each open scroll view and its content offset, in screen space.
		static Stack<KeyValuePair<Rect, Vector2>> scrolls = new Stack<KeyValuePair<Rect, Vector2>>();
		static Vector2 pressAt;
		static bool clickUp, pressDown;
		static string nextName, focused, typed;
		static int fieldIndex;

		// The start types into the focused text field: the next frame's TextField returns the text.
		public static void Type(string text) { typed = text; }

		internal static void Reset() { drawn.Clear(); lastFrame.Clear(); scrolls.Clear(); matrix = Matrix4x4.identity; focused = typed = nextName = null; currentSkin = null; color = Color.white; }
		internal static void BeginFrame()
		{
			lastFrame = drawn;
			drawn = new List<Drawn>();
			Vector2 m = MouseGUI();
			pressDown = Input.GetMouseButtonDown(0);
			if (pressDown) pressAt = m;
			clickUp = Input.GetMouseButtonUp(0);
			Event.current = new Event { mousePosition = m, type = pressDown ? EventType.MouseDown : clickUp ? EventType.MouseUp : EventType.Repaint };
			fieldIndex = 0;
		}
		internal static void EndFrame() { typed = null; }
		internal static void BeginCall() { matrix = Matrix4x4.identity; color = Color.white; currentSkin = null; scrolls.Clear(); changed = false; }

		static Vector2 MouseGUI() { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); }

		// A rectangle in the current GUI space, as it lies on the screen.
		static Rect ToScreen(Rect r)
		{
			Vector2 off = scrolls.Count > 0 ? scrolls.Peek().Value : Vector2.zero;
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x + off.x, r.y + off.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.xMax + off.x, r.yMax + off.y, 0));
			return new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
		}
		static bool Inside(Rect screenRect, Vector2 p)
		{
			foreach (KeyValuePair<Rect, Vector2> s in scrolls) if (!s.Key.Contains(p)) return false;
			return screenRect.Contains(p);
		}
		static void Record(string kind, Rect r, string text) { drawn.Add(new Drawn { kind = kind, rect = ToScreen(r), text = text }); }
		static string Name(Texture t) { return t == null ? "" : t.name; }

		public static bool Button(Rect r, string text) { return Button(r, text, skin.button); }
		public static bool Button(Rect r, Texture t) { return Button(r, Name(t), skin.button); }
		public static bool Button(Rect r, Texture t, GUIStyle s) { return Button(r, Name(t), s); }
		public static bool Button(Rect r, GUIContent c) { return Button(r, c.text, skin.button); }
		public static bool Button(Rect r, GUIContent c, GUIStyle s) { return Button(r, c.text, s); }
		public static bool Button(Rect r, string text, GUIStyle s)
		{
			Record("button", r, text);
			Rect sr = ToScreen(r);
			if (!enabled || !clickUp || Event.current.type == EventType.Used) return false;
			if (!Inside(sr, pressAt) || !Inside(sr, MouseGUI())) return false;
			Event.current.Use();
			changed = true;
			return true;
		}
		public static bool RepeatButton(Rect r, string text, GUIStyle s) { Record("button", r, text); return Input.GetMouseButton(0) && Inside(ToScreen(r), MouseGUI()); }

		public static void Label(Rect r, string text) { Record("label", r, text); }
		public static void Label(Rect r, string text, GUIStyle s) { Record("label", r, text); }
		public static void Label(Rect r, Texture t) { Record("texture", r, Name(t)); }
		public static void Label(Rect r, Texture t, GUIStyle s) { Record("texture", r, Name(t)); }
		public static void Label(Rect r, GUIContent c) { Record("label", r, c.text); }
		public static void Label(Rect r, GUIContent c, GUIStyle s) { Record("label", r, c.text); }
		public static void Box(Rect r, string text) { Record("box", r, text); }
		public static void Box(Rect r, string text, GUIStyle s) { Record("box", r, text); }
		public static void DrawTexture(Rect r, Texture t) { Record("texture", r, Name(t)); }
		public static void DrawTexture(Rect r, Texture t, ScaleMode m) { Record("texture", r, Name(t)); }
		public static void DrawTexture(Rect r, Texture t, ScaleMode m, bool alpha) { Record("texture", r, Name(t)); }
		public static void DrawTextureWithTexCoords(Rect r, Texture t, Rect uv) { Record("texture", r, Name(t)); }
		public static void DrawTextureWithTexCoords(Rect r, Texture t, Rect uv, bool alpha) { Record("texture", r, Name(t)); }

		public static void SetNextControlName(string name) { nextName = name; }
		public static void FocusControl(string name) { focused = name; }
		public static string GetNameOfFocusedControl() { return focused ?? ""; }
		public static string TextField(Rect r, string text) { return TextField(r, text, int.MaxValue); }
		public static string TextField(Rect r, string text, GUIStyle s) { return TextField(r, text, int.MaxValue); }
		public static string TextField(Rect r, string text, int maxLength, GUIStyle s) { return TextField(r, text, maxLength); }
		public static string TextField(Rect r, string text, int maxLength)
		{
			string name = nextName ?? ("field" + fieldIndex);
			nextName = null; fieldIndex++;
			if (pressDown && Inside(ToScreen(r), pressAt)) focused = name;
			if (focused == name && typed != null)
			{
				text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
				changed = true;
			}
			Record("field", r, text);
			return text;
		}

		public static Vector2 BeginScrollView(Rect pos, Vector2 scroll, Rect view) { return BeginScrollView(pos, scroll, view, false, false); }
		/// <summary>
		/// Returns the scroll position it was given, and the h and v flags are ignored; in Unity,
		/// scrollbar drags and the wheel change the returned position.
		/// </summary>
		public static Vector2 BeginScrollView(Rect pos, Vector2 scroll, Rect view, bool h, bool v)
		{
			Rect clip = ToScreen(pos);
			Vector2 outer = scrolls.Count > 0 ? scrolls.Peek().Value : Vector2.zero;
			scrolls.Push(new KeyValuePair<Rect, Vector2>(clip, outer + new Vector2(pos.x - scroll.x, pos.y - scroll.y)));
			return scroll;
		}
		public static void EndScrollView() { if (scrolls.Count > 0) scrolls.Pop(); }
		public static void BeginGroup(Rect r)
		{
			Vector2 outer = scrolls.Count > 0 ? scrolls.Peek().Value : Vector2.zero;
			scrolls.Push(new KeyValuePair<Rect, Vector2>(ToScreen(r), outer + new Vector2(r.x, r.y)));
		}
		public static void EndGroup() { EndScrollView(); }
	}
}
