/*
 * Moves from start to end in a series of parabolic hops of shrinking width and height. Time is
 * split into bounceCount equal slots, and hop i covers a share of the horizontal distance and of
 * the height scaled by bounciness^i. The first hop rises from the start point's height, while
 * later hops start and end at the end point's height.
 */
using UnityEngine;

public struct BounceCurve : ICurve {
  Vector3 _startPoint;
  Vector3 _endPoint;
  float _height;
  int _bounceCount;
  float _bounciness;

  public BounceCurve(Vector3 startPoint, Vector3 endPoint, float height, int bounceCount, float bounciness) {
    _startPoint = startPoint;
    _endPoint = endPoint;
    _height = height;
    _bounceCount = bounceCount;
    _bounciness = bounciness;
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

  public int bounceCount {
    get {
      return _bounceCount;
    }
    set {
      _bounceCount = value;
    }
  }

  public float bounciness {
    get {
      return _bounciness;
    }
    set {
      _bounciness = value;
    }
  }

  public Vector3 GetPoint(float t) {
    return GetPoint(_startPoint, _endPoint, _height, _bounceCount, _bounciness, t);
  }

  static Vector3 GetPoint(Vector3 startPoint, Vector3 endPoint, float height, int bounceCount, float bounciness, float t) {
    // Geometric sum of bounciness^i for i below bounceCount, used so that the hop widths add up to
    // the whole distance. For example, two hops with bounciness 0.5 give 1.5, so the hops cover
    // 2/3 and 1/3 of the way.
    var scaleSum = (Mathf.Pow(bounciness, bounceCount) - 1f) / (bounciness - 1f);

    var slotEnd = 0f;
    var distanceEnd = 0f;
    var slotStart = 0f;

    for (var i = 0; i < bounceCount; i++) {
      var bounceScale = Mathf.Pow(bounciness, i);

      slotStart = slotEnd;
      slotEnd += 1f / bounceCount;
      var distanceStart = distanceEnd;
      distanceEnd += bounceScale / scaleSum;

      if (t <= slotEnd) {
        var start = Vector3.Lerp(startPoint, endPoint, distanceStart);
        var end = Vector3.Lerp(startPoint, endPoint, distanceEnd);
        if (i <= 0) {
          end.y = endPoint.y;
        } else {
          start.y = endPoint.y;
          end.y = endPoint.y;
        }
        // Rescales t within the current slot to 0..1 for the parabola.
        var elapsedTime = (t - slotStart) / (1f / bounceCount);
        var parabola = new ParabolicCurve(start, end, height * bounceScale);
        return parabola.GetPoint(elapsedTime);
      }
    }

    // Reached when t lies past every slot or bounceCount is not positive.
    return default(Vector3);
  }
}
