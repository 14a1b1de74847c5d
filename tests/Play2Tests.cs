/*
 * Plays the Play_2 card game as the human at seat 1 through Game's typed commands, while seats 2
 * to 4 take their turns as time passes. It checks legal and illegal plays, the joker's suit
 * choice, the effects of 11, 12 and 13, passing over an empty seat, and the points, win count and
 * mission saved at the end. Faces come from show lines: CardPrefab1 objects are the human's hand,
 * CardPrefab0 the pile, and each face is a suit followed by a number part. Turn, the last played
 * suit and number, hand counts and the reverse flag are read from Play_2's static fields.
 * PlayUntil, AwaitTurn and Legal form a simple player that plays the first legal card or draws,
 * which the tests use to reach a wanted state from a fixed seed.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class Play2Tests
{
    [Fact]
    public void ThreeWinsPayAThousandEachCountInBestTime2AndTheThirdSetsTheMission()
    {
        // With seed 17 this simple player wins all three games the loop below plays.
        string show = Open(17);
        Assert.StartsWith("scene Play_2\n", show);
        Assert.Equal(7, Hand().Length);
        foreach (string seat in new[] { "CardPrefab2(Clone)", "CardPrefab3(Clone)", "CardPrefab4(Clone)" })
            Assert.Equal(Enumerable.Repeat("Back", 7), Faces(seat));
        string pile = Faces("CardPrefab0(Clone)").Single();
        // The pile's suit and number are echoed in ColorsPlace1 and Text2.
        Assert.Contains("ColorsPlace1 [" + Suit(pile) + "]", show);
        Assert.Contains("Text2 \"" + Number(pile) + "\"", show);

        string card = Hand()[0];
        // Hovering a hand card with enter shows its suit and number in SelectedColor1 and Text1.
        show = Game.Do("enter " + card, "show");
        Assert.Contains("SelectedColor1 [" + Suit(card) + "]", show);
        Assert.Contains("Text1 \"" + Number(card) + "\"", show);

        Game.Do("exit " + card, "click GameStart", "wait 0.5");
        for (int win = 1; win <= 3; win++)
        {
            Assert.Equal("１位", PlayUntil(() => false));
            Assert.Equal(1000 * win, PlayerPrefs.GetInt("Point1"));
            // BestTime2 holds the number of wins, not a time: 1, 2, then 3.
            Assert.Equal(win, PlayerPrefs.GetFloat("BestTime2"));
            // Mission2 stays 0 until the third win sets it to 1.
            Assert.Equal(win == 3 ? 1 : 0, PlayerPrefs.GetInt("Mission2"));
            Game.Do("click Replay", "wait 1.5");
        }
    }

    [Fact]
    public void AnIllegalCardStaysInHandALegalOneLandsAfterATenthThenTheSeatsPlayInTurn()
    {
        Open(1);
        string[] hand = Hand();
        string pile = Faces("CardPrefab0(Clone)").Single();
        // An illegal card leaves both the hand and the turn unchanged.
        Game.Do("click " + hand.First(f => !Legal(f)), "wait 0.5");
        Assert.Equal(hand, Hand());
        Assert.Equal(1, Play_2.Turn);

        string card = hand.First(Legal);
        // hovered shares neither suit nor number with the played card, so hovering it during the
        // play cannot be mistaken for the card that lands.
        string hovered = hand.First(f => Suit(f) != Suit(card) && Number(f) != Number(card));
        Game.Do("click " + card, "enter " + hovered);
        // Straight after the click the pile still holds only its first card; the played card lands
        // within the next 0.1 seconds.
        Assert.Equal(new[] { pile }, Faces("CardPrefab0(Clone)"));
        Game.Do("wait 0.1");
        Assert.Equal(new[] { pile, card }, Faces("CardPrefab0(Clone)"));
        // The two last-played fields join back into exactly the face just played.
        Assert.Equal(card, Play_2.lastPlayedCardMark + Play_2.lastPlayedCardNumber);
        Assert.Equal(6, Hand().Length);
        Assert.Equal(2, Play_2.Turn);
        Game.Do("wait 1.2");
        Assert.Equal(3, Play_2.Turn);
        // While a computer seat plays, the first card of the human's hand is drawn in grey.
        Assert.Contains("rgba(128,128,128,255)", Game.Line(Game.Do("show"), "CardPrefab1(Clone)"));
        AwaitTurn();

        int held = Hand().Length;
        // Drawing adds one card and ends the human's turn, passing it to seat 2.
        Game.Do("click Draw");
        Assert.Equal(held + 1, Hand().Length);
        Assert.Equal(2, Play_2.Turn);
    }

    [Fact]
    public void AJokerAsksForASuitAndTheChosenSuitRulesTheNextSeat()
    {
        Open(2);
        PlayUntil(() => Hand().Any(f => f.StartsWith("ジョーカー")));
        string joker = Hand().First(f => f.StartsWith("ジョーカー"));
        // After a joker the Heart choice appears, and the turn stays with seat 1 until a suit is
        // picked.
        string show = Game.Do("click " + joker, "wait 0.2", "show");
        Assert.NotNull(Game.Line(show, "Heart"));
        Assert.Equal(1, Play_2.Turn);

        show = Game.Do("click Heart", "show");
        Assert.Null(Game.Line(show, "Heart"));
        Assert.Contains("ColorsPlace1 [ハート]", show);
        // The pile then shows the chosen suit with an empty number, and the next seat either
        // follows with a heart or joker, or draws one card, which leaves the joker on top.
        Assert.Contains("Text2 \"\"", show);
        int next = Play_2.Turn, held = Count(next);
        Assert.NotEqual(1, next);
        while (Play_2.Turn == next) Game.Do("wait 0.1");
        string top = Faces("CardPrefab0(Clone)").Last();
        Assert.True(top == joker ? Count(next) == held + 1 : Regex.IsMatch(top, "^(ハート|ジョーカー)"), top);
    }

    [Theory]
    [InlineData("１１")]
    [InlineData("１２")]
    [InlineData("１３")]
    public void ElevenSkipsTheNextSeatTwelveReversesTheOrderThirteenMakesItDraw(string number)
    {
        Open(6);
        // Waits for a legal card with that number while all three other seats still hold cards, so
        // none is passed over for being empty.
        PlayUntil(() => Hand().Any(f => f.EndsWith(number) && Legal(f)) && Count(2) * Count(3) * Count(4) > 0);
        bool reversed = Play_2.Reverse0;
        // next is the seat after the human: 2 in normal order, 4 when reversed.
        int next = reversed ? 4 : 2, held = Count(next);
        Game.Do("click " + Hand().First(f => f.EndsWith(number) && Legal(f)), "wait 0.2");
        if (number == "１１")
        {
            // 11 skips next and hands the turn to seat 3; the skipped seat plays nothing, so its
            // count is unchanged when the human's turn returns.
            Assert.Equal(3, Play_2.Turn);
            AwaitTurn();
            Assert.Equal(held, Count(next));
        }
        else if (number == "１２")
        {
            Assert.Equal(!reversed, Play_2.Reverse0);
            Assert.Equal(reversed ? 2 : 4, Play_2.Turn);
            // 12 flips the order and the turn goes the other way, and 0.3 seconds later the
            // Reverse1 image is flipped vertically.
            Assert.Contains("localScale (1, -1, 1)", Game.Do("wait 0.3", "show Reverse1"));
        }
        else
        {
            // 13 keeps the turn order but makes the next seat take one card.
            Assert.Equal(next, Play_2.Turn);
            Assert.Equal(held + 1, Count(next));
        }
    }

    [Theory]
    [InlineData(18, "２位", 500)]
    [InlineData(2, "３位", 300)]
    [InlineData(3, "４位", 100)]
    public void ASeatWithNoCardsIsPassedOverAndThePlacingCountsTheSeatsOut(int seed, string placing, int points)
    {
        Open(seed);
        // The seed decides which placing the human reaches; play goes on until some computer seat
        // has emptied its hand.
        PlayUntil(() => new[] { 2, 3, 4 }.Any(seat => Count(seat) == 0));
        int empty = new[] { 2, 3, 4 }.First(seat => Count(seat) == 0);
        string face = Hand().FirstOrDefault(Legal);
        Game.Do(face != null ? "click " + face : "click Draw", "wait 0.2");
        // For up to 600 zero-length waits until the human's turn comes back, the empty seat must
        // never get the turn.
        for (int frame = 0; frame < 600 && Play_2.Turn != 1; frame++)
        {
            Assert.NotEqual(empty, Play_2.Turn);
            Game.Do("wait 0");
        }
        Assert.Equal(0, Count(empty));

        Assert.Equal(placing, PlayUntil(() => false));
        // Second, third and fourth place pay 500, 300 and 100 points, and with no win BestTime2
        // stays 0.
        Assert.Equal(points, PlayerPrefs.GetInt("Point1"));
        Assert.Equal(0, PlayerPrefs.GetFloat("BestTime2"));
    }

    static string Open(int seed)
    {
        Game.Start(seed);
        return Game.Do("click Play2", "wait 1", "show");
    }

    static string[] Hand() => Faces("CardPrefab1(Clone)");

    /// <summary>
    /// Each show line whose trimmed start is the name gives the text inside its first brackets.
    /// </summary>
    static string[] Faces(string name) =>
        Game.Do("show").Split('\n').Where(l => l.TrimStart().StartsWith(name + " ")).Select(l => l.Split('[', ']')[1]).ToArray();

    /// <summary>
    /// The suit is the shortest prefix before a trailing run of digits, or A or B; .NET's \d also
    /// matches the full-width digits in the faces, so ハート１１ splits into ハート and １１.
    /// </summary>
    static string Suit(string face) => Regex.Match(face, @"^(.+?)(\d+|A|B)$").Groups[1].Value;

    static string Number(string face) => face.Substring(Suit(face).Length);

    /// <summary>
    /// Seats 2, 3 and 4 map to HandCount2, HandCount3 and HandCount4.
    /// </summary>
    static int Count(int seat) => new[] { Play_2.HandCount2, Play_2.HandCount3, Play_2.HandCount4 }[seat - 2];

    /// <summary>
    /// Null while no ClearText2 line is shown, which AwaitTurn and PlayUntil take as the game still
    /// running.
    /// </summary>
    static string Placing() => Game.Text(Game.Do("show"), "ClearText2");

    /// <summary>Whether a card may go on the pile: same suit or number, or a joker on either side.</summary>
    static bool Legal(string face)
    {
        string suit = Suit(face);
        return new[] { suit, Play_2.lastPlayedCardMark }.Contains("ジョーカー")
            || suit == Play_2.lastPlayedCardMark || Number(face) == Play_2.lastPlayedCardNumber;
    }

    /// <summary>Waits until the human may act again or the game is over.</summary>
    static void AwaitTurn()
    {
        // At most 40 waits of 0.25 seconds, ten seconds of game time; it stops early at a placing,
        // or once it is seat 1's turn and UI_1.Button1 is set.
        for (int i = 0; i < 40 && Placing() == null && (Play_2.Turn != 1 || !UI_1.Button1); i++) Game.Do("wait 0.25");
    }

    /// <summary>Plays the first legal card in hand, or draws, choosing hearts for a joker, until the
    /// game ends (returns the placing) or the stop condition holds at the human's turn.</summary>
    static string PlayUntil(Func<bool> stop)
    {
        for (int turn = 0; turn < 300; turn++)
        {
            AwaitTurn();
            // The stop condition is checked only when the human may act, so each state is judged
            // at the start of the human's turn.
            if (Placing() != null || stop()) return Placing();
            string face = Hand().FirstOrDefault(Legal);
            Game.Do(face != null ? "click " + face : "click Draw", "wait 0.2");
            // A joker opens ColorChange10, and hearts are always chosen so that play goes on.
            if (Play_2.ColorChange10.activeSelf) Game.Do("click Heart", "wait 0.2");
        }
        // After 300 turns without an end, the result is whatever ClearText2 shows, null if it is
        // absent.
        return Placing();
    }
}
