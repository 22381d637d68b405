/*
 * Evaluates a Bézier curve of any degree from its control points in Bernstein form. The instance
 * methods hand the stored array to static helpers. These weight each point, or each difference of
 * neighbouring points, by a Bernstein basis value built from Binaminal, Factorial and Pow. The
 * degree is one less than the number of points, and the ref/out helpers do the vector arithmetic
 * one component at a time.
 */
using System;
using UnityEngine;

public struct BezierCurve : ICurve {
  /// <summary>
  /// The constructor stores the caller's array as is, so later changes to it reshape the curve. A
  /// default-constructed struct leaves it null, and GetPoint, Derivative and SecondDerivative then
  /// throw ArgumentNullException.
  /// </summary>
  Vector3[] _controlPoints;

  public BezierCurve(params Vector3[] controlPoints) {
    _controlPoints = controlPoints;
  }

  public Vector3[] controlPoints {
    get {
      return _controlPoints;
    }
  }

  public Vector3 GetPoint(float t) {
    return GetPoint(t, _controlPoints);
  }

  public Vector3 Derivative(float t) {
    return Derivative(t, _controlPoints);
  }

  public Vector3 SecondDerivative(float t) {
    return SecondDerivative(t, _controlPoints);
  }

  static Vector3 GetPoint(float t, Vector3[] controlPoints) {
    if (controlPoints == null) throw new ArgumentNullException();
    var ret = Vector3.zero;
    // Sums P[i]·B(n,i,t). With three points at t = 0.5 the weights are 0.25, 0.5 and 0.25. Because
    // Pow(0, 0) returns 1, t = 0 gives exactly the first point. An empty array skips the loop and
    // returns the zero vector.
    for (var i = 0; i <= controlPoints.Length - 1; i++) {
      var bernstein = Bernstein(t, controlPoints.Length - 1, i);
      Vector3 temp;
      Multiply(ref controlPoints[i], ref bernstein, out temp);
      Add(ref ret, ref temp, out ret);
    }
    return ret;
  }

  static Vector3 Derivative(float t, Vector3[] controlPoints) {
    if (controlPoints == null) throw new ArgumentNullException();
    var ret = Vector3.zero;
    var n = controlPoints.Length - 1;
    float degree = n;
    // First derivative n·Σ(P[i+1]−P[i])·B(n−1,i,t); fewer than two points yield the zero vector.
    for (var i = 0; i <= n - 1; i++) {
      Vector3 temp;
      Substract(ref controlPoints[i + 1], ref controlPoints[i], out temp);
      var bernstein = Bernstein(t, n - 1, i);
      Multiply(ref temp, ref bernstein, out temp);
      Multiply(ref temp, ref degree, out temp);
      Add(ref ret, ref temp, out ret);
    }
    return ret;
  }

  static Vector3 SecondDerivative(float t, Vector3[] controlPoints) {
    if (controlPoints == null) throw new ArgumentNullException();
    var ret = Vector3.zero;
    var n = controlPoints.Length - 1;
    // Second derivative n(n−1)·Σ(P[i+2]−2P[i+1]+P[i])·B(n−2,i,t); fewer than three points yield
    // the zero vector.
    for (var i = 0; i <= n - 2; i++) {
      ret += (controlPoints[i + 2] - controlPoints[i + 1] * 2f + controlPoints[i]) * Bernstein(t, n - 2, i) * (n * (n - 1));
    }
    return ret;
  }

  static float Bernstein(float t, int n, int i) {
    return Binaminal(n, i) * Pow(t, i) * Pow(1f - t, n - i);
  }

  static float Binaminal(int n, int i) {
    // Computed in float from full factorials; for example n = 3, i = 1 gives 6 / (1·2) = 3.
    return Factorial(n) / (Factorial(i) * Factorial(n - i));
  }

  static float Factorial(int n) {
    var ret = 1f;
    for (var i = 2; i <= n; i++) {
      ret *= i;
    }
    return ret;
  }

  static float Pow(float x, int y) {
    var ret = 1f;
    for (var i = 0; i < y; i++) {
      ret *= x;
    }
    return ret;
  }

  static void Add(ref Vector3 lhs, ref Vector3 rhs, out Vector3 result) {
    result.x = lhs.x + rhs.x;
    result.y = lhs.y + rhs.y;
    result.z = lhs.z + rhs.z;
  }

  static void Substract(ref Vector3 lhs, ref Vector3 rhs, out Vector3 result) {
    result.x = lhs.x - rhs.x;
    result.y = lhs.y - rhs.y;
    result.z = lhs.z - rhs.z;
  }

  static void Multiply(ref Vector3 lhs, ref float rhs, out Vector3 result) {
    result.x = lhs.x * rhs;
    result.y = lhs.y * rhs;
    result.z = lhs.z * rhs;
  }
}
