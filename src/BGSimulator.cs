/*
 * Credits income earned while the app was away. Login runs on start and on resume, and logout runs
 * on pause and on quit. The _loggingIn flag makes a repeated call a no-op, so a quit after a pause
 * does not overwrite the saved logout time. On login, the time since the stored UTC logout becomes
 * background income added to the gyoza box. On logout, the current UTC time is stored and the
 * stats JSON is saved.
 */
using UnityEngine;
using System;
using MiniJSON;
using ScottGarland;

public class BGSimulator : MonoBehaviour {

  public static BGSimulator current { get; private set; }

  public Services services;
  bool _loggingIn;

  void Awake() {
    current = this;
  }

  void Start() {
    OnLogIn();
  }

  void OnApplicationPause(bool pause) {
    if (!pause) {
      OnLogIn();
    } else {
      OnLogOut();
    }
  }

  void OnApplicationQuit() {
    OnLogOut();
  }

  void OnLogIn() {
    if (_loggingIn) { return; }
    _loggingIn = true;

    var now = DateTime.UtcNow;

    Debug.Log("OnLogIn: " + now, this);

    var stats = services.GetService<StatsData>();
    var logout = stats.logout;

    if (logout != null) {
      var timeSpan = now - logout.Value;

      var backgroundIncome = services.GetService<Income>().ComputeBackgroundIncomeForTime(timeSpan);
      Debug.Log(string.Format("Background income: {0} ({1} seconds elapsed)", backgroundIncome, Mathf.RoundToInt((float)timeSpan.TotalSeconds)), this);

      var gyozaData = services.GetService<GyozaData>();
      gyozaData.GainIntoGyozaBox(backgroundIncome);
    } else {
      Debug.Log("No background income (first login).", this);
    }
  }

  void OnLogOut() {
    if (!_loggingIn) { return; }
    _loggingIn = false;

    var now = DateTime.UtcNow;

    Debug.Log("OnLogOut: " + now, this);

    var stats = services.GetService<StatsData>();
    stats.logout = now;
    stats.json.Save();
  }
}
