using UnityEngine;
using Unity.Linq;

/// <summary>
/// Throws gyozas out of a point over the screen; current is the last instance to run Awake, so
/// only one should exist per scene.
/// </summary>
public class OverlayGyozaMaker : MonoBehaviour {
	public GameObject gyozaPrefab;

	public static OverlayGyozaMaker current { get; private set; }

	public void CreateGyozas(int count, Vector3 worldPos) {
		for (var i = 0; i < count; ++i) {
			var gyoza = gameObject.Add(gyozaPrefab);
			var gyozaTransform = gyoza.transform;

			gyozaTransform.position = worldPos;
			var start = gyozaTransform.localPosition;
			// Each lands up to 200 units to either side and below, and is destroyed on landing.
			var end = start + new Vector3(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(-200f, 0f), 0f);
			CurveTweens.Move(gyozaTransform, new ParabolicCurve(start, end, 200f)).SetDuration(0.8f).AddOnCompleted(() => {
				Destroy(gyoza);
			});
		}
	}

	void Awake() {
		current = this;
	}
}
