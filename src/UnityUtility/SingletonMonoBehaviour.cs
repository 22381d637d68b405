using UnityEngine;


namespace UnityUtility
{
	/// <summary>
	/// A MonoBehaviour of which one instance is wanted: FindOrCreateInstance takes the one in the
	/// scene, or makes a new object named after the type to hold it.
	/// </summary>
	public class SingletonMonoBehaviour<T>
		: MonoBehaviour where T : MonoBehaviour
	{
		protected static T FindOrCreateInstance()
		{
			var instance = FindObjectOfType<T>();
			if (instance == null) {
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return instance;
		}
	}
}
