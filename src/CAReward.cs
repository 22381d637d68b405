/*
 * On iPhone only, adds the car prefab under this GameObject at Awake.
 */
using UnityEngine;
using Unity.Linq;
using UniRx;

public class CAReward : MonoBehaviour {

  public GameObject carPrefab;

  void Awake() {
    if (Application.platform == RuntimePlatform.IPhonePlayer) {
      gameObject.Add(carPrefab);
    }
  }
}
