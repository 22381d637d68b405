// Small replacement for Unity.Linq (the GameObject tree helpers): Add, MoveToLast, Children and
// TransformCloneType, built on the engine's Instantiate and Transform.
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Linq
{
    public enum TransformCloneType
    {
        // The clone sits at the parent's origin: local position zero, no rotation, scale one.
        Origin
    }

    public static class GameObjectExtensions
    {
        // Instantiates the prefab as the last child, keeping the prefab's local transform.
        public static GameObject Add(this GameObject parent, GameObject childOriginal)
        {
            var child = (GameObject)Object.Instantiate(childOriginal);
            parent.MoveToLast(child);
            return child;
        }

        public static GameObject Add(this GameObject parent, GameObject childOriginal, TransformCloneType cloneType)
        {
            var child = parent.Add(childOriginal);
            child.transform.localPosition = Vector3.zero;
            child.transform.localRotation = Quaternion.identity;
            child.transform.localScale = Vector3.one;
            return child;
        }

        public static void MoveToLast(this GameObject parent, GameObject child)
        {
            child.transform.SetParent(parent.transform, false);
            child.transform.SetAsLastSibling();
        }

        public static IEnumerable<GameObject> Children(this GameObject origin)
        {
            var transform = origin.transform;
            for (var i = 0; i < transform.childCount; i++) {
                yield return transform.GetChild(i).gameObject;
            }
        }
    }
}
