// Stand-in for the Unity engine: time, application and platform, PlayerPrefs (kept in a file under
// the data path), screen, input (set by the host), Debug (printed to the console), Resources (what
// the host registered), WWW (a real HTTP GET) and the Android Java bridge (no JVM: calls are logged
// and return the default value).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	// Game time: every frame advances it by EngineHost.FrameStep.
	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float unscaledTime { get { return time; } }
		/// <summary>
		/// fixedTime equals the frame time here; in Unity it advances in fixed-timestep steps.
		/// </summary>
		public static float fixedTime { get { return time; } }
		public static float deltaTime { get { return Engine.step; } }
		public static float unscaledDeltaTime { get { return Engine.step; } }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxEditor }

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxEditor;
		public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-standin");

		public static bool isEditor
		{
			get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.LinuxEditor; }
		}

		/// <summary>
		/// This stub only logs the URL; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store _store;

		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store store
		{
			get { return _store ?? (_store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store()); }
		}

		internal static void Reload() { _store = null; }

		static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, JsonSerializer.Serialize(store));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return store.ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return store.strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			store.strings.Remove(key);
			store.ints[key] = value;
			// This stub rewrites the file on every set; Unity writes preferences to disk on quit
			// or on PlayerPrefs.Save.
			Save();
		}

		public static void SetString(string key, string value)
		{
			store.ints.Remove(key);
			store.strings[key] = value;
			Save();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 640 × 1136 and 320 dpi in this stub; Unity reports the real screen.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static float dpi { get { return 320; } }
	}

	public static class Input
	{
		internal static bool held;
		internal static int downFrame = -1;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && downFrame == Time.frameCount; }
		/// <summary>
		/// Only button 0 can read as pressed here; Unity also reports the other mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>
		/// Always true in this stub; Unity gives true only in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		static void Write(LogType type, object message)
		{
			if (EngineHost.LogToConsole)
				Console.WriteLine("[" + type + "] " + message);
		}

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) && type.IsInstanceOfType(asset) ? asset : null;
		}
	}

	// A real HTTP GET in the background; a coroutine that yields it resumes once it is done.
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<string> _task;

		public WWW(string url)
		{
			// The host's setting sends every request to another server (this machine in a run).
			if (EngineHost.WebHost != null)
				url = EngineHost.WebHost.TrimEnd('/') + new Uri(url).PathAndQuery;
			_task = Task.Run(async () => {
				using (var response = await client.GetAsync(url))
				{
					if (!response.IsSuccessStatusCode)
						throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
					return await response.Content.ReadAsStringAsync();
				}
			});
		}

		public bool isDone { get { return _task.IsCompleted; } }

		public string error
		{
			get { return _task.IsFaulted ? _task.Exception.InnerException.Message : null; }
		}

		public string text
		{
			get { return _task.IsCompletedSuccessfully ? _task.Result : ""; }
		}

		/// <summary>
		/// Empty here; Unity's Dispose aborts a request still in progress.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaObject : IDisposable
	{
		readonly string _className;

		public AndroidJavaObject(string className, params object[] args)
		{
			_className = className;
			Debug.Log("AndroidJavaObject new " + className + Args(args));
		}

		static string Args(object[] args) { return "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")"; }

		T Answer<T>(string what, string member, object[] args)
		{
			Debug.Log("AndroidJavaObject " + _className + " " + what + " " + member + Args(args) + ": no JVM, default");
			// An object answer is another such object, so a chain of calls ends in default values.
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(_className + "." + member);
			return default(T);
		}

		public void Call(string method, params object[] args) { Answer<object>("Call", method, args); }
		public T Call<T>(string method, params object[] args) { return Answer<T>("Call", method, args); }
		public void CallStatic(string method, params object[] args) { Answer<object>("CallStatic", method, args); }
		public T CallStatic<T>(string method, params object[] args) { return Answer<T>("CallStatic", method, args); }
		public T Get<T>(string field) { return Answer<T>("Get", field, new object[0]); }
		public T GetStatic<T>(string field) { return Answer<T>("GetStatic", field, new object[0]); }
		/// <summary>
		/// Empty here; Unity's Dispose releases the Java object.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
