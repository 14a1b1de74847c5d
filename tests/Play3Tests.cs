/*
 * Checks the Play_3 number-tapping game in its normal mode (Play3) and hard mode (Play4):
 * twenty-four numbered buttons stay hidden until GameStart and must be tapped from smallest to
 * largest against a timer. Tests read the dealt numbers straight from Play_3's randomTexts and the
 * timer from the second line of TimerText1. Taps builds the clicks for every number still shown,
 * in ascending order. Normal boards hold 1 to 24 and a wrong tap costs no time, while hard boards
 * hold 24 distinct numbers up to 99 and each wrong tap adds ten seconds. Clears save points, a
 * mission flag and a best time per mode, with fast and slow clears checked separately.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class Play3Tests
{
    [Fact]
    public void Play3ShowsNormalBoardWithHiddenShuffledNumbersAndACard()
    {
        string show = Open("Play3", "show");
        Assert.StartsWith("scene Play_3\n", show);
        Assert.Contains("[NORMAL1]", Game.Line(show, "StartButton2"));
        string[] lines = Enumerable.Range(0, 24).Select(i => Game.Line(show, "randomTexts[" + i + "]")).ToArray();
        // Before GameStart every number's text is fully transparent.
        Assert.All(lines, l => Assert.EndsWith("rgba(255,255,255,0)", l));
        int[] numbers = Numbers();
        Assert.Equal(Enumerable.Range(1, 24), numbers.OrderBy(n => n));
        // Seed 1 gives a fixed order, which must not be the plain 1 to 24.
        Assert.NotEqual(Enumerable.Range(1, 24), numbers);
        // Card1 shows one of the sprites in Image_1.ALLCard1.
        Assert.Contains(Image_1.ALLCard1, c => Game.Line(show, "Card1") == "Card1 [" + c.name + "]");
    }

    [Fact]
    public void GameStartShowsTheNumbersAndTheTimerCounts()
    {
        Open("Play3");
        string show = Game.Do("click GameStart", "wait 0.2", "show");
        // Once the game has started no line carries an rgba tint, so all numbers are visible.
        Assert.DoesNotContain("rgba", show);
        float first = Timer();
        Assert.InRange(first, 0.2f, 0.3f);
        Game.Do("wait 0.5");
        // Half a second of waiting adds half a second to the timer, to within 0.02.
        Assert.InRange(Timer(), first + 0.5f, first + 0.52f);
    }

    [Fact]
    public void AWrongTapHidesNothingAndTheRightTapHidesItsButton()
    {
        Open("Play3");
        Game.Do("click GameStart", "wait 0.2");
        float before = Timer();
        // Tapping 2 before 1 is a wrong tap: every button stays, and the timer moves only by the
        // wait.
        string show = Game.Do("click 2", "wait 0.2", "show");
        Assert.Equal(24, Enumerable.Range(0, 24).Count(i => Game.Line(show, "randomTexts[" + i + "]") != null));
        Assert.InRange(Timer(), before, before + 0.25f);
        show = Game.Do("click 1", "wait 0.2", "show");
        // The right tap removes the text 1 while 2 remains, and the button holding 1, named Number
        // plus its slot, becomes inactive.
        Assert.DoesNotContain("\"1\"", show);
        Assert.Contains("\"2\"", show);
        Assert.Contains("active False", Game.Do("show Number" + Slot(1)));
    }

    [Fact]
    public void TappingAllInOrderClearsAndPays200WithMission3AndBestTime3()
    {
        Open("Play3");
        Game.Do("click GameStart", "wait 0.2");
        string show = Game.Do(Taps().Append("wait 0.5").Append("show").ToArray());
        Assert.Contains("ClearText1 \"CLEAR TIME\"", show);
        float time = Timer();
        // The clear text is the frozen timer with two digits and two decimals; for example, 5.3
        // seconds shows as 05.30.
        Assert.Contains("ClearText2 \"" + time.ToString("00.00", CultureInfo.InvariantCulture) + "\"", show);
        Assert.Contains("[ClearTime0]", Game.Line(show, "ClearObject1"));
        Game.Do("wait 0.5");
        Assert.Equal(time, Timer());
        Assert.Equal(200, PlayerPrefs.GetInt("Point1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Mission3"));
        Assert.Equal(time, PlayerPrefs.GetFloat("BestTime3"), 2);
        // The hard mode was never played, yet its best time reads 99.99.
        Assert.Equal(99.99f, PlayerPrefs.GetFloat("BestTime4"));
    }

    [Fact]
    public void Play4ShowsHardBoardAMissAddsTenSecondsAndTheClearPays400()
    {
        string show = Open("Play4", "show");
        Assert.Contains("[HARD1]", Game.Line(show, "StartButton2"));
        int[] numbers = Numbers();
        Assert.Equal(24, numbers.Distinct().Count());
        Assert.All(numbers, n => Assert.InRange(n, 1, 99));
        // At least one number is above 24, so the hard board is not just 1 to 24.
        Assert.Contains(numbers, n => n > 24);

        Game.Do("click GameStart", "wait 0.2");
        float before = Timer();
        // The second-smallest number is tapped while the smallest is due, a miss that adds ten
        // seconds.
        Game.Do("click " + numbers.OrderBy(n => n).ElementAt(1));
        Assert.InRange(Timer(), before + 10f, before + 10.05f);
        Game.Do(Taps().Append("wait 0.5").ToArray());
        Assert.Equal(400, PlayerPrefs.GetInt("Point1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Mission4"));
        Assert.Equal(Timer(), PlayerPrefs.GetFloat("BestTime4"), 2);
        Assert.Equal(0, PlayerPrefs.GetInt("Mission3"));
        Assert.Equal(99.99f, PlayerPrefs.GetFloat("BestTime3"));
    }

    [Fact]
    public void ASlowNormalClearPays100AndKeepsTheBetterBestTime()
    {
        Open("Play3");
        Game.Do("click GameStart", "wait 0.2");
        Game.Do(Taps().Append("wait 0.5").ToArray());
        float best = PlayerPrefs.GetFloat("BestTime3");

        Game.Do("click Replay", "wait 1");
        Assert.Contains("[NORMAL1]", Game.Do("show StartButton2"));
        Game.Do("click GameStart", "wait 30");
        string show = Game.Do(Taps().Append("wait 0.5").Append("show").ToArray());
        // Waiting 30 seconds first makes a slow clear: ClearTime1, 100 points on top of the first
        // 200, and the faster best time kept.
        Assert.InRange(Timer(), 30f, 31f);
        Assert.Contains("[ClearTime1]", Game.Line(show, "ClearObject1"));
        Assert.Equal(300, PlayerPrefs.GetInt("Point1"));
        Assert.Equal(best, PlayerPrefs.GetFloat("BestTime3"));
    }

    [Fact]
    public void SixHardMissesMakeASlowClearThatPays300WithoutMission4()
    {
        Open("Play4");
        Game.Do("click GameStart", "wait 0.2");
        // The largest number is not due until the last tap, so each of these six clicks is a miss;
        // together they add 60 seconds and make the clear slow, worth 300 rather than 400.
        string miss = "click " + Numbers().Max();
        Game.Do(Enumerable.Repeat(miss, 6).ToArray());
        Game.Do(Taps().Append("wait 0.5").ToArray());
        Assert.InRange(Timer(), 60f, 61f);
        Assert.Equal(300, PlayerPrefs.GetInt("Point1"));
        Assert.Equal(0, PlayerPrefs.GetInt("Mission4"));
        Assert.Equal(Timer(), PlayerPrefs.GetFloat("BestTime4"), 2);
    }

    /// <summary>A fresh start, then the title's mode button; returns what the extra commands print.</summary>
    static string Open(string mode, params string[] then)
    {
        Game.Start();
        return Game.Do(new[] { "click FadeOutTitle", "wait 1", "click " + mode, "wait 1" }.Concat(then).ToArray());
    }

    static Play_3 Play => Object.FindObjectOfType<Play_3>();

    static int[] Numbers() => Play.randomTexts.Select(t => int.Parse(t.text)).ToArray();

    /// <summary>
    /// Gives the number's index in randomTexts, which names its Number object.
    /// </summary>
    static int Slot(int number) => System.Array.IndexOf(Numbers(), number);

    /// <summary>Clicks on the numbers still shown, smallest first.</summary>
    static string[] Taps() =>
        Play.randomTexts.Where(t => t.gameObject.transform.parent.gameObject.activeSelf)
            .Select(t => int.Parse(t.text)).OrderBy(n => n).Select(n => "click " + n).ToArray();

    /// <summary>
    /// Takes the text after the newline in TimerText1 and parses it with the invariant culture.
    /// </summary>
    static float Timer() => float.Parse(Play.TimerText1.text.Split('\n')[1], CultureInfo.InvariantCulture);
}
