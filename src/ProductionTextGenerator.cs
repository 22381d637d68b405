using UnityEngine;
using ScottGarland;
using Unity.Linq;

/// <summary>
/// Shows produced amounts as floating text; current is the last instance to run Awake, so only one
/// should exist per scene.
/// </summary>
public class ProductionTextGenerator : MonoBehaviour {
	public GameObject textPrefab;

	public static ProductionTextGenerator current { get; private set; }

	public GameObject Create(BigInteger amount, Vector3 worldPos) {
		return Create(amount, worldPos, Vector3.up * 100f, 1.5f, 0f);
	}

	/// <summary>
	/// The text travels velocity (local units per second) for duration seconds on an arc that
	/// rises height above the straight path at half time, then is destroyed.
	/// </summary>
	public GameObject Create(BigInteger amount, Vector3 worldPos, Vector3 velocity, float duration, float height) {
		var text = gameObject.Add(textPrefab);
		var textTransform = text.transform;

		textTransform.position = worldPos;
		text.GetComponent<UILabel>().text = amount.FormatToJapaneseString();

		var start = textTransform.localPosition;
		CurveTweens.Move(textTransform, new ParabolicCurve(start, start + velocity * duration, height)).SetDuration(duration).AddOnCompleted(() => {
			Destroy(text);
		});
		return text;
	}

	void Awake() {
		current = this;
	}
}
