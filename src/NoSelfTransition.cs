/*
 * Adds a guard to a StateManager that rejects only a transition whose source and target both equal
 * this object's name.
 */
using UnityEngine;

public class NoSelfTransition : MonoBehaviour {
    public StateManager stateManager;

    void Reset() {
        stateManager = transform.parent.GetComponent<StateManager>(); // set parent state manager
    }

    void Awake()
    {
        stateManager.canTransition.Add((from, to) => {
            return from == null || from != this.name || to != this.name;
        });
    }
}
