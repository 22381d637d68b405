/*
 * Multiplies a BigInteger by the integer factor x, so 7 with x = 3 gives 21.
 */
using ScottGarland;

public struct XTimesBonus {
  int _x;

  public XTimesBonus(int x) {
    _x = x;
  }

  public int x {
    get { return _x; }
  }

  public BigInteger Apply(BigInteger number) {
    return number * _x;
  }
}
