/*
 * Drives the Play_1 memory game through Game's typed commands and checks its rules: eighteen cards
 * dealt face down, a timer started by GameStart, a mismatched pair held up until CardReset,
 * matched pairs staying up, and the points, mission flag and best time saved on a clear. Each test
 * reaches the board through the title clicks in Open. Faces are read either from show lines, where
 * the last bracket holds what a card shows, or from Play_1's private deal. Solve plays a whole
 * board only from what Flip reveals, so the clear tests rely on the flip and reset behaviour the
 * earlier tests check.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class Play1Tests
{
    [Fact]
    public void Play1OpensWithEighteenCardsFaceDown()
    {
        string show = Open();
        Assert.StartsWith("scene Play_1\n", show);
        Assert.All(Enumerable.Range(0, 18), i => Assert.EndsWith("[Back]", Game.Line(show, Card(i))));
        Assert.NotNull(Game.Line(show, "TimerText1"));
        Assert.Null(Game.Line(show, "CardReset"));
    }

    [Fact]
    public void GameStartCountsTheTimeAndSlidesTheButtonUp()
    {
        Open();
        string start = Game.Do("click GameStart", "wait 2", "show TimerText1", "show GameStart");
        // Show prints the newline as an escaped \n, so two seconds after the click the timer text
        // begins TIME\n2.0.
        Assert.Contains("text \"TIME\\n2.0", start);
        Assert.Contains("anchoredPosition (0, 1500)", start);
    }

    [Fact]
    public void AMismatchWaitsForCardResetAndAThirdClickStaysBack()
    {
        Open();
        string[] deal = Deal();
        // other has a different face from card 0, and third differs from both, so the first two
        // flips are a mismatch and the third click comes while that mismatch is still up.
        int other = Other(deal, 0), third = Other(deal, 0, other);
        Flip(0);
        Flip(other);
        string show = Game.Do("click " + Card(third), "wait 1", "show");
        Assert.EndsWith("[" + deal[0] + "]", Game.Line(show, Card(0)));
        Assert.EndsWith("[" + deal[other] + "]", Game.Line(show, Card(other)));
        Assert.EndsWith("[Back]", Game.Line(show, Card(third)));
        Assert.NotNull(Game.Line(show, "CardReset"));

        // After CardReset all three cards are back, and the third card then flips normally, so its
        // earlier click was dropped, not queued.
        show = Game.Do("click CardReset", "wait 0.1", "show");
        Assert.All(new[] { 0, other, third }, i => Assert.EndsWith("[Back]", Game.Line(show, Card(i))));
        Assert.Null(Game.Line(show, "CardReset"));
        Assert.Equal(deal[third], Flip(third));
    }

    [Fact]
    public void AMatchedPairStaysUpAndIgnoresClicks()
    {
        Open();
        string[] deal = Deal();
        // pair is the only other index with card 0's face, and other is the first index with a
        // different face.
        int pair = Enumerable.Range(1, 17).First(i => deal[i] == deal[0]), other = Other(deal, 0);
        Flip(0);
        Flip(pair);
        Assert.Null(Game.Line(Game.Do("show"), "CardReset"));
        // Clicking the matched cards again must change nothing, and a single flipped card
        // afterwards does not bring up CardReset.
        Game.Do("click " + Card(0), "click " + Card(pair), "wait 0.1");
        Flip(other);
        string show = Game.Do("wait 1", "show");
        Assert.EndsWith("[" + deal[0] + "]", Game.Line(show, Card(0)));
        Assert.EndsWith("[" + deal[0] + "]", Game.Line(show, Card(pair)));
        Assert.Null(Game.Line(show, "CardReset"));
    }

    [Fact]
    public void NinePairsUnder30sShowTheClearTimeAndSavePointsMissionAndBestTime()
    {
        Open();
        Game.Do("click GameStart");
        Solve();
        string show = Game.Do("wait 1", "show");
        Assert.Contains("ClearText1 \"CLEAR TIME\"", show);
        Assert.Contains("ClearObject1 [ClearTime0]", show);
        string time = Game.Text(show, "ClearText2");
        Assert.Matches(@"^\d\d\.\d\d$", time);
        // Solve starts right after GameStart, so the clear falls in the 1 to 29.99 second band
        // that pays 200 points and sets Mission1.
        Assert.InRange(float.Parse(time), 1f, 29.99f);
        Assert.Equal(200, PlayerPrefs.GetInt("Point1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Mission1"));
        Assert.Equal(float.Parse(time), PlayerPrefs.GetFloat("BestTime1"), 2);
    }

    [Fact]
    public void ReplayDealsAgainASlowClearKeepsTheBestTimeAndReturnSkipsTheTitle()
    {
        Open();
        Game.Do("click GameStart");
        Solve();
        float best = PlayerPrefs.GetFloat("BestTime1");
        string show = Game.Do("wait 1", "click Replay", "wait 1", "show");
        Assert.StartsWith("scene Play_1\n", show);
        Assert.Null(Game.Line(show, "Clear1"));
        Assert.All(Enumerable.Range(0, 18), i => Assert.EndsWith("[Back]", Game.Line(show, Card(i))));

        // Waiting 31 seconds before solving makes this clear slower than 30 seconds, so it shows
        // ClearTime1, adds 100 to the earlier 200 and keeps the faster best time.
        Game.Do("click GameStart", "wait 31");
        Solve();
        show = Game.Do("wait 1", "show");
        Assert.Contains("ClearObject1 [ClearTime1]", show);
        Assert.Equal(300, PlayerPrefs.GetInt("Point1"));
        Assert.Equal(best, PlayerPrefs.GetFloat("BestTime1"));

        show = Game.Do("click RETURN", "wait 1", "show");
        Assert.StartsWith("scene First_1\n", show);
        Assert.DoesNotContain("TitleLogo", show);
        Assert.Contains("active False", Game.Do("show Title1"));
    }

    [Fact]
    public void ASlowFirstClearGivesHundredPointsAndNoMission()
    {
        Open();
        Game.Do("click GameStart", "wait 31");
        Solve();
        Assert.Equal(100, PlayerPrefs.GetInt("Point1"));
        Assert.False(PlayerPrefs.HasKey("Mission1"));
        Assert.InRange(PlayerPrefs.GetFloat("BestTime1"), 31f, 40f);
    }

    static string Open()
    {
        Game.Start();
        return Game.Do("click FadeOutTitle", "wait 1", "click Play1", "wait 1", "show");
    }

    static string Card(int i) => "button1[" + i + "]";

    /// <summary>
    /// Reads the private assignedSprites1 of the live Play_1 by reflection; entry i is the sprite
    /// name for card i.
    /// </summary>
    static string[] Deal() => ((Sprite[])typeof(Play_1).GetField("assignedSprites1", BindingFlags.NonPublic | BindingFlags.Instance)
        .GetValue(Object.FindObjectOfType<Play_1>())).Select(s => s.name).ToArray();

    /// <summary>
    /// Returns the first index outside not whose face matches none of theirs; with a deal starting
    /// A, A, B and not = {0}, it returns 2.
    /// </summary>
    static int Other(string[] deal, params int[] not) => Enumerable.Range(0, 18).First(i => !not.Contains(i) && not.All(n => deal[n] != deal[i]));

    /// <summary>Clicks a card and returns the face it shows.</summary>
    static string Flip(int i)
    {
        string line = Game.Line(Game.Do("click " + Card(i), "wait 0.1", "show"), Card(i));
        // The face is whatever sits inside the line's last bracket pair, such as Back or a sprite
        // name.
        return line.Substring(line.LastIndexOf('[') + 1).TrimEnd(']');
    }

    /// <summary>Finds all nine pairs by reading the flipped faces, resetting each mismatch.</summary>
    static void Solve()
    {
        // Maps each face that was revealed and turned back again to its card index; an entry is
        // removed once its pair is made.
        var seen = new Dictionary<string, int>();
        for (int i = 0; i < 18; i++)
        {
            string a = Flip(i);
            // a's partner is already known, so flipping j completes the pair at once; the loop's
            // own i++ then starts the next flips at i + 1.
            if (seen.Remove(a, out int j)) { Flip(j); continue; }
            string b = Flip(++i);
            if (a == b) continue;
            // A mismatch stays up until CardReset; a belongs to i - 1 because i was just advanced
            // for b.
            Game.Do("click CardReset", "wait 0.1");
            seen[a] = i - 1;
            // When b's partner is known, k and then b are flipped again to match them, since the
            // reset turned b back.
            if (seen.Remove(b, out int k)) { Flip(k); Flip(i); }
            else seen[b] = i;
        }
    }
}
