using System;
using System.Linq;

/// <summary>
/// 족보 판정. Cards are rank+suit ("Th", "As", "2c"); the best five of them count (fewer than
/// five: all of them).
/// </summary>
class HandsEvaluator
{
    public enum Strength { High_Card, One_Pair, Two_Pair, Three_Of_A_Kind, Straight, Flush, Full_House, Four_Of_A_Kind, Straight_Flush, Royal_Flush }

    public static Strength getStrength(string[] cards)
    {
        string[] best;
        return (Strength)(Value(cards, out best) >> 20);
    }

    /// <summary>
    /// Value of the best five: the strength, then its deciding ranks, four bits each, so a higher
    /// value wins and an equal value is a tie. best gets those five cards.
    /// </summary>
    public static int Value(string[] cards, out string[] best)
    {
        int top = -1, k = Math.Min(5, cards.Length);
        best = null;
        for (int mask = 0; mask < 1 << cards.Length; mask++)
        {
            string[] hand = cards.Where((c, i) => (mask >> i & 1) == 1).ToArray();
            if (hand.Length != k) continue;
            int v = Score(hand);
            if (v > top) { top = v; best = hand; }
        }
        return top;
    }

    static int Score(string[] hand)
    {
        int[] ranks = hand.Select(c => "23456789TJQKA".IndexOf(char.ToUpper(c[0])) + 2).OrderByDescending(r => r).ToArray();
        var groups = ranks.GroupBy(r => r).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToArray();
        bool flush = hand.Length == 5 && hand.All(c => c[1] == hand[0][1]);
        bool wheel = groups.Length == 5 && ranks[0] == 14 && ranks[1] == 5;
        bool straight = groups.Length == 5 && (ranks[0] - ranks[4] == 4 || wheel);
        int n1 = groups[0].Count(), n2 = groups.Length > 1 ? groups[1].Count() : 0;

        Strength s = Strength.High_Card;
        if (straight && flush) s = ranks[0] == 14 && !wheel ? Strength.Royal_Flush : Strength.Straight_Flush;
        else if (n1 == 4) s = Strength.Four_Of_A_Kind;
        else if (n1 == 3 && n2 == 2) s = Strength.Full_House;
        else if (flush) s = Strength.Flush;
        else if (straight) s = Strength.Straight;
        else if (n1 == 3) s = Strength.Three_Of_A_Kind;
        else if (n1 == 2) s = n2 == 2 ? Strength.Two_Pair : Strength.One_Pair;

        int[] order = straight ? new[] { wheel ? 5 : ranks[0] } : groups.Select(g => g.Key).ToArray();
        int v = (int)s;
        for (int i = 0; i < 5; i++) v = v * 16 + (i < order.Length ? order[i] : 0);
        return v;
    }
}
