/*
 * On Awake, registers every other MonoBehaviour on this GameObject as a service under its runtime
 * type, using the assigned Services or else Services.main. OnDestroy removes those types again.
 */
using UnityEngine;
using System.Linq;

public class AddToServices : MonoBehaviour {
  public Services services;

  Services _ser;
  Component[] _components;

  void Awake() {
    _ser = services == null ? Services.main : services;
    _components = GetComponents<MonoBehaviour>().Where(c => c != this).ToArray();
    foreach (var c in _components) {
      _ser.AddService(c, c.GetType());
    }
  }

  void OnDestroy() {
    foreach (var c in _components) {
      _ser.RemoveService(c.GetType());
    }
  }
}
