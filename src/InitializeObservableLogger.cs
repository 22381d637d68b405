/*
 * Awake has an empty body, so this component runs nothing at startup.
 */
using UnityEngine;
using UniRx;
using UniRx.Diagnostics;

public class InitializeObservableLogger : MonoBehaviour
{
	void Awake ()
	{
	}
}
