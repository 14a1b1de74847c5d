/*
 * Drives the Play_7 card scene through Game.Do's text commands and checks bets, hands and payouts
 * from the "show" output, the saved PlayerPrefs and which sounds played. Most tests reach the
 * table through OpenWithPoints, which earns 1000 points in Play_8 and then reseeds Random, so the
 * deal depends only on the seed. Round adds the default bet of 100 on top of that. Cards reads the
 * sprite names of the dealt card images straight from the scene's hand areas, and Bet reads the
 * bet text, so both must run while Play_7 is loaded.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Play7Tests
{
    [Fact]
    public void WithNoPointsTheBetIsZeroAndPlacingItOnlySoundsTheRefusal()
    {
        Game.Start();
        string show = Game.Do("click Play7", "wait 1", "show");
        Assert.StartsWith("scene Play_7\n", show);
        Assert.Equal("  currentBetText \"0\"", Game.Line(show, "currentBetText"));

        // Without saved points the bet starts at 0. Placing it plays sound 6 but not 22, deals the
        // player no card and leaves the place button shown.
        Game.Do("click placeBetButton", "wait 0.5");
        Assert.True(Game.Sound(6));
        Assert.False(Game.Sound(22));
        Assert.Empty(Cards(true));
        Assert.NotNull(Game.Line(Game.Do("show"), "placeBetButton"));
    }

    [Fact]
    public void EarnedPointsAreBetAndAStandThatBeatsTheDealerPaysTwiceTheBet()
    {
        // Worked trace: 1000 points and a default bet of 100. Placing it leaves 900, and the
        // player's 12 and ace make 21 against the dealer's 5. The dealer draws to 17, and the win
        // pays 2 × 100 = 200, giving 1100. BestTime7 records the 200 and Mission7 stays 0.
        OpenWithPoints(33);
        string show = Game.Do("show");
        Assert.Contains("playerPointsText \"1000\"", show);
        Assert.Contains("currentBetText \"100\"", show);
        // One increase or decrease step moves the bet by 100.
        Assert.Contains("\"200\"", Game.Do("click increaseBetButton", "wait 0.2", "show currentBetText"));
        Assert.Contains("\"100\"", Game.Do("click decreaseBetButton", "wait 0.2", "show currentBetText"));

        show = Game.Do("click placeBetButton", "wait 0.5", "show");
        Assert.Equal(900, PlayerPrefs.GetInt("Point1"));
        Assert.Contains("active False", Game.Do("show Bet1"));
        Assert.Equal(new[] { "ハート１２", "ダイヤ１" }, Cards(true));
        Assert.Equal(new[] { "ハート５" }, Cards(false));
        Assert.Equal("21", Game.Text(show, "playerHandValueText"));
        Assert.Equal("5", Game.Text(show, "dealerHandValueText"));

        show = Game.Do("click standButton", "wait 5", "show");
        Assert.Equal(3, Cards(false).Length);
        Assert.Equal("17", Game.Text(show, "dealerHandValueText"));
        Assert.Equal("獲得賞金", Game.Text(show, "ClearText1"));
        Assert.Equal("200円", Game.Text(show, "ClearText2"));
        Assert.Equal(1100, PlayerPrefs.GetInt("Point1"));
        Assert.Equal(200f, PlayerPrefs.GetFloat("BestTime7"));
        Assert.Equal(0, PlayerPrefs.GetInt("Mission7"));
    }

    [Fact]
    public void BetStaysFromOneHundredToThePointsAndRepeatsWhileHeld()
    {
        OpenWithPoints(1);
        // At the floor of 100 a decrease leaves the bet unchanged and plays sound 6.
        Game.Do("click decreaseBetButton", "wait 0.2");
        Assert.Equal("100", Bet());
        Assert.True(Game.Sound(6));

        // Holding for one second repeats the increase several times, so only a range is checked.
        // The value must then stay put after release, which shows the repeat ends with the button.
        Game.Do("down increaseBetButton", "wait 1", "up increaseBetButton");
        int held = int.Parse(Bet());
        Assert.InRange(held, 300, 900);
        Game.Do("wait 1");
        Assert.Equal(held.ToString(), Bet());

        // Three seconds of holding reaches the ceiling, which is the 1000 points held, and holding
        // decrease returns to the floor of 100.
        Game.Do("down increaseBetButton", "wait 3", "up increaseBetButton", "wait 0.2");
        Assert.Equal("1000", Bet());
        Game.Do("down decreaseBetButton", "wait 3", "up decreaseBetButton", "wait 0.2");
        Assert.Equal("100", Bet());
    }

    [Fact]
    public void AHitOverTwentyOneLosesAtOnceWithoutTheDealer()
    {
        // The hit takes the hand to 29, so the round ends as a loss at once. The dealer keeps one
        // card and the 100 bet stays lost, leaving 900.
        string show = Round(31, "click hitButton", "wait 1", "show");
        Assert.Equal(3, Cards(true).Length);
        Assert.Equal("29", Game.Text(show, "playerHandValueText"));
        Assert.Single(Cards(false));
        Assert.Equal("損失額", Game.Text(show, "ClearText1"));
        Assert.Equal("100円", Game.Text(show, "ClearText2"));
        Assert.Equal(900, PlayerPrefs.GetInt("Point1"));
    }

    [Fact]
    public void AcesCountElevenUntilTheHandWouldGoOverTwentyOne()
    {
        // With seed 13 an ace counted as 11 gives 18. After the hit that ace drops to 1, so the
        // hand reads 13 instead of going over 21.
        Assert.Equal("18", Game.Text(Round(13, "show"), "playerHandValueText"));
        Assert.Equal("13", Game.Text(Game.Do("click hitButton", "wait 0.5", "show"), "playerHandValueText"));
    }

    [Fact]
    public void TheDealerDrawsBelowSeventeenAndStandsOnAnySeventeen()
    {
        // With seed 34 the dealer draws three more cards to 19 and beats the player. With seed 8 a
        // 6 and an ace make 17, and the dealer stands on two cards.
        string show = Round(34, "click standButton", "wait 6", "show");
        Assert.Equal(5, Cards(false).Length);
        Assert.Equal("19", Game.Text(show, "dealerHandValueText"));
        Assert.Equal("損失額", Game.Text(show, "ClearText1"));
        Assert.Equal(900, PlayerPrefs.GetInt("Point1"));

        show = Round(8, "click standButton", "wait 5", "show");
        Assert.Equal(new[] { "スペード６", "スペード１" }, Cards(false));
        Assert.Equal("17", Game.Text(show, "dealerHandValueText"));
        Assert.Equal("獲得賞金", Game.Text(show, "ClearText1"));
    }

    [Fact]
    public void APushReturnsTheBet()
    {
        // Both hands are at 20, so the bet of 100 comes back and the points return from 900 to
        // 1000.
        string show = Round(56, "click standButton", "wait 5", "show");
        Assert.Equal("20", Game.Text(show, "playerHandValueText"));
        Assert.Equal("20", Game.Text(show, "dealerHandValueText"));
        Assert.Equal("賭け金が返金されました", Game.Text(show, "ClearText1"));
        Assert.Equal("100円", Game.Text(show, "ClearText2"));
        Assert.Equal(1000, PlayerPrefs.GetInt("Point1"));
    }

    [Fact]
    public void DoubleDownTakesASecondStakeDealsOneCardAndPlaysTheDealer()
    {
        OpenWithPoints(2);
        // Four steps take the bet from 100 to 500. Placing it leaves 500 points, and the double
        // down takes those 500 as well, so the points reach 0 and the bet 1000.
        for (int i = 0; i < 4; i++) Game.Do("click increaseBetButton", "wait 0.2");
        Game.Do("click placeBetButton", "wait 0.5", "click doubleDownButton", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("Point1"));
        Assert.Equal("1000", Bet());

        // The double down's single card makes three, and the later hit click adds none. The
        // player's 21 beats 18 and pays 2 × 1000 = 2000, which also sets BestTime7 and, unlike the
        // 200 win, Mission7.
        string show = Game.Do("wait 5", "click hitButton", "wait 0.5", "show");
        Assert.Equal(3, Cards(true).Length);
        Assert.Equal("21", Game.Text(show, "playerHandValueText"));
        Assert.Equal("18", Game.Text(show, "dealerHandValueText"));
        Assert.Equal("2000円", Game.Text(show, "ClearText2"));
        Assert.Equal(2000, PlayerPrefs.GetInt("Point1"));
        Assert.Equal(2000f, PlayerPrefs.GetFloat("BestTime7"));
        Assert.Equal(1, PlayerPrefs.GetInt("Mission7"));
    }

    [Fact]
    public void DoubleDownAndSplitAreRefusedWhenThePointsLeftDoNotCoverTheBet()
    {
        OpenWithPoints(21);
        // Five steps make the bet 600. After placing it 400 points remain, too few for a second
        // 600 stake, so the double down plays sound 6 and the split changes nothing.
        for (int i = 0; i < 5; i++) Game.Do("click increaseBetButton", "wait 0.2");
        Game.Do("click placeBetButton", "wait 0.5", "click doubleDownButton", "wait 0.1");
        Assert.True(Game.Sound(6));
        Game.Do("click splitButton", "wait 0.5");
        Assert.Equal(400, PlayerPrefs.GetInt("Point1"));
        Assert.Equal("600", Bet());
        Assert.Equal(2, Cards(true).Length);
        Assert.Single(Cards(false));
    }

    [Fact]
    public void SplitWorksOnlyOnTwoCardsOfEqualValue()
    {
        // Seed 1's two player cards differ in value, so the split is ignored and the points stay
        // at 900.
        Round(1, "click splitButton", "wait 0.5");
        Assert.Equal(2, Cards(true).Length);
        Assert.Equal(900, PlayerPrefs.GetInt("Point1"));

        // Seed 21 deals a pair. The split keeps one card, worth 10, in the shown hand, takes a
        // second 100 stake (800 left) and shows the bet as 200.
        string show = Round(21, "click splitButton", "wait 0.5", "show");
        Assert.Equal(new[] { "ダイヤ１１" }, Cards(true));
        Assert.Equal("10", Game.Text(show, "playerHandValueText"));
        Assert.Equal(800, PlayerPrefs.GetInt("Point1"));
        Assert.Equal("200", Bet());
    }

    /// <summary>A fresh start, 1000 points earned through Play_8's Mission800 bonus, then Play_7;
    /// the deal then follows the seed, whatever was drawn on the way.</summary>
    static void OpenWithPoints(int seed)
    {
        Game.Start(seed);
        Game.Do("click Play8", "wait 1", "click Mission800", "click MenuON", "click RETURN", "wait 1", "click Play7", "wait 1");
        Random.InitState(seed);
    }

    /// <summary>With points, bets 100 and runs the commands; returns what they print.</summary>
    static string Round(int seed, params string[] commands)
    {
        OpenWithPoints(seed);
        // The bet is placed before the caller's commands, so each round starts with 900 points
        // left, two player cards and one dealer card.
        return Game.Do(new[] { "click placeBetButton", "wait 0.5" }.Concat(commands).ToArray());
    }

    static string[] Cards(bool player)
    {
        Play_7 play = Object.FindObjectOfType<Play_7>();
        GameObject area = player ? play.playerHandArea : play.opponentHandArea;
        // GetComponentsInChildren also searches the area object itself and lists its Image first.
        // Skip(1) drops that one so only the card images are named, in child order.
        return area.GetComponentsInChildren<Image>().Skip(1).Select(i => i.sprite.name).ToArray();
    }

    static string Bet() => Object.FindObjectOfType<Play_7>().currentBetText.text;
}
