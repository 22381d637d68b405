/*
 * Sets the target's active state to value once, in Start.
 */
using UnityEngine;

public class SetGameObjectActive : MonoBehaviour
{
    public GameObject target;

    public bool value = true;

    void Start()
    {
        target.SetActive(value);
    }
}
