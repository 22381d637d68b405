/*
 * Unlocks once the tap total in StatsData reaches the "count" read from the dictionary, and
 * describes the goal as a tap count.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// タップ回数条件
/// </summary>
public class RequirementTapCount : Requirement
{
    int _count;

    public RequirementTapCount(Dictionary<string, object> dict)
    {
        // Unlike the facility condition, "count" has no default here.
        _count = dict.GetInt("count");
    }

    public int count { get { return _count; } }

    public override bool IsUnlocked(Services services)
    {
        var statsData = services.GetService<StatsData>();
        return (statsData.tapCount >= count);
    }

    public override string GetDescription(Services services)
    {
        return string.Format("タップ{0}回", count);
    }
}
