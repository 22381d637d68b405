/*
 * Switches the state manager to the platform's name, such as IPhonePlayer, on Awake.
 */
using UnityEngine;

public class RuntimePlatformVideoAd : MonoBehaviour
{
    public StateManager states;

    void Awake()
    {
        states.ChangeState(Application.platform.ToString());
    }
}
