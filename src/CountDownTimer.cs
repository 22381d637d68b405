/*
 * Counts down from a start time by subtracting the elapsed time of a wrapped CountUpTimer, which
 * does all the pausing and resuming. The remaining time is clamped at zero.
 */
using System;

public class CountDownTimer {
  float _startTime;
  CountUpTimer _timer;

  public CountDownTimer(Func<float> timeFunction = null) {
    _timer = new CountUpTimer(timeFunction);
  }

  public float startTime {
    get {
      return _startTime;
    }
  }

  public bool isRunning {
    get {
      // Becomes false once the time runs out, even though the inner timer keeps running.
      return current > 0f && _timer.isRunning;
    }
  }

  public float current {
    get {
      // For example, a start time of 10 with 3 elapsed gives 7, and 12 elapsed gives 0.
      return UnityEngine.Mathf.Max(0f, _startTime - _timer.elapsed);
    }
  }

  public bool isZero {
    get {
      return current <= 0f;
    }
  }

  // デフォルトだとUnityEngine.Time.timeを使用する。
  public Func<float> timeFunction {
    get {
      return _timer.timeFunction;
    }
    set {
      _timer.timeFunction = value;
    }
  }

  public static CountDownTimer StartNew(float startTime, Func<float> timeFunction = null) {
    var instance = new CountDownTimer(timeFunction);
    instance.Start(startTime);
    return instance;
  }

  public void Start(float startTime) {
    _startTime = startTime;
    _timer.Start();
  }

  /// <summary>
  /// Resumes with the existing start time, which Reset sets to 0.
  /// </summary>
  public void Start() {
    _timer.Start();
  }

  /// <summary>
  /// Freezes the remaining time; Start resumes from it.
  /// </summary>
  public void Stop() {
    _timer.Stop();
  }

  public void Reset() {
    _startTime = 0f;
    _timer.Reset();
  }

  public void Restart(float startTime) {
    Reset();
    Start(startTime);
  }
}
