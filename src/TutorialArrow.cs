/*
 * Pointer for the tutorial. Show and ShowWithSnap enable the sprite with an offset and can also
 * bind a target transform. Update follows the target and bobs the sprite.
 */
using UnityEngine;

public class TutorialArrow : MonoBehaviour {
	Transform _target;
	Vector3 _offset = Vector3.zero;

	public UISprite sprite;

	public void Show(Vector3 offset) {
		sprite.enabled = true;
		_offset = offset;
	}

	public void Show() {
		Show(Vector3.zero);
	}

	public void ShowWithSnap(string tag, Vector3 offset) {
		ShowWithSnap(GameObject.FindWithTag(tag).transform, offset);
	}

	public void ShowWithSnap(string tag) {
		ShowWithSnap(tag, Vector3.zero);
	}

	public void ShowWithSnap(Transform t, Vector3 offset) {
		_target = t;
		Show(offset);
	}

	public void ShowWithSnap(Transform t) {
		ShowWithSnap(t, Vector3.zero);
	}

	public void Hide() {
		sprite.enabled = false;
		// The next frame that has a target jumps straight to it instead of easing in from the
		// arrow's old position.
		_teleport = true;
	}

	Vector3 _velocity = Vector3.zero;
	bool _teleport = true;

	void Update() {
		if (_target) {
			if (_teleport) {
				transform.position = _target.position;
				_teleport = false;
			}else {
				transform.position = Vector3.SmoothDamp(transform.position, _target.position, ref _velocity, 0.2f);
			}
		}
		// Bounces between 0 and 40 units upward: the absolute sine at 180 degrees per second
		// completes one bounce every second.
		sprite.transform.localPosition = Vector3.up * (Mathf.Abs(Mathf.Sin(Time.time * 180f * Mathf.Deg2Rad)) * 40f) + _offset;
	}
}
