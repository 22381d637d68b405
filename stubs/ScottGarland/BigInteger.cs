// Small replacement for ScottGarland.BigInteger, handing on to System.Numerics.BigInteger.
// A class, as the game assigns null to one; == and != compare values.
namespace ScottGarland
{
    public sealed class BigInteger
    {
        readonly System.Numerics.BigInteger _value;

        BigInteger(System.Numerics.BigInteger value) { _value = value; }

        public BigInteger(long value) : this(new System.Numerics.BigInteger(value)) { }

        public BigInteger(string value) : this(System.Numerics.BigInteger.Parse(value, System.Globalization.CultureInfo.InvariantCulture)) { }

        public static BigInteger Parse(string value) { return new BigInteger(value); }

        public override string ToString() { return _value.ToString(System.Globalization.CultureInfo.InvariantCulture); }

        public override bool Equals(object obj) { return obj is BigInteger other && _value == other._value; }

        public override int GetHashCode() { return _value.GetHashCode(); }

        public static implicit operator BigInteger(int value) { return new BigInteger(value); }
        public static implicit operator BigInteger(long value) { return new BigInteger(value); }
        public static implicit operator BigInteger(ulong value) { return new BigInteger(new System.Numerics.BigInteger(value)); }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a._value + b._value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a._value - b._value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a._value * b._value); }
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a._value / b._value); }
        public static BigInteger operator -(BigInteger a) { return new BigInteger(-a._value); }

        public static bool operator ==(BigInteger a, BigInteger b) { return a is null ? b is null : a.Equals(b); }
        public static bool operator !=(BigInteger a, BigInteger b) { return !(a == b); }
        public static bool operator <(BigInteger a, BigInteger b) { return a._value < b._value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a._value > b._value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a._value <= b._value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a._value >= b._value; }
    }
}
