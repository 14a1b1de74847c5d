/*
 * Opens the Record and Mission scenes from the title with chosen PlayerPrefs saved first. It then
 * checks how the "show" output prints each best value, its colour and which mission images remain.
 * Gold and Grey are the colour strings the output lines end with. Images lists the 19 mission
 * image names that both mission tests check.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RecordMissionTests
{
    const string Gold = "rgba(117,106,15,255)", Grey = "rgba(50,50,50,255)";

    [Fact]
    public void RecordShowsTheSeededValuesInGreyOnAFirstStart()
    {
        string show = Open("Record");
        Assert.StartsWith("scene Record_1\n", show);
        // Slots 2, 7, 8 and 9 are seeded with 0 and the rest with 99.99, all shown grey.
        string[] seeded = { "99.99", "0", "99.99", "99.99", "99.99", "99.99", "0", "0", "0" };
        for (int i = 0; i < 9; i++)
        {
            Assert.EndsWith("\"" + seeded[i] + "\" " + Grey, Game.Line(show, "TimerTexts2[" + i + "]"));
            Assert.EndsWith(Grey, Game.Line(show, "TimerTexts1[" + i + "]"));
        }
    }

    [Fact]
    public void RecordShowsAMemoryBestTimeUnder30InGold()
    {
        string show = Open("Record", ("BestTime1", 25.5f));
        Assert.EndsWith("\"25.50\" " + Gold, Game.Line(show, "TimerTexts2[0]"));
        Assert.EndsWith(Gold, Game.Line(show, "TimerTexts1[0]"));
    }

    [Fact]
    public void RecordListScrollsUpAndStopsAtItsStartAnd2000AboveIt()
    {
        Open("Record");
        // A drag of 100 moves the panel 500. A drag down of 1000 stops at 0, and a drag up of 1000
        // stops at 2000.
        Assert.Contains("anchoredPosition (0, 500)", Game.Do("drag 0 100", "show panelTransform"));
        Assert.Contains("anchoredPosition (0, 0)", Game.Do("drag 0 -1000", "show panelTransform"));
        Assert.Contains("anchoredPosition (0, 2000)", Game.Do("drag 0 1000", "show panelTransform"));
    }

    [Fact]
    public void MissionShowsEveryImageThenHidesTheCompletedOnes()
    {
        Open("Record");
        string show = Game.Do("click MenuON", "click RETURN", "wait 1", "click Mission", "wait 1", "show");
        Assert.StartsWith("scene Mission_1\n", show);
        Assert.All(Images(), name => Assert.NotNull(Game.Line(show, name)));

        // Mission1 hides missionImages1[1] and Mission800 hides missionImages2[8], so 19 − 2 = 17
        // images stay.
        show = Open("Mission", ("Mission1", 1), ("Mission800", 1));
        Assert.Null(Game.Line(show, "missionImages1[1]"));
        Assert.Null(Game.Line(show, "missionImages2[8]"));
        Assert.Equal(17, Images().Count(name => Game.Line(show, name) != null));
    }

    [Fact]
    public void RecordValuesPrintWholeOrWithTwoDecimalsAndGoldOnlyWhereTheTargetIsMet()
    {
        // Whole values print without decimals (30, 60, 2000) and others with two (2.50). 30 is
        // gold in slot 1 yet 30.01 is grey in slot 3, and 46 is grey in slot 8.
        float[] values = { 30f, 2.5f, 30.01f, 59.99f, 99.99f, 60f, 2000f, 46f, 150f };
        string[] shown = { "30", "2.50", "30.01", "59.99", "99.99", "60", "2000", "46", "150" };
        bool[] met = { true, false, false, true, false, true, true, false, true };
        string show = Open("Record", values.Select((v, i) => ("BestTime" + (i + 1), (object)v)).ToArray());
        for (int i = 0; i < 9; i++)
        {
            string colour = met[i] ? Gold : Grey;
            Assert.EndsWith("\"" + shown[i] + "\" " + colour, Game.Line(show, "TimerTexts2[" + i + "]"));
            Assert.EndsWith(colour, Game.Line(show, "TimerTexts1[" + i + "]"));
        }
    }

    [Fact]
    public void MissionKeysMapToTheirImagesAndOnlyAFlagOf1Hides()
    {
        // Mission9 hides missionImages1[9] and Mission100 hides missionImages2[1]. Mission2, saved
        // as 2, leaves its image shown.
        string show = Open("Mission", ("Mission9", 1), ("Mission100", 1), ("Mission2", 2));
        string[] hidden = { "missionImages1[9]", "missionImages2[1]" };
        Assert.All(Images(), name => Assert.Equal(hidden.Contains(name), Game.Line(show, name) == null));
    }

    /// <summary>A fresh start with the given keys saved, then the title's button BUTTON; returns `show`.</summary>
    static string Open(string button, params (string key, object value)[] saved)
    {
        Game.Start();
        foreach (var (key, value) in saved)
        {
            // Float values go through SetFloat. Any other value is unboxed as int, so a boxed type
            // other than int throws.
            if (value is float f) PlayerPrefs.SetFloat(key, f);
            else PlayerPrefs.SetInt(key, (int)value);
        }
        return Game.Do("click FadeOutTitle", "wait 1", "click " + button, "wait 1", "show");
    }

    static string[] Images() =>
        Enumerable.Range(0, 10).Select(i => "missionImages1[" + i + "]").Concat(Enumerable.Range(0, 9).Select(i => "missionImages2[" + i + "]")).ToArray();
}
