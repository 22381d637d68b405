/*
 * Loops a one-second bounce offset from the position saved in Awake, restarting the cycle whenever
 * the object is enabled.
 */
using UnityEngine;

public class LunchboxAnimator : MonoBehaviour
{
    private Vector3 _initialPosition;
    private BounceCurve _bounce;
    private CountUpTimer _timer = new CountUpTimer();

    void Awake()
    {
        _initialPosition = transform.localPosition;
        _bounce = new BounceCurve(
            Vector3.zero,
            Vector3.zero,
            40,
            3,
            0.2f);
    }

    void OnEnable()
    {
        _timer.Restart();
    }

    private void Update()
    {
        if (_timer.elapsed >= 1.0f)
        {
            _timer.Restart();
        }

        // Clamp01 keeps the curve parameter in [0, 1] even if a frame overshoots one second.
        transform.localPosition = _initialPosition + _bounce.GetPoint(Mathf.Clamp01(_timer.elapsed));
    }
}
