/*
 * Sets every target's active state to value once, in Awake.
 */
using UnityEngine;

public class SetGameObjectsActive : MonoBehaviour
{
    public GameObject[] targets;

    public bool value = true;

    void Awake()
    {
        foreach (var target in targets)
            target.SetActive(value);
    }
}
