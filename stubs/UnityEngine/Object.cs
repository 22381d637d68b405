// Stand-in for the Unity engine: Object (null once destroyed, Instantiate cloning a hierarchy,
// Destroy at the end of the frame), GameObject and Component.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b))
				return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !Alive(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		/// <summary>
		/// Does nothing in this stub; Unity keeps the object when another scene is loaded.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { }

		// Scene or prefab: the hierarchy is cloned, components are created fresh and get the public
		// and [SerializeField] fields, with references into the hierarchy pointing at the clones.
		public static Object Instantiate(Object original) { return Engine.Clone(original); }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, isPrefab, dying;

		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Engine.Created(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var type in components)
				AddComponent(type);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			Engine.Sync(this);
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			var c = Attach((Component)Activator.CreateInstance(type, true));
			if (c is MonoBehaviour)
				Engine.Added((MonoBehaviour)c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return components.Where(type.IsInstanceOfType).ToArray(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		// Searches this object and its active descendants, as Unity 4 does.
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default(T);
			var c = GetComponent<T>();
			if (c != null)
				return c;
			foreach (Transform child in transform)
			{
				c = child.gameObject.GetComponentInChildren<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		// Delivered to the enabled MonoBehaviours only.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored here, so a message nobody receives passes silently;
			// with RequireReceiver, Unity logs an error.
			foreach (var b in GetComponents<MonoBehaviour>())
				if (b.enabled)
					Engine.Send(b, methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform { get { return gameObject.transform; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(methodName, value, options);
		}
	}
}
