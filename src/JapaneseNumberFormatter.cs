/*
 * Groups a BigInteger's decimal digits in fours with the unit names in units through
 * GroupingNumber, passing maxGroupCount to its ToString.
 */
using System;
using ScottGarland;

public static class JapaneseNumberFormatter {
  static string[] units = { "垓", "京", "兆", "億", "万", String.Empty };

  public static string FormatToJapaneseString(this BigInteger value, int maxGroupCount = 2) {
    return GroupingNumber.Parse(value.ToString(), 4, units, true).ToString(maxGroupCount);
  }
}
