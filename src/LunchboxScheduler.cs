/*
 * Every 30 s, with a 20% chance, shows the lunchbox for 25 s through a Scheduler component added
 * in Awake. The lunchbox starts hidden.
 */
using UnityEngine;

public class LunchboxScheduler : MonoBehaviour
{
    /// <summary>
    /// おべんとを生成する間隔
    /// </summary>
    private const float lunchboxInterval = 30.0f;
    /// <summary>
    /// おべんとを生成する確率のパーセント値
    /// </summary>
    private const float lunchboxPercentProbability = 20.0f;
    /// <summary>
    /// おべんとの寿命
    /// </summary>
    private const float lunchboxLifetime = 25.0f;

    public GameObject lunchbox;

    private Scheduler _sched;
    private CountDownTimer _timer;
    private IScheduledTask _killLunchbox;

    void Awake()
    {
        _sched = this.gameObject.AddComponent<Scheduler>();
        // Hidden until the first successful roll.
        lunchbox.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        _timer = CountDownTimer.StartNew(lunchboxInterval);
    }

    // Update is called once per frame
    void Update()
    {
        if (_timer.isZero)
        {
            // 20%の確率でランチボックスを生成
            int percent = Random.Range(0, 100);
            // 20 of the 100 possible values, 0–19, pass the check.
            if (percent < lunchboxPercentProbability)
            {
                // 生成しようとしてるのに、過去の寿命待ちタスクが残ってたら消す。
                if (_killLunchbox != null)
                {
                    // Keeps an earlier hide task from hiding the new lunchbox before its 25 s are
                    // up.
                    _killLunchbox.Cancel();
                }
                lunchbox.SetActive(true);

                _killLunchbox = _sched.EnterWithDelay(lunchboxLifetime, () =>
                {
                    lunchbox.SetActive(false);
                });
            }
            // The timer restarts whether or not a lunchbox appeared, so rolls stay 30 s apart.
            _timer.Restart(lunchboxInterval);
        }
    }
}
