// Stand-in for the Unity engine: Transform (hierarchy with a plain translation/scale model),
// Behaviour, MonoBehaviour with coroutines, and the engine components and assets the game holds
// (Collider, Camera, AudioSource, AudioClip, TextAsset, Texture2D, ScriptableObject). Nothing is
// drawn or played; they hold values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parentField; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			var pos = position;
			var rot = rotation;
			var scale = lossyScale;
			if (parentField != null)
				parentField.children.Remove(this);
			parentField = parent;
			if (parent != null)
				parent.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScale = parent == null ? scale : Div(scale, parent.lossyScale);
			}
			Engine.Sync(gameObject);
		}

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public Vector3 lossyScale
		{
			get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); }
		}

		public Vector3 position
		{
			// Position ignores the parent's rotation: the world position is the parent's position
			// plus the local position scaled by the parent's lossy scale, unlike Unity, which also
			// rotates the local position by the parent's rotation. For example, a child at local
			// (1,0,0) under a parent at (2,0,0) with scale (3,3,3) sits at (5,0,0) however the
			// parent is turned.
			get { return parentField == null ? localPosition : parentField.position + Vector3.Scale(parentField.lossyScale, localPosition); }
			set { localPosition = parentField == null ? value : Div(value - parentField.position, parentField.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
			set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetAsLastSibling()
		{
			if (parentField != null)
			{
				parentField.children.Remove(this);
				parentField.children.Add(this);
			}
		}

		// A path of child names separated by '/'; inactive children are found too.
		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				m_Enabled = value;
				Engine.Sync(gameObject);
			}
		}
	}

	// Messages (Awake, Start, Update, ...) are found by name, private ones too; see Engine.
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			return StartCoroutine((IEnumerator)Engine.Send(this, methodName, value));
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done, endOfFrame;
		internal int frame;
		internal double until;
		internal Coroutine child;
		internal WWW www;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// There is no physics step: it resumes on the next frame.
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction { }

	public class Collider : Component
	{
		public bool enabled = true;
	}

	// Orthographic: the screen's height spans 2 * orthographicSize world units around the camera.
	public class Camera : Behaviour
	{
		public float orthographicSize = 1;
		static Camera _default;

		public static Camera main
		{
			get
			{
				var go = GameObject.FindWithTag("MainCamera");
				var c = go ? go.GetComponent<Camera>() : null;
				// With no object tagged MainCamera, this falls back to one shared default camera,
				// made as a prefab on first use, unlike Unity, which returns null.
				return c ?? _default ?? (_default = EngineHost.MakePrefab(new GameObject("Default Camera", typeof(Camera))).GetComponent<Camera>());
			}
		}

		float unit { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;

		// Nothing is played: a sound counts as playing for its clip's length, or for good when looping.
		float _end = -1;

		public bool isPlaying { get { return Time.time < _end; } }

		public void Play() { _end = loop ? float.MaxValue : Time.time + (clip ? clip.length : 0); }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { _end = Mathf.Max(_end, Time.time + (clip ? clip.length : 0)); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class ScriptableObject : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public enum TextureFormat { RGB24 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	// A blank texture: nothing is rendered, so ReadPixels reads nothing.
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void Apply() { }
		/// <summary>
		/// Returns an empty array, unlike Unity, which encodes the texture as PNG data.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
	}
}
