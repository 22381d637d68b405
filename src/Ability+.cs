/*
 * Abilities are built from dictionaries: AbilityCreator finds a loaded type whose simple name
 * equals the "class" entry and calls its constructor that takes the dictionary.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public abstract class Ability {
	public virtual string GetDescription(Services services) {
		return "--";
	}
}

public static class AbilityCreator {
	public static Ability CreateFromDictionary(IDictionary<string, object> dict) {
		var klass = Convert.ToString(dict["class"]);
		var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(asm => asm.GetTypes()).FirstOrDefault(t => t.Name == klass);
		return (Ability) Activator.CreateInstance(type, new object[] {dict});
	}
}
