// Stand-in for the Unity engine: the attributes src/ and UniRx put on their classes and fields,
// the physics and animation types UniRx names (empty: there is neither), and the namespaces that
// only a using directive needs.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute { }

	public class Collision { }
	public class Collision2D { }
	public class Collider2D { }
	public class Joint2D { }
	public class AnimationCurve { }
}

namespace UnityEngine.UI { }
namespace UnityEngine.Windows { }
namespace UnityEngine.Assertions { }
namespace AOT { }
