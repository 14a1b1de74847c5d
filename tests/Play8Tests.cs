/*
 * Drives the Play_8 prefecture quiz through Game.Do and checks the question counter, the four
 * choice buttons, the map controls, the character card and the end panel, along with the points
 * and PlayerPrefs keys it saves. Asked finds the asked prefecture in the "show" output as the only
 * prefectureImages line without a colour, and Choices reads the four button texts. PlayAll uses
 * both to answer every question left, following a rule by question index. Every test begins with
 * Open, which starts a seeded game and enters the quiz from the title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Play8Tests
{
    [Fact]
    public void PlayShowsTheFirstQuestionWithFourChoices()
    {
        string show = Open();
        Assert.StartsWith("scene Play_8\n", show);
        Assert.Contains("questionCounterText \"1 / 47\"", show);
        string asked = Asked(show);
        Assert.Equal(47, show.Split('\n').Count(l => l.Contains("prefectureImages[") && l.EndsWith(" rgba(128,128,128,255)")));
        string[] choices = Choices(show);
        Assert.Equal(4, choices.Distinct().Count());
        Assert.Contains(asked, choices);
    }

    [Fact]
    public void RightAnswerMovesOnAndAWrongOneMarksBothAndWaitsForTheOverlay()
    {
        string first = Asked(Open());
        // A right answer moves on to question 2 with no overlay click.
        string show = Game.Do("click " + first, "wait 0.2", "show");
        Assert.Contains("questionCounterText \"2 / 47\"", show);
        string asked = Asked(show);
        Assert.NotEqual(first, asked);

        string[] choices = Choices(show);
        // wrong is the next button round the four, so for example right 3 gives wrong 0.
        int right = Array.IndexOf(choices, asked), wrong = (right + 1) % 4;
        // The second click comes while the first is being handled and is ignored.
        show = Game.Do("click " + choices[wrong], "click " + asked, "wait 0.2", "show");
        Assert.NotNull(Game.Line(show, "incorrectMarks[" + wrong + "]"));
        Assert.NotNull(Game.Line(show, "correctMarks[" + right + "]"));
        // Two lines match because "incorrectMarks[" also contains "correctMarks[", so exactly one
        // right mark and one wrong mark are shown.
        Assert.Equal(2, show.Split('\n').Count(l => l.Contains("correctMarks[")));
        Assert.Contains("nextButtonText \"画面をクリックしてください\"", show);
        Assert.Contains("questionCounterText \"2 / 47\"", show);
        Assert.Equal(asked, Asked(show));

        // Only the overlay click moves on. It clears both marks, hides the overlay and asks a new
        // prefecture.
        show = Game.Do("click nextButtonOverlay", "wait 0.2", "show");
        Assert.Contains("questionCounterText \"3 / 47\"", show);
        Assert.DoesNotContain("correctMarks[", show);
        Assert.DoesNotContain("nextButtonOverlay", show);
        Assert.NotEqual(asked, Asked(show));
    }

    [Fact]
    public void ZoomFiveTimesThenOnlyTheCancelSoundDragWhileZoomedAndResetTheMap()
    {
        Open();
        // At scale 1 a drag leaves the map at (0, 0).
        Assert.Contains("anchoredPosition (0, 0)", Game.Do("drag 50 0", "show mapRect"));
        Assert.Contains("localScale (1.3, 1.3, 1.3)", Game.Do("click zoomInButton", "wait 0.2", "show mapRect"));
        // Each zoom multiplies the scale by 1.3, so five clicks give 1.3^5 ≈ 3.713, shown as 3.71.
        // A sixth click keeps that scale and plays sound 6.
        Game.Do("click zoomInButton", "wait 0.2", "click zoomInButton", "wait 0.2", "click zoomInButton", "wait 0.2", "click zoomInButton", "wait 0.2");
        Assert.Contains("localScale (3.71, 3.71, 3.71)", Game.Do("show mapRect"));
        Assert.False(Game.Sound(6));
        Assert.Contains("localScale (3.71, 3.71, 3.71)", Game.Do("click zoomInButton", "wait 0.2", "show mapRect"));
        Assert.True(Game.Sound(6));

        Game.Do("drag 50 0");
        // Once zoomed, a rightward drag moves the map right. Map reads the position from the scene
        // directly.
        Assert.True(Map().anchoredPosition.x > 0);
        // Reset restores position and scale and also the zoom count, since the next zoom gives 1.3
        // again.
        string map = Game.Do("click resetMapButton", "wait 0.2", "show mapRect");
        Assert.Contains("anchoredPosition (0, 0)", map);
        Assert.Contains("localScale (1, 1, 1)", map);
        Assert.Contains("localScale (1.3, 1.3, 1.3)", Game.Do("click zoomInButton", "wait 0.2", "show mapRect"));
    }

    [Fact]
    public void CharacterButtonTurnsTheCardWithItsCountAndFollowsTheQuestion()
    {
        // Seed 8 asks 東京都 first. Turning the card shows one of Tokyo1 to Tokyo3 and a count of 3.
        string first = Asked(Open(8));
        Assert.Equal("東京都", first);
        string show = Game.Do("click CharacterButton", "wait 0.2", "show");
        Assert.Contains("Number2 \"該当キャラ\\n3名\"", show);
        Assert.Matches(@"CharacterButton \[Tokyo[123]\]", Game.Line(show, "CharacterButton"));

        // Face up, the card changes with the question: a prefecture with no character shows Back.
        show = Game.Do("click " + first, "wait 0.2", "show");
        Assert.Contains("CharacterButton [Back]", show);
        Assert.Contains("Number2 \"該当キャラ\\n0名\"", show);

        // A second click turns the card face down, so it shows Back and Number1 is gone.
        show = Game.Do("click CharacterButton", "wait 0.2", "show");
        Assert.Contains("CharacterButton [Back]", show);
        Assert.DoesNotContain("Number1", show);
    }

    [Fact]
    public void FortySevenAnswersShowTheRateAndPayTenPointsACorrectOne()
    {
        Open();
        // 44 right: past 40, yet not all, so the best image shows without Mission8.
        Assert.Equal(44, PlayAll(q => q % 16 != 3));
        string show = Game.Do("show");
        Assert.Contains("ClearText1 \"正解率\"", show);
        Assert.Contains("ClearText2 \"44 / 47\"", show);
        Assert.Contains("ClearObject1 [ClearTime0]", show);
        Assert.NotNull(Game.Line(show, "ClearAnimation1"));
        Assert.Equal(440, PlayerPrefs.GetInt("Point1"));
        Assert.Equal(44f, PlayerPrefs.GetFloat("BestTime8"));
        Assert.False(PlayerPrefs.HasKey("Mission8"));
    }

    [Fact]
    public void AllRightEarnsMission8AndALowReplayKeepsTheBest()
    {
        Open();
        // All 47 right pays 470 points, saves Mission8 and sets a best of 47.
        Assert.Equal(47, PlayAll(q => true));
        string show = Game.Do("show");
        Assert.Contains("ClearText2 \"47 / 47\"", show);
        Assert.Equal(1, PlayerPrefs.GetInt("Mission8"));
        Assert.Equal(47f, PlayerPrefs.GetFloat("BestTime8"));

        Assert.Contains("questionCounterText \"1 / 47\"", Game.Do("click Replay", "wait 1", "show"));
        // The replay answers q 0 to 9 right. Those 10 add 100 points (470 + 100 = 570), and the
        // panel shows ClearTime1 without ClearAnimation1 while the best of 47 stays.
        Assert.Equal(10, PlayAll(q => q < 10));
        show = Game.Do("show");
        Assert.Contains("ClearText2 \"10 / 47\"", show);
        Assert.Contains("ClearObject1 [ClearTime1]", show);
        Assert.Null(Game.Line(show, "ClearAnimation1"));
        Assert.Equal(47f, PlayerPrefs.GetFloat("BestTime8"));
        Assert.Equal(570, PlayerPrefs.GetInt("Point1"));
    }

    [Fact]
    public void Mission800PaysAThousandOnlyOnce()
    {
        Open();
        // The first click pays 1000, saves Mission800 as 1 and plays sound 8. The second plays
        // sound 6 and pays nothing.
        Game.Do("click Mission800");
        Assert.Equal(1000, PlayerPrefs.GetInt("Point1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Mission800"));
        Assert.True(Game.Sound(8));
        Assert.False(Game.Sound(6));
        Game.Do("click Mission800");
        Assert.Equal(1000, PlayerPrefs.GetInt("Point1"));
        Assert.True(Game.Sound(6));

        // Back at the title and in again, the mission stays paid.
        Game.Do("click MenuON", "click RETURN", "wait 1", "click Play8", "wait 1", "click Mission800");
        // The scene check shows that the path back through the title reached the quiz again before
        // the third click.
        Assert.Equal("Play_8", Engine.SceneName);
        Assert.Equal(1000, PlayerPrefs.GetInt("Point1"));
    }

    static string Open(int seed = 1)
    {
        Game.Start(seed);
        return Game.Do("click FadeOutTitle", "wait 1", "click Play8", "wait 1", "show");
    }

    /// <summary>Answers every question left, right where the rule says so; checks each question's
    /// choices and that no prefecture is asked twice. Returns the number answered right.</summary>
    static int PlayAll(Func<int, bool> answerRight)
    {
        var asked = new HashSet<string>();
        int right = 0;
        for (int q = 0; q < 47; q++)
        {
            // Each pass reads the current question from a fresh show.
            string show = Game.Do("show");
            string name = Asked(show);
            string[] choices = Choices(show);
            Assert.Equal(4, choices.Distinct().Count());
            Assert.Contains(name, choices);
            // HashSet.Add returns false for a name already seen, which fails the test with the
            // repeated name.
            Assert.True(asked.Add(name), name + " asked twice");
            // A right answer advances on its own. A wrong one clicks the first choice other than
            // the asked name and then needs the overlay click, as the wrong-answer test shows.
            if (answerRight(q))
            {
                Game.Do("click " + name, "wait 0.1");
                right++;
            }
            else Game.Do("click " + choices.First(c => c != name), "wait 0.1", "click nextButtonOverlay");
        }
        return right;
    }

    /// <summary>The name of the one prefecture shown at full brightness.</summary>
    static string Asked(string show)
    {
        // Assert.Single fails unless exactly one line matches, and returns that line.
        string line = Assert.Single(show.Split('\n'), l => l.Contains("prefectureImages[") && !l.Contains("rgba"));
        // Takes the text after " [" and drops the closing bracket, so a line ending " [東京都]" gives
        // 東京都.
        return line.Substring(line.IndexOf(" [") + 2).TrimEnd(']');
    }

    /// <summary>
    /// Reads buttonTexts[0] to [3] in order, so an index into the array is also the button index
    /// used by the marks.
    /// </summary>
    static string[] Choices(string show) =>
        Enumerable.Range(0, 4).Select(i => Game.Text(show, "buttonTexts[" + i + "]")).ToArray();

    static RectTransform Map() => UnityEngine.Object.FindObjectOfType<Play_8>().mapRect;
}
