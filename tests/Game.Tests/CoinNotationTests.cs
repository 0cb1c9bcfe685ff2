using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every shop cost rests on B2_CoinNotation's decimal-string arithmetic.
public class CoinNotationTests
{
	[Theory]
	[InlineData("999", "1", "1000")]
	[InlineData("0", "0", "0")]
	public void Sum(string a, string b, string sum)
	{
		Assert.Equal(sum, B2_CoinNotation.PlusNumString(a, b));
		Assert.Equal(sum, (new B2_CoinNotation(a) + new B2_CoinNotation(b)).StrOriValue);
	}

	[Theory]
	[InlineData("1000", "1", "999")]   // longer minuend, borrow across zeros
	[InlineData("52", "27", "25")]     // same length
	[InlineData("500", "500", "0")]    // all zero
	[InlineData("27", "52", "-25")]    // same length, below zero
	[InlineData("5", "12", "-7")]      // shorter minuend, below zero
	public void Difference(string a, string b, string diff)
	{
		Assert.Equal(diff, B2_CoinNotation.MinusNumString(a, b));
	}
}
