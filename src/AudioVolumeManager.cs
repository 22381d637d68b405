/*
 * Keeps a mute flag in PlayerPrefs as a bool string and applies it by setting the AudioListener
 * volume to 0 or 1. Awake clears any stored mute, so each launch starts unmuted. Awake also makes
 * the latest instance current.
 */
using UnityEngine;

public class AudioVolumeManager : MonoBehaviour {

  static AudioVolumeManager _current;

  public static AudioVolumeManager current {
    get { return _current; }
  }

  public bool mute {
    get { return rawMute; }
    set {
      rawMute = value;
      Apply();
    }
  }

  static bool rawMute {
    get { return bool.Parse(PlayerPrefs.GetString("mute", bool.FalseString)); }
    set {
      PlayerPrefs.SetString("mute", value.ToString());
    }
  }

  void Awake() {
    _current = this;
    if (rawMute) {
      rawMute = false;
    }
    Apply();
  }

  void Apply() {
    if (rawMute) {
      AudioListener.volume = 0f;
    } else {
      AudioListener.volume = 1f;
    }
  }
}
