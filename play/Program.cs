// The start: does the engine's part for the game in src/. It sets the platform and the data folder,
// builds the scene (Scene.Build, what loading the scene would do), runs frames and passes the
// player's commands, one a line: look, tap NAME-OR-PATH, gui N, wait SECONDS, pause, resume, quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		var platform = RuntimePlatform.LinuxEditor;
		var data = "play-data";
		EngineHost.WebHost = "http://127.0.0.1:8080";
		for (var i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--platform") platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]);
			else if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--web") EngineHost.WebHost = args[i + 1];
		}
		Console.OutputEncoding = Encoding.UTF8;
		Directory.CreateDirectory(data);
		EngineHost.Setup(platform, Path.GetFullPath(data));
		EngineHost.LoadScene(Scene.Build);
		EngineHost.RunFrame();

		string line;
		while ((line = Console.ReadLine()) != null) {
			var parts = line.Trim().Split(new[] { ' ' }, 2);
			var arg = parts.Length > 1 ? parts[1].Trim() : "";
			Console.WriteLine("> " + line.Trim());
			switch (parts[0]) {
				case "": case "#": break;
				case "look": Look(); break;
				case "tap": Tap(arg); break;
				case "gui": PressGui(arg); break;
				case "wait": EngineHost.RunSeconds(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
				case "pause": EngineHost.Pause(); break;
				case "resume": EngineHost.Resume(); EngineHost.RunFrames(2); break;
				case "quit": EngineHost.Quit(); return 0;
				default: Console.WriteLine("unknown command: " + parts[0]); break;
			}
		}
		EngineHost.Quit();
		return 0;
	}

	/// <summary>Prints what the screen shows: labels, sprites and states of the active objects, then the IMGUI controls.</summary>
	static void Look()
	{
		Console.WriteLine("volume: " + AudioListener.volume);
		foreach (var root in EngineHost.SceneRoots.Where(r => r.activeSelf)) Look(root.transform, root.name);
		var controls = EngineHost.GuiControls;
		for (var i = 0; i < controls.Count; i++) Console.WriteLine("gui " + i + " " + controls[i]);
	}

	static void Look(Transform t, string path)
	{
		var go = t.gameObject;
		var label = go.GetComponent<UILabel>();
		if (label && label.enabled && !string.IsNullOrEmpty(label.text)) Console.WriteLine(path + ": \"" + label.text.Replace("\n", "\\n") + "\"");
		var sprite = go.GetComponent<UISprite>();
		if (sprite && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) Console.WriteLine(path + ": [" + sprite.spriteName + "]");
		var texture = go.GetComponent<UITexture>();
		if (texture && texture.mainTexture) Console.WriteLine(path + ": [texture " + texture.mainTexture.width + "x" + texture.mainTexture.height + "]");
		var audio = go.GetComponent<AudioSource>();
		if (audio && audio.isPlaying) Console.WriteLine(path + ": (playing " + (audio.clip ? audio.clip.name : "a sound") + ")");
		var states = go.GetComponent<StateManager>();
		if (states) Console.WriteLine(path + ": <" + states.currentStateName + ">");
		foreach (Transform child in t)
			if (child.gameObject.activeSelf) Look(child, path + "/" + child.name);
	}

	/// <summary>Presses IMGUI control N, or the first one whose text is the argument.</summary>
	static void PressGui(string numberOrText)
	{
		var index = numberOrText.All(char.IsDigit) ? int.Parse(numberOrText)
			: EngineHost.GuiControls.ToList().FindIndex(c => c.EndsWith("] " + numberOrText));
		EngineHost.PressGui(index);
		EngineHost.RunFrame();
	}

	/// <summary>
	/// The player's touch: the named object, or the first active object below it that has an
	/// enabled collider. While the blocker behind a dialog is on, a touch outside the dialog lands
	/// on the blocker.
	/// </summary>
	static void Tap(string nameOrPath)
	{
		var target = Find(nameOrPath);
		if (target != null && !Touchable(target)) target = FirstTouchable(target.transform);
		if (target == null) {
			Console.WriteLine("nothing to tap: " + nameOrPath);
			return;
		}
		var blocker = GameObject.FindWithTag("TouchBlockerBehindDialog");
		var dialog = GameObject.FindWithTag("Dialog");
		if (blocker && Touchable(blocker) && !(dialog && IsUnder(target.transform, dialog.transform))) target = blocker;
		Console.WriteLine("tapped " + target.name);
		UICamera.Tap(target);
		EngineHost.RunFrame();
	}

	static GameObject FirstTouchable(Transform t)
	{
		if (Touchable(t.gameObject)) return t.gameObject;
		foreach (Transform child in t) {
			var found = FirstTouchable(child);
			if (found != null) return found;
		}
		return null;
	}

	static bool Touchable(GameObject go)
	{
		var c = go.GetComponent<Collider>();
		return go.activeInHierarchy && c && c.enabled;
	}

	static bool IsUnder(Transform t, Transform root)
	{
		for (; t != null; t = t.parent) if (t == root) return true;
		return false;
	}

	/// <summary>
	/// An active object by name, or by the end of its path ("Dialog/BuyButton"), clones by their
	/// prefab's name; "NAME#2" is the second such object, in the order the screen is listed.
	/// </summary>
	static GameObject Find(string nameOrPath)
	{
		var index = 1;
		var hash = nameOrPath.LastIndexOf('#');
		if (hash > 0) {
			index = int.Parse(nameOrPath.Substring(hash + 1));
			nameOrPath = nameOrPath.Substring(0, hash);
		}
		var found = new List<GameObject>();
		foreach (var root in EngineHost.SceneRoots.Where(r => r.activeSelf)) FindAll(root.transform, root.name.Replace("(Clone)", ""), nameOrPath, found);
		return found.Count >= index ? found[index - 1] : null;
	}

	static void FindAll(Transform t, string path, string nameOrPath, List<GameObject> found)
	{
		if (path == nameOrPath || path.EndsWith("/" + nameOrPath)) found.Add(t.gameObject);
		foreach (Transform child in t)
			if (child.gameObject.activeSelf) FindAll(child, path + "/" + child.name.Replace("(Clone)", ""), nameOrPath, found);
	}
}
