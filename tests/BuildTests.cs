using Xunit;

public class CheckSumTests
{
	[Fact]
	public void ScorePayloadIsCoinDistanceVersionAndCheckedProduct()
	{
		// Altered score 4.01*10 + 1.02*100 = 142; digits 2*4*1 = 8, check digit 10 - 8 = 2.
		Assert.Equal("10:100:1:1422", CheckSum.CalculateScore(10, 100, 0, 1));
		// Altered score 4.01*0 + 1.02*1000 = 1020: the zero digits are skipped, 2*1 = 2 → 8.
		Assert.Equal("0:1000:1:10208", CheckSum.CalculateScore(0, 1000, 0, 1));
	}
}
