/*
 * Plays the Play_5 shopping game, in normal mode Play5 and hard mode Play6, over its six rounds.
 * Each round shows five books with prices, discount stickers and a target amount, and the player
 * fills the basket and submits it with nextButton1. Prices turns each shown label and sticker into
 * what an item costs, and Pick searches every subset of the five for one that adds up to the
 * target. Play runs whole rounds with either a wrong basket of the cheapest item or a right pick.
 * The tests then check the wrong-answer messages and penalties, the clear screen, the timer, and
 * the points, mission and best time saved.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class Play5Tests
{
    [Fact]
    public void NormalGameOfSixRightBasketsClearsUnder30SecondsWithMission5()
    {
        Game.Start();
        string show = Game.Do("click FadeOutTitle", "wait 1", "click Play5", "wait 1", "show");
        Assert.StartsWith("scene Play_5\n", show);
        Assert.Contains("[NORMAL1]", Game.Line(show, "StartButton2"));
        Assert.All(Enumerable.Range(0, 5), i => Assert.Contains("[Book", Game.Line(show, "buttons[" + i + "]")));
        // List prices are 100, 200, 300, 500 and 1000 yen, and normal mode uses only half-price
        // stickers.
        Assert.Equal(new[] { 100, 200, 300, 500, 1000 }, Enumerable.Range(0, 5).Select(i => Yen(Game.Line(show, "priceText[" + i + "]"))));
        string[] stickers = Regex.Matches(show, @"discountStickers\[\d\] \[(\w+)\]").Select(m => m.Groups[1].Value).ToArray();
        Assert.NotEmpty(stickers);
        Assert.All(stickers, s => Assert.Equal("HalfPrice", s));
        Assert.Matches(@"^  setAmountText ""\d+円""$", Game.Line(show, "setAmountText"));
        Assert.Contains("\"0\"", Game.Line(show, "basketCountText"));

        Game.Do("click GameStart");
        int[] basket = Pick(show);
        // A clicked book is not counted at once; 0.15 seconds later it is in the basket and its
        // button is gone.
        Assert.Contains("\"0\"", Game.Line(Game.Do("click buttons[" + basket[0] + "]", "show"), "basketCountText"));
        string bought = Game.Do("wait 0.15", "show");
        Assert.Contains("\"1\"", Game.Line(bought, "basketCountText"));
        Assert.Null(Game.Line(bought, "buttons[" + basket[0] + "]"));
        Buy(basket.Skip(1));
        // Submitting a right basket starts a fade, and 0.5 seconds later the next round shows 2 /
        // 6, an empty basket and none of the same books.
        Assert.Contains("active True", Game.Do("click nextButton1", "wait 0.1", "show Fade1"));
        string next = Game.Do("wait 0.5", "show");
        Assert.Contains("\"問題数\\n2 / 6\"", Game.Line(next, "StageCount1"));
        Assert.Contains("\"0\"", Game.Line(next, "basketCountText"));
        Assert.Empty(Books(show).Intersect(Books(next)));

        Play(0, 5);
        string clear = Game.Do("show");
        Assert.Contains("\"CLEAR TIME\"", Game.Line(clear, "ClearText1"));
        Assert.Contains("[ClearTime0]", Game.Line(clear, "ClearObject1"));
        float time = float.Parse(Regex.Match(Game.Line(clear, "ClearText2"), @"""(\d\d\.\d\d)""").Groups[1].Value);
        Assert.InRange(time, 1f, 29.99f);
        string prefs = Game.Do("prefs");
        // Six right answers under 30 seconds give 180 points, 30 for each answer.
        Assert.Contains("Point1 180\n", prefs);
        Assert.Contains("Mission5 1\n", prefs);
        Assert.Equal(time, PlayerPrefs.GetFloat("BestTime5"), 2);
    }

    [Fact]
    public void WrongBasketsTellTheGapAddTwentySecondsAndStillUseUpARound()
    {
        Start("Play5");
        string show = Game.Do("show");
        int[] prices = Prices(show);
        int cheapest = Cheapest(prices);
        Buy(new[] { cheapest });
        string wrong = Game.Do("click nextButton1", "show");
        // A basket below the target names the amount left over: the target less the cost of the
        // cheapest item.
        Assert.Contains("\"" + (Target(show) - prices[cheapest]) + "円余っています\"", Game.Line(wrong, "nextButtonText1"));
        // The wrong answer adds 20 seconds to the timer at once.
        Assert.InRange(Timer(wrong), Timer(show) + 20f, Timer(show) + 21f);
        Assert.Contains("\"問題数\\n2 / 6\"", Game.Line(Game.Do("click Incorrect", "wait 0.6", "show"), "StageCount1"));

        show = Game.Do("show");
        Buy(Enumerable.Range(0, 5));
        wrong = Game.Do("click nextButton1", "show");
        // Buying all five overshoots, and the message names the excess: the five costs less the
        // target.
        Assert.Contains("\"" + (Prices(show).Sum() - Target(show)) + "円足りません\"", Game.Line(wrong, "nextButtonText1"));
        Game.Do("click Incorrect", "wait 0.6");

        Play(0, 4);
        Assert.Contains("[ClearTime1]", Game.Do("show ClearObject1"));
        // Two wrong answers and a slow clear leave 120 points, which is 20 for each of six
        // answers, and no Mission5.
        Assert.Equal(120, PlayerPrefs.GetInt("Point1"));
        Assert.Equal(0, PlayerPrefs.GetInt("Mission5", 0));
        // Two 20-second penalties put the best time between 40 and 60.
        Assert.InRange(PlayerPrefs.GetFloat("BestTime5"), 40f, 60f);
    }

    [Fact]
    public void SixWrongBasketsEndTheGameAt9999WithTenPointsEach()
    {
        Start("Play5");
        Play(6, 6);
        string clear = Game.Do("show");
        // Six wrong answers end with 99.99 shown, no clear animation, and 60 points, 10 for each
        // answer.
        Assert.Contains("\"99.99\"", Game.Line(clear, "ClearText2"));
        Assert.Null(Game.Line(clear, "ClearAnimation1"));
        Assert.Equal(60, PlayerPrefs.GetInt("Point1"));
        Assert.Equal(99.99f, PlayerPrefs.GetFloat("BestTime5"), 2);
    }

    [Fact]
    public void RemoveFromBasketPutsTheLastItemBackAndAnEmptyBasketIsNoAnswer()
    {
        Start("Play5");
        string show = Game.Do("click nextButton1", "show");
        // Submitting an empty basket plays SE_1's seventh sound and nothing else changes: no
        // nextButton2, still round 1.
        Assert.True(Game.Sound(6));
        Assert.Null(Game.Line(show, "nextButton2"));
        Assert.Contains("\"問題数\\n1 / 6\"", Game.Line(show, "StageCount1"));
        Assert.True(Timer(show) < 1f);

        Buy(new[] { 0, 3 });
        // Removing takes back the last book added, so book 3 returns while book 0 stays in the
        // basket.
        show = Game.Do("click RemoveFromBasket", "wait 0.2", "show");
        Assert.Contains("\"1\"", Game.Line(show, "basketCountText"));
        Assert.NotNull(Game.Line(show, "buttons[3]"));
        Assert.Null(Game.Line(show, "buttons[0]"));
        // The third remove comes on an already empty basket and leaves the count at 0.
        show = Game.Do("click RemoveFromBasket", "wait 0.2", "click RemoveFromBasket", "wait 0.2", "show");
        Assert.Contains("\"0\"", Game.Line(show, "basketCountText"));
        Assert.NotNull(Game.Line(show, "buttons[0]"));
        Buy(new[] { 2 });
        Assert.Contains("\"1\"", Game.Line(Game.Do("show"), "basketCountText"));
    }

    [Fact]
    public void HintStopsTheTimerUntilItIsClosed()
    {
        Start("Play5");
        string show = Game.Do("wait 0.5", "click HintON", "wait 0.1", "show");
        Assert.NotNull(Game.Line(show, "HintOFF"));
        // With the hint open, a second of waiting leaves the timer unchanged.
        float paused = Timer(show);
        Assert.Equal(paused, Timer(Game.Do("wait 1", "show")));
        show = Game.Do("click HintOFF", "wait 0.5", "show");
        Assert.Null(Game.Line(show, "Hint1"));
        // After the hint is closed, 0.5 seconds of waiting adds 0.4 to 0.7 seconds to the timer.
        Assert.InRange(Timer(show), paused + 0.4f, paused + 0.7f);
    }

    [Fact]
    public void HardModeHasFourDiscountsAndPays60Or50Or40PointsAnAnswer()
    {
        Start("Play6");
        Assert.Contains("[HARD1]", Game.Do("show StartButton2"));
        string shows = Play(0, 6);
        string[] kinds = { "HalfPrice", "TenPercentOff", "TwentyPercentOff", "ThirtyPercentOff" };
        // Across six rounds of hard mode, all four sticker kinds appear.
        Assert.All(kinds, k => Assert.Contains("[" + k + "]", shows));
        // Six right answers in hard mode pay 360, or 60 each; three wrong then add 300, or 50
        // each; five wrong add 240, or 40 each.
        Assert.Equal(360, PlayerPrefs.GetInt("Point1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Mission6"));
        Assert.InRange(PlayerPrefs.GetFloat("BestTime6"), 1f, 59.99f);

        Game.Do("click Replay", "wait 1", "click GameStart");
        Play(3, 6);
        Assert.Equal(360 + 300, PlayerPrefs.GetInt("Point1"));
        Game.Do("click Replay", "wait 1", "click GameStart");
        Play(5, 6);
        Assert.Equal(360 + 300 + 240, PlayerPrefs.GetInt("Point1"));
        // Hard mode saves its own mission key and leaves Mission5 at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Mission5", 0));
    }

    static void Start(string mode)
    {
        Game.Start();
        Game.Do("click FadeOutTitle", "wait 1", "click " + mode, "wait 1", "click GameStart");
    }

    /// <summary>Plays rounds: the first `wrong` with the cheapest item alone, then right baskets.
    /// Returns each round's opening show.</summary>
    static string Play(int wrong, int rounds)
    {
        string shows = "";
        for (int r = 0; r < rounds; r++)
        {
            string show = Game.Do("show");
            shows += show;
            if (r < wrong)
            {
                Buy(new[] { Cheapest(Prices(show)) });
                // A wrong answer waits on Incorrect before the round moves on; the 0.6-second wait
                // then covers the change of round.
                Game.Do("click nextButton1", "click Incorrect", "wait 0.6");
            }
            else
            {
                Buy(Pick(show));
                Game.Do("click nextButton1", "wait 0.6");
            }
        }
        return shows;
    }

    static void Buy(IEnumerable<int> items) =>
        Game.Do(items.SelectMany(i => new[] { "click buttons[" + i + "]", "wait 0.15" }).ToArray());

    /// <summary>
    /// Gives the percent of the label each sticker leaves to pay: half price pays 50, ten percent
    /// off pays 90, and so on.
    /// </summary>
    static readonly Dictionary<string, int> Pay = new Dictionary<string, int>
    {
        ["HalfPrice"] = 50, ["TenPercentOff"] = 90, ["TwentyPercentOff"] = 80, ["ThirtyPercentOff"] = 70,
    };

    /// <summary>What each item costs, as a player reads it: the label less its sticker, rounded up.</summary>
    static int[] Prices(string show) => Enumerable.Range(0, 5).Select(i =>
    {
        string sticker = Game.Line(show, "discountStickers[" + i + "]");
        // An item with no sticker pays the full 100 percent.
        int pay = sticker == null ? 100 : Pay[Regex.Match(sticker, @"\[(\w+)\]$").Groups[1].Value];
        // Label times that percent, rounded up to whole yen: 300 with TwentyPercentOff gives
        // (24000 + 99) / 100 = 240, and 100 at half price gives 5099 / 100 = 50.
        return (Yen(Game.Line(show, "priceText[" + i + "]")) * pay + 99) / 100;
    }).ToArray();

    /// <summary>Some items whose prices add up to the target.</summary>
    static int[] Pick(string show)
    {
        int[] prices = Prices(show);
        // Each mask from 1 to 31 picks the items whose bits are set, so every non-empty subset of
        // the five is tried; for example, mask 5 is items 0 and 2.
        return Enumerable.Range(1, 31).Select(m => Enumerable.Range(0, 5).Where(i => (m >> i & 1) == 1).ToArray())
            .First(s => s.Sum(i => prices[i]) == Target(show));
    }

    /// <summary>
    /// Index of the first item with the lowest cost.
    /// </summary>
    static int Cheapest(int[] prices) => System.Array.IndexOf(prices, prices.Min());

    static int Target(string show) => Yen(Game.Line(show, "setAmountText"));

    static int Yen(string line) => int.Parse(Regex.Match(line, @"""(\d+)円""").Groups[1].Value);

    /// <summary>
    /// Takes the two-decimal number just before the line's closing quote.
    /// </summary>
    static float Timer(string show) => float.Parse(Regex.Match(Game.Line(show, "TimerText1"), @"(\d+\.\d\d)""").Groups[1].Value);

    /// <summary>
    /// Collects the book sprite names from every bracket in the show, used to compare the stock of
    /// two rounds.
    /// </summary>
    static IEnumerable<string> Books(string show) => Regex.Matches(show, @"\[(Book\d+)\]").Select(m => m.Groups[1].Value);
}
