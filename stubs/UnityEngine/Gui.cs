// Stand-in for the Unity engine: IMGUI (GUI, GUILayout) as text. Each OnGUI pass records the
// controls it draws; the host reads the list of the last pass (EngineHost.GuiControls) and presses
// one (EngineHost.PressGui): on the next pass that button returns true once or that toggle flips.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static List<string> _drawing = new List<string>();
		internal static List<string> controls = new List<string>();
		internal static int pressed = -1;

		public static bool enabled = true;
		public static Color backgroundColor = Color.white;
		public static Matrix4x4 matrix;

		internal static void BeginPass() { _drawing = new List<string>(); }

		internal static void EndPass()
		{
			controls = _drawing;
			pressed = -1;
		}

		// Records a control; true if the host pressed it (a disabled control cannot be pressed).
		internal static bool Record(string text)
		{
			_drawing.Add(enabled ? text : text.Insert(text.IndexOf(']'), " disabled"));
			return pressed == _drawing.Count - 1 && enabled;
		}

		public static bool Button(Rect position, string text) { return Record("[Button] " + text); }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record("[Window] " + text);
			func(id);
			return clientRect;
		}

		public static void DragWindow(Rect position) { }
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("[Label] " + text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Record("[Button] " + text); }

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return GUI.Record("[Toggle " + (value ? "on" : "off") + "] " + text) ? !value : value;
		}

		public static void Space(float pixels) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
