/*
 * Buys card packs in Shop_1 and checks the price and money texts, the pack-opening animation, the
 * card saved to PlayerPrefs and the missions it sets. It also checks how Collection_1 shows the
 * owned cards. Most tests seed Game.Start and set Point1 directly, which fixes the pack's card and
 * whether the sale appears. EarnPoints instead earns 1000 points through Play_8 and ends back at
 * the title.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopCollectionTests
{
    [Fact]
    public void NoPointsBuyNothingButTheRefusalSound()
    {
        Game.Start();
        string show = Game.Do("wait 1", "click Shop", "wait 1", "show");
        Assert.StartsWith("scene Shop_1\n", show);
        Assert.Contains("priceText \"1パック ¥150\"", show);
        Assert.Contains("moneyText \"所持金 ¥0\"", show);
        Assert.Equal("  Puck[0] [HeartPack]", Game.Line(show, "Puck[0]"));

        // With 0 points the click changes nothing in the output and plays sound 6 but not 8. It
        // saves neither Point1 nor a Heart key.
        Assert.Equal(show, Game.Do("click Puck[0]", "wait 0.3", "show"));
        Assert.True(Game.Sound(6));
        Assert.False(Game.Sound(8));
        Assert.False(PlayerPrefs.HasKey("Point1"));
        Assert.DoesNotContain("Heart", Game.Do("prefs"));
    }

    [Fact]
    public void EarnedPointsBuyAHeartPackThatOpensOntoAnOwnedCardTheGalleryZooms()
    {
        EarnPoints();
        // One pack at 150 takes 1000 points to 850 and shows Buy1 with the pack top.
        Game.Do("click Shop", "wait 1", "click Puck[0]", "wait 0.3");
        Assert.Contains("moneyText \"所持金 ¥850\"", Game.Do("show"));
        Assert.Contains("alpha 1", Game.Do("show Buy1"));
        Assert.Contains("sprite [HeartPackTop]", Game.Do("show TopPart"));

        // The first FadeOutBuy1 splits the pack, moving the top up 100 and the bottom down 100. It
        // fades the pack clone out and shows the drawn card, saved as a single Heart or Joker key
        // with value 1.
        Game.Do("click FadeOutBuy1", "wait 0.5");
        Assert.Contains("anchoredPosition (0, 100)", Game.Do("show TopPart"));
        Assert.Contains("anchoredPosition (0, -100)", Game.Do("show BottomPart"));
        Assert.Contains("alpha 0", Game.Do("show cardPackPrefabs[0](Clone)"));
        string card = Object.FindObjectOfType<Shop_1>().Card1.GetComponent<Image>().sprite.name;
        Assert.Matches("^(ハート|ジョーカー)", card);
        Assert.Contains("Card1 [" + card + "]", Game.Do("show"));
        string[] owned = Game.Do("prefs").Split('\n').Where(l => l.StartsWith("Heart") || l.StartsWith("Joker")).ToArray();
        Assert.Single(owned);
        Assert.EndsWith(" 1", owned[0]);

        // A second FadeOutBuy1 closes Buy1.
        Game.Do("click FadeOutBuy1", "wait 0.3");
        Assert.Contains("active False", Game.Do("show Buy1"));

        string show = Game.Do("click MenuON", "click RETURN", "wait 1", "click Collection", "wait 1", "show");
        Assert.StartsWith("scene Collection_1\n", show);
        string[] cards = show.Split('\n').Where(l => l.StartsWith("Card")).ToArray();
        // There are 54 card slots, and unowned ones end in rgba(26,26,26,255), as Card4[12] does.
        Assert.Equal(54, cards.Length);
        Assert.Equal("Card4[12] [クローバー１３] rgba(26,26,26,255)", Game.Line(show, "Card4[12]"));
        // Splitting on '[' and ']' puts the sprite name at index 3. For example "Card4[12]
        // [クローバー１３] rgba(...)" gives "Card4", "12", " ", "クローバー１３". Only the bought card is left
        // undarkened.
        Assert.Equal(new[] { card }, cards.Where(l => !l.EndsWith("rgba(26,26,26,255)")).Select(l => l.Split('[', ']')[3]));

        Assert.Contains("sprite [" + card + "]", Game.Do("click " + card, "wait 0.3", "show ZoomCard2"));
        Assert.Contains("alpha 1", Game.Do("show ZoomCard1"));
        // OFF hides the zoom, and clicking the unowned Card4[12] does not open it.
        Assert.Contains("active False", Game.Do("click OFF", "wait 0.3", "show ZoomCard1"));
        Assert.Contains("active False", Game.Do("click Card4[12]", "wait 0.3", "show ZoomCard1"));
    }

    [Fact]
    public void TheSaleHalvesThePriceAndSetsMission700()
    {
        // Seed 63 gives the half-price sale, 75 instead of 150, and Mission700 is saved on
        // entering the shop.
        Game.Start(63);
        PlayerPrefs.SetInt("Point1", 75);
        Assert.Contains("priceText \"半額セール ¥75\"", Game.Do("wait 1", "click Shop", "wait 1", "show"));
        Assert.Equal(1, PlayerPrefs.GetInt("Mission700"));
        Assert.Contains("moneyText \"所持金 ¥0\"", Game.Do("click Puck[2]", "wait 0.3", "show"));
        // The default of -1 tells a Point1 of 0 apart from a missing key.
        Assert.Equal(0, PlayerPrefs.GetInt("Point1", -1));
        Assert.Contains("active True", Game.Do("show Buy1"));
    }

    [Fact]
    public void TheLastCardOfASuitSetsItsMissionAndOnlyFullSuitsCount()
    {
        Game.Start(1);
        PlayerPrefs.SetInt("Point1", 150);
        // Every card key is saved except Spade12 and Clover5, so only Spade and Clover are
        // incomplete.
        foreach (string suit in new[] { "Heart", "Diamond", "Spade", "Clover" })
            for (int i = 0; i < 13; i++)
                if (suit + i != "Spade12" && suit + i != "Clover5") PlayerPrefs.SetInt(suit + i, 1);

        // Seed 1 makes Puck[3] give クローバー６, saved as Clover5, so the key index is one below the
        // card number. After the purchase Mission100, 200 and 400 are 1, while Mission300 stays
        // unset with Spade12 still missing.
        Game.Do("wait 1", "click Shop", "wait 1", "click Puck[3]", "click FadeOutBuy1", "wait 0.5");
        Assert.Contains("Card1 [クローバー６]", Game.Do("show"));
        Assert.Equal(1, PlayerPrefs.GetInt("Clover5"));
        Assert.Equal(1, PlayerPrefs.GetInt("Mission100"));
        Assert.Equal(1, PlayerPrefs.GetInt("Mission200"));
        Assert.False(PlayerPrefs.HasKey("Mission300"));
        Assert.Equal(1, PlayerPrefs.GetInt("Mission400"));
    }

    [Fact]
    public void AJokerReplacesThePacksSuitSetsMission500AndZoomsInTheGallery()
    {
        // Seed 35 makes the Heart pack give ジョーカーA. It is saved as Joker0 together with
        // Mission500, and no Heart key is written.
        Game.Start(35);
        PlayerPrefs.SetInt("Point1", 150);
        Game.Do("wait 1", "click Shop", "wait 1", "click Puck[0]", "click FadeOutBuy1", "wait 0.5");
        Assert.Contains("Card1 [ジョーカーA]", Game.Do("show"));
        string prefs = Game.Do("prefs");
        Assert.Contains("Joker0 1\n", prefs);
        Assert.Contains("Mission500 1\n", prefs);
        Assert.DoesNotContain("Heart", prefs);

        string show = Game.Do("click FadeOutBuy1", "wait 0.3", "click MenuON", "click RETURN", "wait 1", "click Collection", "wait 1", "show");
        // Jokers sit in the row named Card5 and zoom like any owned card.
        Assert.Equal("Card5[0] [ジョーカーA]", Game.Line(show, "Card5[0]"));
        Assert.Contains("sprite [ジョーカーA]", Game.Do("click Card5[0]", "wait 0.3", "show ZoomCard2"));
    }

    /// <summary>A fresh start that earns 1000 points through Play_8's Mission800 bonus, back at the title.</summary>
    static void EarnPoints()
    {
        Game.Start();
        Game.Do("click Play8", "wait 1", "click Mission800", "click MenuON", "click RETURN", "wait 1");
    }
}
