/*
 * Puts the referenced StateManager into its "RightTop" state at Start.
 */
using UnityEngine;

public class CloseButtonSelector : MonoBehaviour
{
    public StateManager states;

    void Start()
    {
        states.ChangeState("RightTop");
    }
}
