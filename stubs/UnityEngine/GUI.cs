// Stand-in for the Unity engine (not the engine itself): immediate-mode GUI that records what each pass
// draws, and presses the buttons that the host asks for.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>One thing drawn by an OnGUI pass: Kind is label, box, button, texture or field.</summary>
	public struct GUIRecord
	{
		public string Kind;
		public string Text;
		public Rect Rect;
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle(string name) { this.name = name; }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle("label");
		public GUIStyle box = new GUIStyle("box");
		public GUIStyle button = new GUIStyle("button");
		public GUIStyle window = new GUIStyle("window");
		public GUIStyle textField = new GUIStyle("textfield");
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public static class GUI
	{
		public static GUISkin skin;
		/// <summary>What the last complete pass drew, in order.</summary>
		public static List<GUIRecord> Drawn = new List<GUIRecord>();
		/// <summary>True when the last pass used the press that the host asked for.</summary>
		public static bool Pressed;
		static List<GUIRecord> pass = new List<GUIRecord>();
		static string pressCaption;
		static Vector2? pressPoint;
		static Stack<Vector2> offsets = new Stack<Vector2>();
		static Vector2 offset;

		/// <summary>A button with this caption returns true on the next pass.</summary>
		public static void Press(string caption) { pressCaption = caption; pressPoint = null; }

		/// <summary>The first button of the next pass whose rect holds this screen point returns true.</summary>
		public static void PressAt(Vector2 point) { pressPoint = point; pressCaption = null; }

		internal static void BeginPass()
		{
			pass = new List<GUIRecord>();
			offsets.Clear();
			offset = Vector2.zero;
			Pressed = false;
		}

		internal static void EndPass()
		{
			Drawn = pass;
			pressCaption = null;
			pressPoint = null;
		}

		static Rect Record(string kind, string text, Rect r)
		{
			GUIRecord record = new GUIRecord();
			record.Kind = kind;
			record.Text = text ?? string.Empty;
			record.Rect = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
			pass.Add(record);
			return record.Rect;
		}

		static string Name(Texture t) { return t == null ? string.Empty : t.name; }

		public static void Label(Rect r, string text, GUIStyle style) { Record("label", text, r); }
		public static void Box(Rect r, string text, GUIStyle style) { Record("box", text, r); }
		public static void Box(Rect r, Texture image, GUIStyle style) { Record("box", Name(image), r); }
		public static void DrawTexture(Rect r, Texture image) { Record("texture", Name(image), r); }
		public static string TextField(Rect r, string text) { Record("field", text, r); return text; }
		public static string TextField(Rect r, string text, GUIStyle style) { return TextField(r, text); }
		public static bool Button(Rect r, Texture image) { return Button(r, Name(image), null); }
		public static bool Button(Rect r, Texture image, GUIStyle style) { return Button(r, Name(image), style); }

		public static bool Button(Rect r, string text, GUIStyle style)
		{
			Rect screen = Record("button", text, r);
			bool hit = (pressCaption != null && pressCaption == (text ?? string.Empty))
				|| (pressPoint.HasValue && screen.Contains(pressPoint.Value));
			if (hit)
			{
				pressCaption = null;
				pressPoint = null;
				Pressed = true;
			}
			return hit;
		}


		public static void BeginGroup(Rect r, string text, GUIStyle style)
		{
			Record("box", text, r);
			offsets.Push(offset);
			offset = new Vector2(offset.x + r.x, offset.y + r.y);
		}


		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			offsets.Push(offset);
			offset = new Vector2(offset.x + position.x - scrollPosition.x, offset.y + position.y - scrollPosition.y);
			return scrollPosition;
		}

		public static void EndScrollView() { offset = offsets.Pop(); }
	}
}
