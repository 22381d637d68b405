/*
 * Keeps this sprite in step with the current teppan level. On each new level it shows that level's
 * illustration, or hides the sprite when none is set, and the subscription ends with this object.
 */
using UnityEngine;
using UniRx;
using Unity.Linq;

public class TeppanIllustration : MonoBehaviour {
	void Awake() {
		var upgrades = Services.main.GetService<Upgrades>();
		upgrades.CurrentTeppanLevel().Subscribe(ability => {
			var sprite = GetComponent<UISprite>();
			if (!string.IsNullOrEmpty(ability.illustration)) {
				sprite.spriteName = ability.illustration;
				sprite.MakePixelPerfect();
				sprite.enabled = true;
			}else {
				sprite.enabled = false;
			}
			Debug.Log("Teppan illustration updated.", this);
		}).AddTo(this);
	}
}
