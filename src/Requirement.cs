/*
 * Defines unlock conditions that test game services, and builds a concrete condition by finding a
 * loaded type whose simple name equals the dictionary's "class" entry and handing it the whole
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 条件
/// </summary>
public abstract class Requirement
{
    public abstract bool IsUnlocked(Services services);

    public virtual string GetDescription(Services services)
    {
        // Subclasses without their own text show this placeholder.
        return "--";
    }
}

public static class RequirementCreator
{
    public static Requirement CreateFromDictionary(IDictionary<string, object> dict)
    {
        var klass = Convert.ToString(dict["class"]);
        var type = AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(asm => asm.GetTypes())
            .FirstOrDefault(t => t.Name == klass);

        return (Requirement)Activator.CreateInstance(type, dict);
    }
}
