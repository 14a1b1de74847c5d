using UnityEngine;
using Xunit;

public class Play9Tests
{
    [Fact]
    public void FirstTapShowsAgeZeroAndEachTapAddsAYear()
    {
        Game.Start();
        Open();
        Assert.Contains("clickCountText \"0\"", Game.Do("click OnButtonClick1", "show"));
        string show = Game.Do("click OnButtonClick1", "click OnButtonClick1", "show");
        Assert.Contains("clickCountText \"2\"", show);
        Assert.DoesNotContain("resultObject1", show);
    }

    [Fact]
    public void HoldingAddsAYearEvery015SecondsAfterThe035AndStopsOnRelease()
    {
        Game.Start();
        Open();
        Game.Do("click OnButtonClick1");
        Assert.Contains("text \"0\"", Game.Do("down OnButtonClick1", "wait 0.3", "up OnButtonClick1", "show clickCountText"));
        // Held for 181 frames: the first year after 21 (0.35 s), then one every 9 (0.15 s).
        Assert.Contains("text \"18\"", Game.Do("down OnButtonClick1", "wait 3", "up OnButtonClick1", "show clickCountText"));
        Assert.Contains("text \"18\"", Game.Do("wait 1", "show clickCountText"));
    }

    [Fact]
    public void TheLifeEndsWithItsCauseThenTheClearPanelCountsTheYears()
    {
        Game.Start(6);
        Open();
        Game.Do("click OnButtonClick1", "click OnButtonClick1", "down OnButtonClick1", "wait 2", "up OnButtonClick1");
        int first = Tap();
        string show = Game.Do("click OnButtonClick1", "show");
        Assert.Matches("resultText1 \"" + first + "歳 原因 第[一二三四五]位\"", show);
        Assert.Matches("resultText2 \".+で人生を終えた\"", show);
        Assert.Contains("clickCountText \"" + first + "\"", show);
        Assert.DoesNotContain("Clear1", Game.Do("wait 1.4", "show"));
        show = Game.Do("wait 0.1", "show");
        Assert.Contains("ClearText1 \"歩んだ人生\"", show);
        Assert.Contains("ClearText2 \"" + first + "年\"", show);
        Assert.Equal(first, PlayerPrefs.GetInt("Point1"));
        Assert.Equal(first, PlayerPrefs.GetFloat("BestTime9"));
        Assert.False(PlayerPrefs.HasKey("Mission9"));

        // A second, shorter life adds its years but leaves the best age.
        Game.Do("click Replay", "wait 1", "click GameStart");
        int second = Tap();
        Assert.InRange(second, 1, first - 1);
        Game.Do("wait 1.5");
        Assert.Equal(first + second, PlayerPrefs.GetInt("Point1"));
        Assert.Equal(first, PlayerPrefs.GetFloat("BestTime9"));
    }

    [Fact]
    public void TheAgeBandPicksTheDeathChanceAndTheCauses()
    {
        Game.Start();
        // Each seed fixes the rolls of one life; its last roll lies where only the right band ends it.
        Assert.Equal(("0歳 原因 第二位", "呼吸障害で人生を終えた"), Life(146));         // roll 339 < 1124 of age 0
        Assert.Equal(("4歳 原因 第一位", "先天奇形で人生を終えた"), Life(40178));       // roll 85: 88 for 1–4, 72 for 5–9
        Assert.Equal(("9歳 原因 第一位", "悪性腫瘍〈主にがん〉で人生を終えた"), Life(1244)); // roll 69 in the fifth slice once scaled
        Assert.Equal(("10歳 原因 第一位", "自ら命を絶つことで人生を終えた"), Life(57805)); // roll 73: 91 for 10–14
        Assert.Equal(("108歳 原因 第二位", "心疾患で人生を終えた"), Life(403));          // 100 and above has no end
    }

    [Fact]
    public void TheRankLabelMatchesTheCauseInEverySlice()
    {
        Game.Start();
        // Ages 95–99: the scaled slices end at 22383, 44937, 76710, 144499 and 265305.
        Assert.Equal(("97歳 原因 第五位", "脳血管疾患で人生を終えた"), Life(78));          // roll 18105
        Assert.Equal(("99歳 原因 第四位", "肺炎で人生を終えた"), Life(222));              // roll 37043
        Assert.Equal(("95歳 原因 第三位", "悪性腫瘍〈主にがん〉で人生を終えた"), Life(20));  // roll 71666
        Assert.Equal(("96歳 原因 第二位", "心疾患で人生を終えた"), Life(25));             // roll 129420
        Assert.Equal(("96歳 原因 第一位", "老衰で人生を終えた"), Life(7));               // roll 187077
    }

    [Fact]
    public void Mission9AndTheSuccessPanelOnlyFromAge100()
    {
        Game.Start();
        Assert.Equal("99歳 原因 第一位", Life(76).Item1);   // roll 165851 at 99: 265305 for 95–99
        string show = Game.Do("show");
        Assert.Contains("ClearObject1 [ClearTime1]", show);
        Assert.DoesNotContain("ClearAnimation1", show);
        Assert.False(PlayerPrefs.HasKey("Mission9"));

        Assert.Equal("100歳 原因 第一位", Life(320).Item1); // roll 280449 at 100: 459138 for 100 and above
        show = Game.Do("show");
        Assert.Contains("ClearObject1 [ClearTime0]", show);
        Assert.Contains("ClearAnimation1", show);
        Assert.Equal(1, PlayerPrefs.GetInt("Mission9"));
        Assert.Equal(100, PlayerPrefs.GetFloat("BestTime9"));
        Assert.Equal(199, PlayerPrefs.GetInt("Point1"));
    }

    static void Open() => Game.Do("click FadeOutTitle", "wait 1", "click Play9", "wait 1", "click GameStart");

    /// <summary>Taps until the roll ends the life; returns the age it ended at.</summary>
    static int Tap()
    {
        Play_9 play = Object.FindObjectOfType<Play_9>();
        for (int i = 0; i < 300 && !play.resultObject1.activeSelf; i++) Game.Do("click OnButtonClick1");
        return int.Parse(play.clickCountText.text);
    }

    /// <summary>Opens Play_9 from the title, or replays it from the clear panel, fixes the rolls
    /// that follow, taps until the life ends and waits for the clear panel; returns the result texts.</summary>
    static (string, string) Life(int seed)
    {
        if (Engine.SceneName == "First_1") Open();
        else Game.Do("click Replay", "wait 1", "click GameStart");
        Random.InitState(seed);
        Tap();
        string show = Game.Do("wait 1.5", "show");
        return (Game.Text(show, "resultText1"), Game.Text(show, "resultText2"));
    }
}
