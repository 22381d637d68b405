using UnityEngine;

/// <summary>
/// A path in space; t runs from 0 (start) to 1 (end).
/// </summary>
public interface ICurve {
  Vector3 GetPoint(float t);
}
