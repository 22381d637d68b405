/*
 * Handles a tap on the teppan. It asks TapGyozaMaker for the increment and spawns smoke and a
 * production number at the pointer. It then places a gyoza, plays a throw sound and emits on
 * _onTap.
 */
using UnityEngine;
using UniRx;
using System;
using UnityObject = UnityEngine.Object;

public class TeppanTapHandler : MonoBehaviour {
	public GameObject throwSound;
	public GyozaMakerUI gyozaMaker;

	Subject<Unit> _onTap = new Subject<Unit>();

	/// <summary>
	/// Each tap disables drag scrolling at once, and a copy of the tap delayed by half a second
	/// re-enables it, so the view does not scroll while tapping.
	/// </summary>
	void Awake() {
		var dragScrollView = GetComponent<UIDragScrollView>();
		_onTap.Subscribe(_ => {
			dragScrollView.enabled = false;
		});
		_onTap.Delay(TimeSpan.FromSeconds(0.5)).Subscribe(_ => {
			dragScrollView.enabled = true;
		});
	}

	public void OnTap() {
		var increment = TapGyozaMaker.current.OnTap();

		var worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		worldPos.z = 0;

		var createdSmoke = SmokeEffect.current.Create(worldPos);
		createdSmoke.ToDisposable().AddTo(this);
		Services.main.GetService<ProductionTextGenerator>().Create(increment, worldPos, Vector3.right * UnityEngine.Random.Range(-10f, 10f), 1.5f, 300f);

		gyozaMaker.PutGyoza();
		PlayThrowSound();

		_onTap.OnNext(Unit.Default);
	}

	void PlayThrowSound() {
		var instance = (GameObject) UnityObject.Instantiate(throwSound);
		var audio = instance.GetComponent<AudioSource>();
		audio.Play();
		// The sound instance is destroyed once its clip has had time to finish.
		Destroy(instance, audio.clip.length);
	}
}
