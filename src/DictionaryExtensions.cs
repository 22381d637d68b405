/*
 * Python-style lookups for IDictionary and IDictionary<TK, TV>. GetValueOrDefault reads without
 * changing the dictionary, while SetDefault stores the default on a miss so that later lookups
 * find it. A defaultValue factory is called only when the key is missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class DictionaryExtensions {
  // IDictionary

  public static object GetValueOrDefault(this IDictionary dict, object key, Func<object> defaultValue) {
    if (!dict.Contains(key)) return defaultValue();
    return dict[key];
  }

  public static object GetValueOrDefault(this IDictionary dict, object key) {
    // Returns null both for a missing key and for a key stored with a null value.
    if (!dict.Contains(key)) return null;
    return dict[key];
  }

  // IDictionary<TK, TV>

  public static TV GetValueOrDefault<TK, TV>(this IDictionary<TK, TV> dict, TK key, Func<TV> defaultValue) {
    TV value;
    if (!dict.TryGetValue(key, out value)) return defaultValue();
    return value;
  }

  public static TV GetValueOrDefault<TK, TV>(this IDictionary<TK, TV> dict, TK key) {
    TV value;
    return (dict.TryGetValue(key, out value)) ? value : default(TV);
  }

  // IDictionary

  public static object SetDefault(this IDictionary dict, object key, Func<object> defaultValue) {
    if (dict.Contains(key)) return dict[key];
    var value = defaultValue();
    // The Contains check above ensures Add never meets a duplicate key.
    dict.Add(key, value);
    return value;
  }

  public static object SetDefault(this IDictionary dict, object key) {
    if (dict.Contains(key)) return dict[key];
    dict.Add(key, null);
    return null;
  }

  // IDictionary<TK, TV>

  public static TV SetDefault<TK, TV>(this IDictionary<TK, TV> dict, TK key, Func<TV> defaultValue) {
    TV value;
    if (!dict.TryGetValue(key, out value)) {
      value = defaultValue();
      dict.Add(key, value);
    }
    return value;
  }

  public static TV SetDefault<TK, TV>(this IDictionary<TK, TV> dict, TK key) {
    TV value;
    // On a miss, TryGetValue leaves value as default(TV), so the stored and returned values match.
    if (!dict.TryGetValue(key, out value)) dict.Add(key, default(TV));
    return value;
  }
}
