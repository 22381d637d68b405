/*
 * When the state is entered, scales the box from 90% to full size with an elastic ease over 0.8 s.
 */
using UnityEngine;
using UniRx;

public class GyozaBoxOpenState : MonoBehaviour, IStateListener
{
    /// <summary>
    /// 出てるときだけ動くやつ
    /// </summary>
    private CompositeDisposable _disposeOnExit = new CompositeDisposable();

    public void OnEnter()
    {
        transform.localScale = new Vector3(0.9f, 0.9f, 1);
        ScaleTweens.ScaleFromTo(transform, new Vector3(0.9f, 0.9f, 1), Vector3.one).SetDuration(0.8f).SetEasingCurve(EasingCurveType.ElasticOut).AddTo(_disposeOnExit);
    }

    public void OnExit()
    {
        // Disposing the running tween means quick re-entries never stack two tweens.
        _disposeOnExit.Clear();
    }
}
