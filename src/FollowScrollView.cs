/*
 * Copies the scroll view's world position in LateUpdate, after Update-time movement.
 */
using UnityEngine;

public class FollowScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
    Transform _cachedTransform;

    void Awake()
    {
        // Caching the transform avoids repeated lookups every frame.
        _cachedTransform = transform;
    }

    void LateUpdate()
    {
        _cachedTransform.position = scrollView.transform.position;
    }
}
