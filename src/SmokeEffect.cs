/*
 * Spawns smoke puffs as children of this object, and Awake exposes the instance as current for
 * other scripts. Each puff rises 100 units, fades out and grows threefold over one second.
 */
using UnityEngine;
using UniRx;
using Unity.Linq;
using UnityObject = UnityEngine.Object;

public class SmokeEffect : MonoBehaviour {
	public GameObject smokePrefab;

	public static SmokeEffect current { get; private set; }

	public GameObject Create(Vector3 worldPos, float localYOffset = 0) {
		var smoke = gameObject.Add(smokePrefab);
		var smokeTransform = smoke.transform;

		smokeTransform.position = worldPos;
		// Adds a random offset of up to ±20 in local x and y, on top of localYOffset.
		smokeTransform.localPosition += new Vector3(UnityEngine.Random.Range(-20f, 20f), localYOffset + UnityEngine.Random.Range(-20f, 20f), 0);
		smokeTransform.localScale = Vector3.one * UnityEngine.Random.Range(0.8f, 1.5f);

		var move = smokeTransform.localPosition + Vector3.up * 100f;
		var moveTween = smokeTransform.MoveTo(move, Space.Self).SetDuration(1f).SetEasingCurve(EasingCurveType.QuadraticOut);
		var fadeTween = smoke.GetComponent<UISprite>().FadeOut().SetDuration(1f);
		var scaleTween = smokeTransform.ScaleTo(Vector3.one * 3f).SetDuration(1f);
		// The puff is destroyed only after all three tweens report completion.
		Observable.Zip(moveTween.onCompleted, fadeTween.onCompleted, scaleTween.onCompleted).First().Subscribe(_ => {
			Destroy(smoke);
		});
		return smoke;
	}

	void Awake() {
		current = this;
	}
}
