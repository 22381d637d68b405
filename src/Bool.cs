/*
 * Reference-typed boolean with exactly two instances, True and False. The private constructor
 * keeps any other instance from being made, so equality, hashing, ordering and both conversions
 * compare references against these two. A null Bool converts to false, and == treats two nulls as
 * equal.
 */
using UnityEngine;

public sealed class Bool : System.IComparable<Bool>, System.IEquatable<Bool> {
  private Bool() {}
  public static readonly Bool True = new Bool();
  public static readonly Bool False = new Bool();
  public int CompareTo(Bool other) {
    // Orders False before True; equal values, or any pair involving null, compare as 0.
    if (ReferenceEquals(this, False) && ReferenceEquals(other, True))
      return -1;
    else if (ReferenceEquals(this, True) && ReferenceEquals(other, False))
      return 1;
    else
      return 0;
  }
  public override bool Equals(object other) {
    var otherBool = other as Bool;
    if (otherBool == null)
      return false;
    return ReferenceEquals(otherBool, this);
  }
  public bool Equals(Bool other) {
    return ReferenceEquals(other, this);
  }
  public override int GetHashCode() {
    if (ReferenceEquals(this, True)) {
      return true.GetHashCode();
    }
    else {
      return false.GetHashCode();
    }
  }
  public override string ToString() {
    if (ReferenceEquals(this, True))
      return System.Boolean.TrueString;
    else
      return System.Boolean.FalseString;
  }
  public static bool operator==(Bool lhs, Bool rhs) {
    return ReferenceEquals(lhs, rhs);
  }
  public static bool operator!=(Bool lhs, Bool rhs) {
    return !(ReferenceEquals(lhs, rhs));
  }
  public static implicit operator bool(Bool obj) {
    return ReferenceEquals(obj, True);
  }
  public static implicit operator Bool(bool value) {
    return value ? True : False;
  }
}
