/*
 * Small Unity helpers: an exception for singleton errors, a lazily loaded ScriptableObject
 * singleton, Transform and Vector3 helpers that replace one axis of a position or scale, and a
 * main-thread dispatcher. UnityThread keeps two locked static queues that its Update drains: every
 * high-priority action first, and a single low-priority action only on frames with no
 * high-priority work. The queues are created in Awake, so they exist only after an instance has
 * woken.
 */
using UnityEngine;
using UnityEngine.Assertions;


namespace UnityUtility
{
	public class SingletonException : System.Exception
	{
		public SingletonException()
		{
		}


		public SingletonException(string message)
			: base(message)
		{
		}


		public SingletonException(string message, System.Exception innerException)
			: base(message, innerException)
		{
		}
	}


	public class SingletonScriptableObject<T>
		: ScriptableObject where T : ScriptableObject
	{
		/// <summary>
		/// The asset is loaded from Resources under the bare type name of T.
		/// </summary>
		public static string Name
		{
			get { return typeof(T).Name; }
		}


		public static T Instance
		{
			get
			{
				// Cached after the first successful load; while no asset is found the result is
				// null and loading is tried again on each access.
				if (instance == null) {
					instance = Resources.Load(Name) as T;
				}
				return instance;
			}
		}


		private static T instance;
	}


	public static class TransformExtensions
	{
		public static void Reset(this Transform t)
		{
			// Resets local values, so the world position still follows the parent.
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}


		public static void SetPosition(this Transform t, float x, float y, float z)
		{
			t.position = new Vector3(x, y, z);
		}


		public static void SetPositionX(this Transform t, float x)
		{
			// Vector3 is a value type, so the whole position is read, changed and written back.
			t.position = t.position.WithX(x);
		}


		public static void SetPositionY(this Transform t, float y)
		{
			t.position = t.position.WithY(y);
		}


		public static void SetPositionZ(this Transform t, float z)
		{
			t.position = t.position.WithZ(z);
		}


		public static void SetLocalPosition(this Transform t, float x, float y, float z)
		{
			t.localPosition = new Vector3(x, y, z);
		}


		public static void SetLocalPositionX(this Transform t, float x)
		{
			t.localPosition = t.localPosition.WithX(x);
		}


		public static void SetLocalPositionY(this Transform t, float y)
		{
			t.localPosition = t.localPosition.WithY(y);
		}


		public static void SetLocalPositionZ(this Transform t, float z)
		{
			t.localPosition = t.localPosition.WithZ(z);
		}


		public static void FloorLocalPosition(this Transform t)
		{
			// Each axis is floored toward negative infinity: (1.5, -1.5, 2) becomes (1, -2, 2).
			t.localPosition = t.localPosition.Floored();
		}


		public static void SetLocalScale(this Transform t, float x, float y, float z)
		{
			t.localScale = new Vector3(x, y, z);
		}


		public static void SetLocalScaleX(this Transform t, float x)
		{
			t.localScale = t.localScale.WithX(x);
		}


		public static void SetLocalScaleY(this Transform t, float y)
		{
			t.localScale = t.localScale.WithY(y);
		}


		public static void SetLocalScaleZ(this Transform t, float z)
		{
			t.localScale = t.localScale.WithZ(z);
		}


		public static void FloorLocalScale(this Transform t)
		{
			t.localScale = t.localScale.Floored();
		}
	}


	public class UnityThread : SingletonMonoBehaviour<UnityThread>
	{
		private static System.Collections.Generic.Queue<System.Action> lowPriorityActions;
		private static System.Collections.Generic.Queue<System.Action> highPriorityActions;


		void Awake()
		{
			// The fields are static, so each Awake replaces both queues and drops anything already
			// queued.
			lowPriorityActions = new System.Collections.Generic.Queue<System.Action>();
			highPriorityActions = new System.Collections.Generic.Queue<System.Action>();

			DontDestroyOnLoad(this);
		}


		void Update()
		{
			var executed = false;

			// Actions run while the lock is held. Since lock re-enters on the same thread,
			// high-priority work that an action enqueues still runs this frame, and other threads
			// wait until the queue is empty.
			lock (highPriorityActions) {
				while (highPriorityActions.Count > 0) {
					executed = true;
					var action = highPriorityActions.Dequeue();
					action();
				}
			}
			
			// Low-priority work runs only on frames with no high-priority action, and at most one
			// such action runs per frame.
			if (executed) {
				return;
			}

			lock (lowPriorityActions) {
				if (lowPriorityActions.Count > 0) {
					var action = lowPriorityActions.Dequeue();
					action();					
				}
			}
		}


		public static void Initialize()
		{
			FindOrCreateInstance();
		}


		/// <summary>
		/// Callable from any thread; the action runs during the dispatcher's next Update.
		/// </summary>
		public static void ExecuteNextUpdate(System.Action action)
		{
			lock (highPriorityActions) {
				highPriorityActions.Enqueue(action);
			}
		}


		public static void ExecuteLowPriority(System.Action action)
		{
			lock (lowPriorityActions) {
				lowPriorityActions.Enqueue(action);
			}
		}
	}


	public static class Vector3Extensions
	{
		public static Vector3 WithX(this Vector3 source, float x)
		{
			return new Vector3(x, source.y, source.z);
		}


		public static Vector3 WithY(this Vector3 source, float y)
		{
			return new Vector3(source.x, y, source.z);
		}


		public static Vector3 WithZ(this Vector3 source, float z)
		{
			return new Vector3(source.x, source.y, z);
		}


		public static Vector3 Floored(this Vector3 source)
		{
			return new Vector3(Mathf.Floor(source.x), Mathf.Floor(source.y), Mathf.Floor(source.z));
		}


		public static Vector3 Ceiled(this Vector3 source)
		{
			return new Vector3(Mathf.Ceil(source.x), Mathf.Ceil(source.y), Mathf.Ceil(source.z));
		}


		/// <summary>
		/// Mathf.Round rounds halves to the even neighbour: 0.5 becomes 0 and 1.5 becomes 2.
		/// </summary>
		public static Vector3 Rounded(this Vector3 source)
		{
			return new Vector3(Mathf.Round(source.x), Mathf.Round(source.y), Mathf.Round(source.z));
		}
	}
}
