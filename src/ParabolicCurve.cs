/*
 * Straight-line path from start to end, lifted by a parabolic arc that is zero at both ends and
 * equals height at the midpoint.
 */
using UnityEngine;

public struct ParabolicCurve : ICurve {
  Vector3 _startPoint;
  Vector3 _endPoint;
  float _height;

  public ParabolicCurve(Vector3 startPoint, Vector3 endPoint, float height) {
    _startPoint = startPoint;
    _endPoint = endPoint;
    _height = height;
  }

  public Vector3 startPoint {
    get {
      return _startPoint;
    }
    set {
      _startPoint = value;
    }
  }

  public Vector3 endPoint {
    get {
      return _endPoint;
    }
    set {
      _endPoint = value;
    }
  }

  public float height {
    get {
      return _height;
    }
    set {
      _height = value;
    }
  }

  public Vector3 GetPoint(float t) {
    return GetPoint(_startPoint, _endPoint, _height, t);
  }

  static Vector3 GetPoint(Vector3 startPoint, Vector3 endPoint, float height, float t) {
    var ret = Vector3.Lerp(startPoint, endPoint, t);
    // Maps t from 0..1 to −1..1, so t = 0.25 gives u = −0.5 and a lift of 0.75·height.
    // Vector3.Lerp clamps t but this term does not, so outside 0..1 the lift turns negative.
    var u = t * 2f - 1f;
    ret.y += (1f - u * u) * height;
    return ret;
  }
}
