/*
 * Unlocks once the highest gyoza count held by GyozaData reaches the "kcal" threshold from the
 * dictionary; the description stays the base placeholder.
 */
using System.Collections.Generic;
using UnityEngine;
using ScottGarland;

/// <summary>
/// 最高餃子数条件
/// </summary>
public class RequirementHighestKcal : Requirement
{
    BigInteger _kcal;

    public RequirementHighestKcal(Dictionary<string, object> dict)
    {
        _kcal = dict.GetBigInteger("kcal");
    }

    public BigInteger kcal { get { return _kcal; } }

    public override bool IsUnlocked(Services services)
    {
        return services.GetService<GyozaData>().highestGyozaCount >= kcal;
    }
}
