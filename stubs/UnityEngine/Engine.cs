// Stand-in for the Unity engine: the scene, the messages sent by name, destruction, cloning,
// coroutines and the frame loop. The host drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UniRx;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();   // scene objects, in creation order
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> loaded = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		const double Epsilon = 1e-6;

		internal static bool loading;
		internal static double time;
		internal static int frameCount;
		/// <summary>
		/// Game time advances by exactly this step each frame, 1/30 s as initialised, however long
		/// the frame really takes, unlike Unity, where the time added follows real elapsed time.
		/// </summary>
		internal static float step = 1f / 30;

		// UniRx's time-based operators (Delay, Timestamp, ...) read their scheduler's Now: on the
		// main thread it becomes game time, so they keep pace with Timer and WaitForSeconds.
		static Engine() { UniRx.Scheduler.DefaultSchedulers.TimeBasedOperations = new GameTimeScheduler(); }

		sealed class GameTimeScheduler : IScheduler, ISchedulerPeriodic, ISchedulerQueueing
		{
			static readonly DateTimeOffset start = DateTimeOffset.UtcNow;

			public DateTimeOffset Now { get { return start + TimeSpan.FromSeconds(time); } }
			public IDisposable Schedule(Action action) { return UniRx.Scheduler.MainThread.Schedule(action); }
			public IDisposable Schedule(TimeSpan dueTime, Action action) { return UniRx.Scheduler.MainThread.Schedule(dueTime, action); }
			public IDisposable SchedulePeriodic(TimeSpan period, Action action) { return ((ISchedulerPeriodic)UniRx.Scheduler.MainThread).SchedulePeriodic(period, action); }
			public void ScheduleQueueing<T>(ICancelable cancel, T state, Action<T> action) { ((ISchedulerQueueing)UniRx.Scheduler.MainThread).ScheduleQueueing(cancel, state, action); }
		}

		internal static void Created(GameObject go) { objects.Add(go); }

		internal static void Added(MonoBehaviour b)
		{
			Register(b);
			Sync(b.gameObject);
		}

		static void Register(MonoBehaviour b)
		{
			if (b.gameObject.isPrefab)
				return;
			behaviours.Add(b);
			if (loading)
				loaded.Add(b);
		}

		static List<GameObject> Subtree(GameObject go)
		{
			var list = new List<GameObject> { go };
			foreach (Transform child in go.transform)
				list.AddRange(Subtree(child.gameObject));
			return list;
		}

		static IEnumerable<MonoBehaviour> Behaviours(IEnumerable<GameObject> gos)
		{
			return gos.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		// Brings each behaviour under go in line with its active and enabled state: Awake once when
		// first active, then OnEnable / OnDisable; an inactive object's coroutines stop.
		internal static void Sync(GameObject go)
		{
			foreach (var b in Behaviours(Subtree(go)))
				Refresh(b);
		}

		static void Refresh(MonoBehaviour b)
		{
			var go = b.gameObject;
			if (loading || go.isPrefab || go.dying || b.destroyed)
				return;
			if (go.activeInHierarchy && !b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			var live = go.activeInHierarchy && b.enabled && !b.destroyed && !go.dying;
			if (live != b.live)
			{
				b.live = live;
				Send(b, live ? "OnEnable" : "OnDisable");
			}
			if (!go.activeInHierarchy)
				StopCoroutines(b);
		}

		static MethodInfo Method(Type type, string name)
		{
			MethodInfo m;
			if (!methods.TryGetValue((type, name), out m))
			{
				for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			return m;
		}

		// Calls the message if the behaviour's class (or a base) has it, public or not; an exception
		// is logged, as Unity does.
		internal static object Send(MonoBehaviour b, string name, object arg = null)
		{
			var m = Method(b.GetType(), name);
			if (m == null)
				return null;
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void EndLoad()
		{
			loading = false;
			foreach (var b in behaviours.ToList())
				Refresh(b);
			var validate = loaded.ToList();
			loaded.Clear();
			if (Application.isEditor)
				foreach (var b in validate)
					if (!b.destroyed && !b.gameObject.isPrefab)
						Send(b, "OnValidate");
		}

		internal static GameObject MakePrefab(GameObject go)
		{
			var t = go.transform;
			if (t.parent != null)
			{
				t.parent.children.Remove(t);
				t.parentField = null;
			}
			foreach (var g in Subtree(go))
			{
				g.isPrefab = true;
				objects.Remove(g);
				foreach (var b in g.components.OfType<MonoBehaviour>())
				{
					behaviours.Remove(b);
					loaded.Remove(b);
					StopCoroutines(b);
				}
			}
			return go;
		}

		// Destruction

		internal static void Destroy(Object obj, float t)
		{
			if (obj)
				destroys.Add(new KeyValuePair<Object, double>(obj, time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			if (obj is GameObject)
			{
				var gos = Subtree((GameObject)obj);
				var bs = Behaviours(gos);
				foreach (var g in gos)
					g.dying = true;
				foreach (var b in bs)
					if (b.live)
					{
						b.live = false;
						Send(b, "OnDisable");
					}
				foreach (var b in bs)
					if (b.awoken)
						Send(b, "OnDestroy");
				var t = ((GameObject)obj).transform;
				if (t.parent != null)
					t.parent.children.Remove(t);
				foreach (var g in gos)
				{
					g.destroyed = true;
					objects.Remove(g);
					foreach (var c in g.components)
						Gone(c);
				}
			}
			else if (obj is Component)
			{
				var c = (Component)obj;
				var b = c as MonoBehaviour;
				if (b != null && b.live)
				{
					b.live = false;
					Send(b, "OnDisable");
				}
				if (b != null && b.awoken)
					Send(b, "OnDestroy");
				c.gameObject.components.Remove(c);
				Gone(c);
			}
			else
				obj.destroyed = true;
		}

		static void Gone(Component c)
		{
			c.destroyed = true;
			var b = c as MonoBehaviour;
			if (b != null)
			{
				StopCoroutines(b);
				behaviours.Remove(b);
			}
		}

		// Cloning

		internal static Object Clone(Object original)
		{
			var go = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var root = Copy(go, null, map);
			root.name = go.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), typeof(Component), map, 0);
			foreach (var b in Behaviours(Subtree(root)))
				Register(b);
			Sync(root);
			return map[original];
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, active = src.active };
			var t = go.transform;
			map[src] = go;
			map[src.transform] = t;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (parent != null)
			{
				t.parentField = parent;
				parent.children.Add(t);
			}
			foreach (var c in src.components.Skip(1))
				map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in src.transform)
				Copy(child.gameObject, t, map);
			return go;
		}

		// What Unity serializes: public or [SerializeField] fields of serializable types.
		static void CopyFields(object src, object dst, Type type, Type stop, Dictionary<Object, Object> map, int depth)
		{
			for (var t = type; t != stop && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && Serializable(f.FieldType))
						f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		// Unity serializes its own and the game's classes, not the framework's (Dictionary, delegates, ...).
		static bool Own(Type t) { return !t.IsGenericType && !(t.Namespace ?? "").StartsWith("System"); }

		static bool Serializable(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (IsList(t))
				return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| Own(t) && (t.IsValueType || t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t));
		}

		static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth)
		{
			if (v == null)
				return null;
			if (v is Object)
			{
				Object clone;
				return map.TryGetValue((Object)v, out clone) ? clone : v;
			}
			if (t.IsArray)
			{
				var a = (Array)v;
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (var i = 0; i < a.Length; i++)
					n.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), map, depth), i);
				return n;
			}
			if (IsList(t))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v)
					n.Add(CopyValue(e, t.GetGenericArguments()[0], map, depth));
				return n;
			}
			if (Own(t) && t.IsSerializable && !t.IsPrimitive && !t.IsEnum && depth < 7)
			{
				var n = t.IsValueType ? v : Activator.CreateInstance(t, true);
				CopyFields(v, n, t, typeof(object), map, depth + 1);
				return n;
			}
			return v;
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour b)
		{
			foreach (var co in coroutines.Where(co => co.owner == (object)b).ToList())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}

		static void Step(Coroutine co)
		{
			co.until = 0;
			co.endOfFrame = false;
			co.child = null;
			co.www = null;
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || co.done)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			co.frame = frameCount;
			var y = co.routine.Current;
			// A null or any other yielded value, AsyncOperation and WaitForFixedUpdate included,
			// sets no wait, so the coroutine resumes after the next frame's Update; Unity instead
			// waits for an AsyncOperation to finish and resumes WaitForFixedUpdate after its
			// physics step.
			if (y is WaitForSeconds)
				co.until = time + ((WaitForSeconds)y).seconds;
			else if (y is WaitForEndOfFrame)
				co.endOfFrame = true;
			else if (y is Coroutine)
				co.child = (Coroutine)y;
			else if (y is IEnumerator)
				co.child = StartCoroutine(co.owner, (IEnumerator)y);
			else if (y is WWW)
				co.www = (WWW)y;
		}

		// After Update: those waiting a frame, seconds of game time, another coroutine or a WWW.
		// At the end of the frame: those waiting for it.
		static void Resume(bool endOfFrame)
		{
			foreach (var co in coroutines.ToList())
				if (!co.done && co.endOfFrame == endOfFrame && (endOfFrame || co.frame < frameCount && time + Epsilon >= co.until
					&& (co.child == null || co.child.done) && (co.www == null || co.www.isDone)))
					Step(co);
		}

		// The frame

		internal static void RunFrame()
		{
			frameCount++;
			time += step;
			var bs = behaviours.ToList();
			foreach (var b in bs)
				if (b.live && !b.started)
				{
					b.started = true;
					var routine = Send(b, "Start") as IEnumerator;
					if (routine != null)
						b.StartCoroutine(routine);
				}
			// No FixedUpdate is sent at any point, unlike Unity, which calls it on each physics
			// step.
			Each(bs, "Update");
			Resume(false);
			Each(bs, "LateUpdate");
			GUI.BeginPass();
			// OnGUI is sent once per frame, inside a single GUI pass, unlike Unity, which calls it
			// several times per frame: once for layout and once for each event, repaint included.
			Each(bs, "OnGUI");
			GUI.EndPass();
			Resume(true);
			for (var i = 0; i < destroys.Count; i++)
				if (destroys[i].Value <= time + Epsilon)
				{
					var obj = destroys[i].Key;
					destroys.RemoveAt(i--);
					DestroyNow(obj);
				}
		}

		static void Each(List<MonoBehaviour> bs, string message)
		{
			foreach (var b in bs)
				if (b.live && b.started)
					Send(b, message);
		}

		internal static void Broadcast(string message, object arg, bool liveOnly)
		{
			foreach (var b in behaviours.ToList())
				if (liveOnly ? b.live : b.awoken)
					Send(b, message, arg);
		}
	}
}
