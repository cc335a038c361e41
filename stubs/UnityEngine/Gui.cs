// Stands in for Unity's immediate-mode GUI (GUI, Event, GUIStyle, GUISkin) and the GUIText/GUITexture components.
// Nothing is drawn: each call adds what it would draw to GUI.drawn, in screen GUI space (top-left origin).
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class GUI
	{
		public delegate void WindowFunction (int id);

		/// <summary>One thing drawn this frame: kind is "Label", "Button", "Texture" or "Window".</summary>
		public class Item
		{
			public string kind;
			public Rect rect;
			public string text;
		}

		/// <summary>What OnGUI drew this frame; cleared at the start of each frame.</summary>
		public static readonly List<Item> drawn = new List<Item>();

		public static GUISkin skin;
		static Vector2 _origin;
		static GUI () { EngineHost.ResetHooks += () => { drawn.Clear(); skin = null; Event.current = null; }; }

		/// <summary>The loop calls this once a frame before the OnGUI calls.</summary>
		internal static void BeginFrame ()
		{
			drawn.Clear();
			_origin = Vector2.zero;
			var e = new Event { mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) };
			for (int b = 2; b >= 0; b--)
				if (Input.GetMouseButtonUp(b)) { e.button = b; e.type = EventType.MouseUp; }
			for (int b = 2; b >= 0; b--)
				if (Input.GetMouseButtonDown(b)) { e.button = b; e.type = EventType.MouseDown; }
			Event.current = e;
		}

		static void Add (string kind, Rect rect, string text)
		{
			var r = new Rect(rect.x + _origin.x, rect.y + _origin.y, rect.width, rect.height);
			drawn.Add(new Item { kind = kind, rect = r, text = text });
		}

		/// <summary>True on the frame a mouse button went down inside the rect.</summary>
		public static bool Button (Rect position, string text)
		{
			Add("Button", position, text);
			Event e = Event.current;
			return e != null && e.type == EventType.MouseDown && position.Contains(e.mousePosition);
		}

		public static void Label (Rect position, string text) { Add("Label", position, text); }
		public static void Label (Rect position, string text, GUIStyle style) { Add("Label", position, text); }
		public static void DrawTexture (Rect position, Texture image) { Add("Texture", position, null); }
		public static void DrawTextureWithTexCoords (Rect position, Texture image, Rect texCoords) { Add("Texture", position, null); }

		/// <summary>Calls func with rects and Event.current.mousePosition relative to the window's corner.</summary>
		public static Rect Window (int id, Rect clientRect, WindowFunction func, string text)
		{
			Add("Window", clientRect, text);
			Vector2 outer = _origin;
			Event e = Event.current;
			_origin = new Vector2(outer.x + clientRect.x, outer.y + clientRect.y);
			if (e != null) e.mousePosition = new Vector2(e.mousePosition.x - clientRect.x, e.mousePosition.y - clientRect.y);
			func(id);
			if (e != null) e.mousePosition = new Vector2(e.mousePosition.x + clientRect.x, e.mousePosition.y + clientRect.y);
			_origin = outer;
			return clientRect;
		}
	}

	public partial class Event
	{
		public static Event current { get; set; }

		/// <summary>In GUI space (top-left origin), relative to the window being drawn.</summary>
		public Vector2 mousePosition;
		public int button;
		/// <summary>MouseDown or MouseUp on the frame a button went down or up, else Repaint.</summary>
		public EventType type = EventType.Repaint;
	}

	public enum EventType { MouseDown, MouseUp, Repaint = 7 }

	public partial class GUIStyleState
	{
		public Color textColor;
	}

	public partial class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
	}

	public partial class GUISkin : Object { }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleCenter, LowerLeft, LowerCenter, LowerRight }

	public partial class GUIText : Behaviour
	{
		public string text;
	}

	public partial class GUITexture : Behaviour
	{
		public Texture texture;
	}
}
