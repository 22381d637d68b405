/*
 * Deactivates its GameObject in Awake everywhere except the Unity editor.
 */
using UnityEngine;

public class DeactivateExceptInEditor : MonoBehaviour
{
    void Awake()
    {
        if (!Application.isEditor)
            gameObject.SetActive(false);
    }
}
