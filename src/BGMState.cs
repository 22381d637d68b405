/*
 * Starts the sibling AudioSource playing when the state is entered; exiting does nothing.
 */
using UnityEngine;

public class BGMState : MonoBehaviour, IStateListener {

  public void OnEnter() {
    GetComponent<AudioSource>().Play();
  }

  public void OnExit() {
  }
}
