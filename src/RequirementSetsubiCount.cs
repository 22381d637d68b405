/*
 * Unlocks when the player owns at least a set number of one facility, looked up through Rooms by
 * the "setsubi" id, and describes that goal using the facility's display name.
 */
using System.Collections.Generic;
using UnityEngine;

public class RequirementSetsubiCount : Requirement
{
    string _setsubi;
    int _count;

    public RequirementSetsubiCount(Dictionary<string, object> dict)
    {
        _setsubi = dict.GetString("setsubi");
        // An absent "count" means owning a single unit is enough.
        _count = dict.GetIntOrDefault("count", 1);
    }

    public string setsubi { get { return _setsubi; } }
    public int count { get { return _count; } }

    public override bool IsUnlocked(Services services)
    {
        var rooms = services.GetService<Rooms>();
        return rooms.GetRoom(_setsubi).count >= count;
    }

    public override string GetDescription(Services services)
    {
        // The number is shown only above one, e.g. count 3 gives name + "3個入手", while count 1
        // gives name + "入手".
        if(_count > 1)
        {
            var rooms = services.GetService<Rooms>();
            return string.Format("{0}{1}個入手", rooms.GetRoom(setsubi).displayName, count);
        }
        else
        {
            var rooms = services.GetService<Rooms>();
            return string.Format("{0}入手", rooms.GetRoom(setsubi).displayName);
        }
    }
}
