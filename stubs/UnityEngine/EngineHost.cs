// Stand-in for the Unity engine: its host-facing API (not Unity's), for play/ and the tests. It
// sets the platform, loads the scene built in code, marks prefabs, registers resources, runs
// frames on game time, passes the player's mouse, pauses, quits and reads or presses IMGUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static bool LogToConsole { get; set; } = true;

		// Where WWW sends its requests instead of the host in the URL ("http://127.0.0.1:8080"); null
		// keeps the URL.
		public static string WebHost { get; set; }

		// Seconds per frame, 1/30 by default.
		public static float FrameStep
		{
			get { return Engine.step; }
			set { Engine.step = value; }
		}

		public static void Setup(RuntimePlatform platform, string dataPath)
		{
			Application.platform = platform;
			Application.persistentDataPath = dataPath;
			Directory.CreateDirectory(dataPath);
			PlayerPrefs.Reload();
		}

		// Objects made inside build are not awoken until it returns; then every active behaviour
		// gets Awake and OnEnable in creation order, and on an editor platform OnValidate. Start
		// comes with the first frame. The scene is added to what exists.
		public static void LoadScene(Action build)
		{
			Engine.loading = true;
			try
			{
				build();
			}
			finally
			{
				Engine.EndLoad();
			}
		}

		// Takes the object and its children out of the scene: an asset that is never awoken,
		// updated or found, only cloned by Instantiate. Built outside LoadScene, an active object
		// has been awoken already.
		public static GameObject MakePrefab(GameObject go) { return Engine.MakePrefab(go); }

		public static void RegisterResource(string path, Object asset) { Resources.assets[path] = asset; }

		// While the app is paused no frame runs and no game time passes: a frame the host asks for
		// then runs WhilePaused instead, what is in front of the app (an ad's own screen), which may
		// resume it; the frame runs if it did.
		static bool paused;
		public static event Action WhilePaused;

		public static void RunFrame()
		{
			if (paused && WhilePaused != null)
				WhilePaused();
			if (!paused)
				Engine.RunFrame();
		}

		public static void RunFrames(int n)
		{
			for (var i = 0; i < n; i++)
				RunFrame();
		}

		public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / FrameStep - 1e-4)); }

		// "down" makes GetMouseButtonDown(0) true for the next frame and GetMouseButton(0) true
		// until the mouse is set up again.
		public static void SetMouse(Vector3 screenPosition, bool down)
		{
			Input.mousePosition = screenPosition;
			Input.held = down;
			if (down)
				Input.downFrame = Engine.frameCount + 1;
		}

		public static void Pause()
		{
			paused = true;
			Engine.Broadcast("OnApplicationPause", true, true);
		}

		public static void Resume()
		{
			paused = false;
			Engine.Broadcast("OnApplicationPause", false, true);
		}
		public static void Quit() { Engine.Broadcast("OnApplicationQuit", null, false); }

		// The controls of the last OnGUI pass, e.g. "[Button] Save", "[Toggle on] Mute",
		// "[Label] FPS 30", "[Button disabled] Buy".
		public static IList<string> GuiControls { get { return GUI.controls.AsReadOnly(); } }

		public static void PressGui(int index) { GUI.pressed = index; }

		public static IEnumerable<GameObject> SceneRoots
		{
			get { return Engine.objects.Where(g => g.transform.parent == null).ToList(); }
		}
	}
}
