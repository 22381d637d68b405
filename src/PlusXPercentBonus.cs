/*
 * Raises a BigInteger by x percent by multiplying by 100 + x, then dividing by 100, so 250 with x
 * = 20 gives 300.
 */
using ScottGarland;

public struct PlusXPercentBonus {
  int _x;

  public PlusXPercentBonus(int x) {
    _x = x;
  }

  public int x {
    get { return _x; }
  }

  public BigInteger Apply(BigInteger number) {
    number *= 100 + _x;
    number /= 100;
    return number;
  }
}
