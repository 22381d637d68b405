using UnityEngine;
using UniRx;

public class LoadingGyoza : MonoBehaviour
{
    /// <summary>
    /// なま時間の長さ
    /// </summary>
    public float namaDuration;

    /// <summary>
    /// 焼き総時間の長さ
    /// </summary>
    public float yakesouDuration;

    // Use this for initialization
    void Awake()
    {
        // Called in Awake so baking starts before the first frame; with false it never marks
        // itself baked or leaves.
        GetComponent<Gyoza>().Yaku(namaDuration, yakesouDuration, false);
    }
}
