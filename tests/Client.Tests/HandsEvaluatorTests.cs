/*
 * Checks HandsEvaluator's ranking: getStrength names the category of two to seven cards, and Value
 * scores the best five as a comparable number and returns those five through its out parameter.
 */
using Xunit;

public class HandsEvaluatorTests
{
    /// <summary>
    /// Splits a space-separated hand and ignores which five cards were picked.
    /// </summary>
    static int Value(string cards)
    {
        string[] best;
        return HandsEvaluator.Value(cards.Split(' '), out best);
    }

    [Fact]
    public void TwoCardsBeforeTheFlopAreRated()
    {
        Assert.Equal(HandsEvaluator.Strength.One_Pair, HandsEvaluator.getStrength(new[] { "Ah", "Ad" }));
    }

    [Fact]
    public void AceCountsLowInTheWheel()
    {
        Assert.Equal(HandsEvaluator.Strength.Straight, HandsEvaluator.getStrength("As 2d 3c 4h 5s".Split(' ')));
        Assert.True(Value("As 2d 3c 4h 5s") < Value("2s 3d 4c 5h 6s"));
    }

    [Fact]
    public void BestFiveOfSevenTakeTheFlushOverTheStraight()
    {
        string[] best;
        HandsEvaluator.Value("2h 3h 4s 5h 6d 9h Kh".Split(' '), out best);
        Assert.Equal(new[] { "2h", "3h", "5h", "9h", "Kh" }, best);
        Assert.Equal(HandsEvaluator.Strength.Flush, HandsEvaluator.getStrength("2h 3h 4s 5h 6d 9h Kh".Split(' ')));
    }

    [Fact]
    public void KickerDecidesAndCardsOutsideTheBestFiveTie()
    {
        const string board = "Ah Kd Qc 9s 8h ";
        // Best fives are A A K Q J against A A K Q T, so the jack kicker wins.
        Assert.True(Value(board + "Ac Jd") > Value(board + "As Td"));
        // The 3 and the 2 fall outside A A K Q 9, so both hands score the same.
        Assert.Equal(Value(board + "Ac 3d"), Value(board + "As 2c"));
    }
}
