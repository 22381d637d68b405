/*
 * Splits the decimal text of a big integer into fixed-size digit groups, counted from the right,
 * and gives each group a unit suffix. The units are aligned from the lowest group upward. ToString
 * then rebuilds a short display string, skipping all-zero groups and optionally keeping only the
 * highest few non-zero groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;

//
//	Example:
//		"12345678"	-> negative: false groups: { {"1234",""}, {"5678", ""} }
//
public class GroupingNumber
{
	bool _negative;
	Group[] _groups;

	public bool negateive {
		get {
			return _negative;
		}
		set {
			_negative = value;
		}
	}

	public Group[] groups {
		get {
			return _groups;
		}
		set {
			_groups = value;
		}
	}
		

	public GroupingNumber (bool negative, Group[] groups)
	{
		_negative = negative;
		_groups = groups;
	}

	//
	//	Parse BigInteger.ToString() result and wraps into GroupingNumber.
	//
	public static GroupingNumber Parse (string s, int groupSize, string[] units, bool removeLeadingZeros = true)
	{
		List<string> groups = new List<string> ();
		bool negative = false;
		int start = 0;
		// An empty string throws here, so s must hold at least one character.
		if (s [0] == '-') {
			negative = true;
			start++;
		}
		int length = s.Length - start;
		// The leftover digits form a shorter leading group. For example, "-1234567" with groupSize
		// 4 has start 1, length 7 and remainder 3, which gives "123" then "4567".
		int remainder = length % groupSize;
		if (remainder >= 1) {
			var group = s.Substring (start, remainder);
			if (removeLeadingZeros) {
				group = group.TrimStart (new char[]{ '0' });
			}
			groups.Add (group);
		}
		for (var i = start + remainder; i < s.Length; i += groupSize) {
			var group = s.Substring (i, groupSize);
			if (removeLeadingZeros) {
				group = group.TrimStart (new char[]{ '0' });
			}
			groups.Add (group);
		}

		// slim units.length to groups.length
		if (units.Length >= groups.Count) {
			// Keeps only the last groups.Count units, so the final unit always pairs with the
			// lowest group. For example, units {"a","b","c"} with two groups become {"b","c"}.
			units = units.Skip (units.Length - groups.Count).ToArray ();
		}

		// When there are fewer units than groups, adjust is positive. The first adjust groups then
		// get a negative index, so ElementAtOrDefault gives them a null unit.
		var adjust = (groups.Count - units.Length);
		List<Group> result = new List<Group> ();
		for (var i = 0; i < groups.Count; i++) {
			result.Add (new Group (groups [i], units.ElementAtOrDefault (i - adjust)));
		}

		return new GroupingNumber (negative, result.ToArray ());
	}

	public override string ToString ()
	{
		return ToString (int.MaxValue);
	}

	public string ToString (int maxGroupCount)
	{
		// With leading zeros trimmed, an all-zero group is the empty string, which also passes
		// All. A single such group therefore prints as "0".
		if (_groups.Length == 1 && _groups [0].number.All (c => c == '0')) {
			return 0.ToString ();
		}

		var sb = new System.Text.StringBuilder ();
		if (_negative) {
			sb.Append ('-');
		}
		int groupCount = 0;
		// Skipped zero groups don't count toward the limit. Because the check comes after
		// appending, a maxGroupCount of 0 still prints one group.
		var count = Math.Min (_groups.Length, maxGroupCount);
		foreach (var group in _groups) {
			if (group.number.All (c => c == '0')) {
				continue;
			}
			sb.Append (group.number + group.unit);
			groupCount++;
			if (groupCount >= count) {
				break;
			}
		}
		return sb.ToString ();
	}

	//
	//	Return number in std.Group. 
	//
	public class Group
	{
		public string number;
		public string unit;

		public Group (string number, string unit)
		{
			this.number = number;
			this.unit = unit;
		}
	}
}
