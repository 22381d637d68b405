/*
 * Provides typed getters and setters over JSON-style string-to-object dictionaries. Plain getters
 * index directly, so a missing key throws, while OrDefault variants pass a factory to
 * GetValueOrDefault. Reads go through Convert, so a long or double from parsed JSON converts as
 * well. Dates are stored as DateTime.ToBinary longs and BigIntegers as decimal strings. The
 * SetDefault methods insert missing containers and report it through a changed flag.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ScottGarland;

public static class DebuClickerDictionaryExtensions {

  /// <summary>
  /// Convert.ToBoolean accepts "True"/"False" strings and numbers, with any nonzero number being
  /// true.
  /// </summary>
  public static bool GetBool(this IDictionary<string, object> dict, string key) {
    return Convert.ToBoolean(dict[key]);
  }

  public static bool GetBoolOrDefault(this IDictionary<string, object> dict, string key, bool defaultValue) {
    return Convert.ToBoolean(dict.GetValueOrDefault(key, () => defaultValue));
  }

  public static bool GetBoolOrDefault(this IDictionary<string, object> dict, string key) {
    return dict.GetBoolOrDefault(key, false);
  }

  /// <summary>
  /// A stored null gives null; any other value must convert to int, and a missing key throws.
  /// </summary>
  public static int? GetNullableInt(this IDictionary<string, object> dict, string key) {
    var obj = dict[key];
    if (obj != null) {
      return Convert.ToInt32(dict[key]);
    } else {
      return null;
    }
  }

  public static void SetBool(this IDictionary<string, object> dict, string key, bool value) {
    dict[key] = value;
  }

  /// <summary>
  /// Convert.ToInt32 rounds a stored double to the nearest even integer, so 2.5 reads as 2, and
  /// values out of int range throw OverflowException.
  /// </summary>
  public static int GetInt(this IDictionary<string, object> dict, string key) {
    return Convert.ToInt32(dict[key]);
  }

  public static int GetIntOrDefault(this IDictionary<string, object> dict, string key, int defaultValue) {
    return Convert.ToInt32(dict.GetValueOrDefault(key, () => defaultValue));
  }

  public static int GetIntOrDefault(this IDictionary<string, object> dict, string key) {
    return dict.GetIntOrDefault(key, 0);
  }

  public static void SetInt(this IDictionary<string, object> dict, string key, int value) {
    dict[key] = value;
  }

  public static float GetFloat(this IDictionary<string, object> dict, string key) {
    return Convert.ToSingle(dict[key]);
  }

  public static float? GetNullableFloat(this IDictionary<string, object> dict, string key) {
    var obj = dict[key];
    if (obj != null) {
      return Convert.ToSingle(dict[key]);
    } else {
      return null;
    }
  }

  public static double GetDouble(this IDictionary<string, object> dict, string key) {
    return Convert.ToDouble(dict[key]);
  }

  /// <summary>
  /// A stored null reads back as an empty string, because Convert.ToString maps null to it.
  /// </summary>
  public static string GetString(this IDictionary<string, object> dict, string key) {
    return Convert.ToString(dict[key]);
  }

  /// <summary>
  /// A null that reaches Convert.ToString, whether stored or defaulted, becomes an empty string
  /// rather than null.
  /// </summary>
  public static string GetStringOrDefault(this IDictionary<string, object> dict, string key, string defaultValue = null) {
    return Convert.ToString(dict.GetValueOrDefault(key, () => defaultValue));
  }

  public static void SetString(this IDictionary<string, object> dict, string key, string value) {
    dict[key] = value;
  }

  /// <summary>
  /// The long is the ToBinary form written by SetDateTime, which keeps the Kind, so UTC times come
  /// back as UTC.
  /// </summary>
  public static DateTime GetDateTime(this IDictionary<string, object> dict, string key) {
    return DateTime.FromBinary(Convert.ToInt64(dict[key]));
  }

  public static void SetDateTime(this IDictionary<string, object> dict, string key, DateTime value) {
    dict[key] = value.ToBinary();
  }

  public static DateTime? GetNullableDateTimeOrDefault(this IDictionary<string, object> dict, string key) {
    return dict.GetNullableDateTimeOrDefault(key, () => null);
  }

  /// <summary>
  /// The factory returns a DateTime?, and a null from it or a stored null both yield null.
  /// </summary>
  public static DateTime? GetNullableDateTimeOrDefault(this IDictionary<string, object> dict, string key, Func<DateTime?> defaultValue) {
    // The default goes in stored form, a ToBinary long, like the values it stands for.
    var value = dict.GetValueOrDefault(key, () => defaultValue()?.ToBinary());
    if (value != null) {
      return DateTime.FromBinary(Convert.ToInt64(value));
    } else {
      return null;
    }
  }

  /// <summary>
  /// A null value keeps the key present with a null entry instead of removing it.
  /// </summary>
  public static void SetNullableDateTime(this IDictionary<string, object> dict, string key, DateTime? value) {
    if (value.HasValue) {
      dict[key] = value.Value.ToBinary();
    } else {
      dict[key] = null;
    }
  }

  /// <summary>
  /// A decimal string keeps every digit of values beyond long range; a number stored instead is
  /// read through its string form.
  /// </summary>
  public static BigInteger GetBigInteger(this IDictionary<string, object> dict, string key) {
    return new BigInteger(Convert.ToString(dict[key]));
  }

  public static BigInteger GetBigIntegerOrDefault(this IDictionary<string, object> dict, string key) {
    return dict.GetBigIntegerOrDefault(key, () => (BigInteger)0);
  }

  public static BigInteger GetBigIntegerOrDefault(this IDictionary<string, object> dict, string key, Func<BigInteger> defaultValue) {
    return new BigInteger(Convert.ToString(dict.GetValueOrDefault(key, () => defaultValue().ToString())));
  }

  public static void SetBigInteger(this IDictionary<string, object> dict, string key, BigInteger value) {
    dict[key] = value.ToString();
  }

  /// <summary>
  /// Returns the existing value cast to a list, or else stores the default and returns it. changed
  /// is only ever set to true, so one flag can gather several calls. A present value of another
  /// type throws InvalidCastException.
  /// </summary>
  public static IList<object> SetDefaultList(this IDictionary<string, object> dict, string key, Func<IList<object>> defaultValue, ref bool changed) {
    object value;
    if (!dict.TryGetValue(key, out value)) {
      value = defaultValue();
      dict.Add(key, value);
      changed = true;
    }
    return (IList<object>)value;
  }

  /// <summary>
  /// Overloads without changed discard the flag, and those without a factory use a new empty List.
  /// </summary>
  public static IList<object> SetDefaultList(this IDictionary<string, object> dict, string key, Func<IList<object>> defaultValue) {
    var changed = false; return dict.SetDefaultList(key, defaultValue, ref changed);
  }

  public static IList<object> SetDefaultList(this IDictionary<string, object> dict, string key, ref bool changed) {
    return dict.SetDefaultList(key, () => new List<object>(), ref changed);
  }

  public static IList<object> SetDefaultList(this IDictionary<string, object> dict, string key) {
    var changed = false; return dict.SetDefaultList(key, ref changed);
  }

  /// <summary>
  /// Works like SetDefaultList for nested dictionaries, with an empty Dictionary as the default.
  /// </summary>
  public static IDictionary<string, object> SetDefaultDictionary(this IDictionary<string, object> dict, string key, Func<IDictionary<string, object>> defaultValue, ref bool changed) {
    object value;
    if (!dict.TryGetValue(key, out value)) {
      value = defaultValue();
      dict.Add(key, value);
      changed = true;
    }
    return (IDictionary<string, object>)value;
  }

  public static IDictionary<string, object> SetDefaultDictionary(this IDictionary<string, object> dict, string key, Func<IDictionary<string, object>> defaultValue) {
    var changed = false; return dict.SetDefaultDictionary(key, defaultValue, ref changed);
  }

  public static IDictionary<string, object> SetDefaultDictionary(this IDictionary<string, object> dict, string key, ref bool changed) {
    return dict.SetDefaultDictionary(key, () => new Dictionary<string, object>(), ref changed);
  }

  public static IDictionary<string, object> SetDefaultDictionary(this IDictionary<string, object> dict, string key) {
    var changed = false; return dict.SetDefaultDictionary(key, ref changed);
  }

  /// <summary>
  /// A present value is read as any enumerable and each element converted, so a JSON list of longs
  /// becomes an int[]. The factory runs only when the key is missing.
  /// </summary>
  public static int[] GetIntArrayOrDefault(this IDictionary<string, object> dict, string key, Func<int[]> defaultValue) {
    object value;
    if (dict.TryGetValue(key, out value)) {
      return ((System.Collections.IEnumerable)value).Cast<object>().Select(x => Convert.ToInt32(x)).ToArray();
    }
    return defaultValue();
  }

  /// <summary>
  /// Elements are cast, not converted, so each must already be a T; a boxed long from JSON will not
  /// cast to int.
  /// </summary>
  public static T[] GetArray<T>(this IDictionary<string, object> dict, string key) {
    return ((System.Collections.IEnumerable)dict.GetValueOrDefault(key, () => Enumerable.Empty<T>())).Cast<T>().ToArray();
  }
}
