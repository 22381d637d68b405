/*
 * Concrete iOS store component whose behaviour all comes from the IOSStoreBase defaults.
 */
using UnityEngine;
using UniRx;

public class IOSStore : IOSStoreBase
{
}
