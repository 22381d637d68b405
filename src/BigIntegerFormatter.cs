/*
 * Formats a BigInteger as decimal text with a comma between each group of three digits, counted
 * from the right, and keeps any leading minus sign.
 */
using System.Text;
using ScottGarland;

public static class BigIntegerFormatter {
  public static string FormatToString(this BigInteger value) {
    var str = value.ToString();
    var strBuilder = new StringBuilder();

    var i = 0;
    var digits = str.Length;
    if (str[i] == '-') {
      strBuilder.Append(str[i++]);
      digits--;
    }

    // 3桁以下なら、そのまま
    if (digits <= 3) {
      strBuilder.Append(str.Substring(i));
      return strBuilder.ToString();
    }

    // 4桁以上なら3桁ごとに','で区切る。
    var firstGroupDigits = digits % 3;
    if (firstGroupDigits > 0) {
      for (var j = 0; j < firstGroupDigits; j++) {
        strBuilder.Append(str[i++]);
      }
      strBuilder.Append(',');
    }
    for (; ; ) {
      for (var j = 0; j < 3; j++) {
        strBuilder.Append(str[i++]);
      }
      if (i >= str.Length) { break; }
      strBuilder.Append(',');
    }
    return strBuilder.ToString();
  }
}
