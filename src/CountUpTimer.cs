/*
 * Stopwatch over a replaceable time source. A null _snapshot means it is running; otherwise
 * _snapshot holds the frozen elapsed value. A new timer is stopped at 0.
 */
using System;

public class CountUpTimer {
  Func<float> _timeFunction;
  float? _snapshot = 0f;
  float _startTime;

  public CountUpTimer(Func<float> timeFunction = null) {
    _timeFunction = timeFunction ?? (() => UnityEngine.Time.time);
  }

  public bool isRunning {
    get {
      return _snapshot == null;
    }
  }

  public float elapsed {
    get {
      return _snapshot ?? (_timeFunction() - _startTime);
    }
  }

  // デフォルトだとUnityEngine.Time.timeを使用する。
  public Func<float> timeFunction {
    get {
      return _timeFunction;
    }
    set {
      _timeFunction = value;
    }
  }

  public static CountUpTimer StartNew(Func<float> timeFunction = null) {
    var instance = new CountUpTimer(timeFunction);
    instance.Start();
    return instance;
  }

  public void Start() {
    // Rebases the start so that elapsed continues from the snapshot: stopped at 4 and started at
    // time 100 gives 96. Calling Start while running restarts the count from 0.
    _startTime = _timeFunction() - (_snapshot ?? 0f);
    _snapshot = null;
  }

  public void Stop() {
    _snapshot = elapsed;
  }

  public void Reset() {
    _snapshot = 0f;
  }

  public void Restart() {
    Reset();
    Start();
  }
}
