// Stand-in for the engine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUIUtility, TextEditor):
// nothing is drawn; each frame's labels and buttons are recorded for the console, and a button the console clicks
// returns true in the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}

	public sealed partial class GUIStyle
	{
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			fontSize = other.fontSize;
			normal.textColor = other.normal.textColor;
			active.textColor = other.active.textColor;
			focused.textColor = other.focused.textColor;
			hover.textColor = other.hover.textColor;
		}

		public int fontSize { get; set; }
		public GUIStyleState normal { get; } = new GUIStyleState();
		public GUIStyleState active { get; } = new GUIStyleState();
		public GUIStyleState focused { get; } = new GUIStyleState();
		public GUIStyleState hover { get; } = new GUIStyleState();
	}

	public sealed partial class GUISkin : Object
	{
		public GUIStyle button { get; set; } = new GUIStyle();
	}

	public static partial class GUI
	{
		static readonly List<string> _labels = new List<string>(), _buttons = new List<string>();
		static List<string> _clicks = new List<string>(), _clicksNow = new List<string>();

		static GUI()
		{
			PlayerLoop.BeforeGui += BeginFrame;
			PlayerLoop.AfterGui += EndFrame;
		}

		// What the last frame's OnGUI calls showed (labels, boxes and text fields; buttons).
		public static string[] DrawnLabels { get; private set; } = new string[0];
		public static string[] DrawnButtons { get; private set; } = new string[0];

		// The console's tap on a button drawn in the last frame: that button returns true in the next frame. On the loop's thread.
		public static bool Click(string label)
		{
			if (System.Array.IndexOf(DrawnButtons, label) < 0) return false;
			_clicks.Add(label);
			return true;
		}

		static void BeginFrame()
		{
			_clicksNow = _clicks;
			_clicks = new List<string>();
		}

		static void EndFrame()
		{
			DrawnLabels = _labels.ToArray();
			DrawnButtons = _buttons.ToArray();
			_labels.Clear();
			_buttons.Clear();
			_clicksNow.Clear();
		}

		internal static string Draw(string text)
		{
			_labels.Add(text);
			return text;
		}

		internal static bool DrawButton(string text)
		{
			_buttons.Add(text);
			return _clicksNow.Remove(text);
		}

		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color backgroundColor { get; set; } = Color.white;

		public static void Label(Rect position, string text) { Draw(text); }
		public static void Box(Rect position, string text) { Draw(text); }
		public static string TextField(Rect position, string text) { return Draw(text); }
		public static bool Button(Rect position, string text) { return DrawButton(text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return DrawButton(text); }
	}

	public static partial class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void Label(string text) { GUI.Draw(text); }
		public static bool Button(string text) { return GUI.DrawButton(text); }
	}

	public partial class GUIUtility
	{
		// Non-public like the engine's; the project sets it through reflection.
		internal static string systemCopyBuffer { get; set; }
	}

	public partial class TextEditor
	{
		bool _allSelected;

		public string text { get; set; } = string.Empty;
		public void SelectAll() { _allSelected = true; }
		public void Copy() { if (_allSelected) GUIUtility.systemCopyBuffer = text; }
	}
}
