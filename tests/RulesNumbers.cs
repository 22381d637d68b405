// Rules of number formatting and of exact BigInteger × double.
using ScottGarland;
using Xunit;
using static EngineFixture;

public class RulesNumbers
{
	[Fact]
	public void JapaneseFormatShowsTheHighestGroupsWithUnitsAndSkipsZeroGroups()
	{
		Assert.Equal("0", new BigInteger(0).FormatToJapaneseString());
		Assert.Equal("1234万5678", new BigInteger(12345678).FormatToJapaneseString());
		Assert.Equal("1234億5678万", new BigInteger(123456789012).FormatToJapaneseString());
		// empty groups are skipped and do not use up the budget of two
		Assert.Equal("1億1", new BigInteger(100000001).FormatToJapaneseString());
		Assert.Equal("1万", new BigInteger(10000).FormatToJapaneseString());
		// the leftmost group takes the leftover digits; units are slimmed to the group count
		Assert.Equal("12M345K678", GroupingNumber.Parse("12345678", 3, new[] { "G", "M", "K", "" }).ToString());
	}

	[Fact]
	public void CommaFormatGroupsThreeDigitsAndKeepsTheSign()
	{
		Assert.Equal("999", new BigInteger(999).FormatToString());
		Assert.Equal("-123", new BigInteger(-123).FormatToString());
		Assert.Equal("123,456", new BigInteger(123456).FormatToString());
		Assert.Equal("-1,234,567", new BigInteger(-1234567).FormatToString());
	}

	[Fact]
	public void MultiplyWithDoubleUsesTheDoublesExactBinaryValueAndTruncates()
	{
		Eq("1", new BigInteger(3).MultiplyWithDouble(0.5));
		Eq("15", new BigInteger(10).MultiplyWithDouble(1.5));
		Eq("-14", new BigInteger(7).MultiplyWithDouble(-2.0));
		Eq("0", new BigInteger(5).MultiplyWithDouble(0.0));
		// 1/3 as a double is just below a third, so three times it truncates to 0
		Eq("0", new BigInteger(3).MultiplyWithDouble(1.0 / 3));
		Eq("118059162071741130342400000000000000000000", new BigInteger("100000000000000000000").MultiplyWithDouble(System.Math.Pow(2, 70)));
		// subnormal: no implicit leading bit
		var twoTo1074 = new BigInteger(System.Numerics.BigInteger.Pow(2, 1074).ToString());
		Eq("1", twoTo1074.MultiplyWithDouble(double.Epsilon));
	}
}
