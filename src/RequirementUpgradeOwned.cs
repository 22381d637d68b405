/*
 * Unlocks when the upgrade named by the "upgrade" id is owned, looking it up in Upgrades both for
 * the check and for the display name in the description.
 */
using System.Collections.Generic;
using UnityEngine;

public class RequirementUpgradeOwned : Requirement
{
    string _upgrade;

    public RequirementUpgradeOwned(Dictionary<string, object> dict)
    {
        _upgrade = dict.GetString("upgrade");
    }

    public string upgrade { get { return _upgrade; } }

    public override bool IsUnlocked(Services services)
    {
        var upgrades = services.GetService<Upgrades>();
        // The upgrade is fetched again on each call, so ownership is read live.
        var up = upgrades.GetUpgrade(_upgrade);
        return up.owned;
    }

    public override string GetDescription(Services services)
    {
        var upgrades = services.GetService<Upgrades>();
        var up = upgrades.GetUpgrade(_upgrade);
        return string.Format("{0}入手", up.displayName);
    }
}
