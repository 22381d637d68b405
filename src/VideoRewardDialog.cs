using UnityEngine;

/// <summary>
/// Sits beside ConfirmDialog on the video reward dialog; buttons switches between the states
/// BeforeWatching and AfterWatching.
/// </summary>
public class VideoRewardDialog : MonoBehaviour
{
    public StateManager buttons;
}
