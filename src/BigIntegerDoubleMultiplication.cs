/*
 * Multiplies a BigInteger by a double without floating-point rounding. The double is split into a
 * sign, an integer mantissa and a power of two, and the integer is scaled by each of them, halving
 * repeatedly for negative powers.
 */
using System;
using ScottGarland;

public static class BigIntegerDoubleMultiplication {
  public static BigInteger MultiplyWithDouble(this BigInteger lhs, double rhs) {
    bool negative;
    long mantissa;
    int exponent;

    DecomposeDouble(rhs, out negative, out mantissa, out exponent);

    BigInteger result = lhs;

    if (negative) {
      result *= -1;
    }

    result *= mantissa;

    if (exponent > 0) {
      for (int i = 0; i < exponent; i++) {
        result *= 2;
      }
    } else if (exponent < 0) {
      for (int i = 0; i < -exponent; i++) {
        result /= 2;
      }
    }

    return result;
  }

  static void DecomposeDouble(double d, out bool negative, out long mantissa, out int exponent) {
    long bits = BitConverter.DoubleToInt64Bits(d);

    negative = bits < 0;
    exponent = (int)((bits >> 52) & 0x7ffL);
    mantissa = bits & 0xfffffffffffffL;

    if (exponent == 0) {
      exponent++;
    } else {
      mantissa |= 0x10000000000000L;
    }

    // 1075 is the IEEE 754 bias 1023 plus the 52 fraction bits, so the value equals mantissa times
    // 2^exponent. For example, 0.75 ends as mantissa 3 and exponent -2 once trailing zero bits are
    // stripped.
    exponent -= 1075;

    if (mantissa == 0) { return; }

    while ((mantissa & 1) == 0) {
      mantissa >>= 1;
      exponent++;
    }
  }
}
