using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Blackjack: the bet panel (faded out by Fade_1 once the bet is placed), the two hands,
    /// their values and the hit, stand, double down and split buttons.</summary>
    public static void Play_7()
    {
        Play_7 play = Add<Play_7>("Play_7");

        GameObject bet = Obj("Bet1");
        bet.AddComponent<CanvasGroup>();
        bet.AddComponent<Fade_1>();
        // Bet1 is a [SerializeField] private field: set by reflection, as Unity's serializer does.
        typeof(Play_7).GetField("Bet1", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(play, bet);
        play.playerPointsText = Text("playerPointsText", bet.transform);
        play.currentBetText = Text("currentBetText", bet.transform);
        play.increaseBetButton = Btn("increaseBetButton", bet.transform, null, Art("Increase"));
        Hold(play.increaseBetButton, play.OnButtonPressDown1, play.OnButtonPressUp);
        play.decreaseBetButton = Btn("decreaseBetButton", bet.transform, null, Art("Decrease"));
        Hold(play.decreaseBetButton, play.OnButtonPressDown2, play.OnButtonPressUp);
        play.placeBetButton = Btn("placeBetButton", bet.transform, null, Art("PlaceBet"));

        play.playerHandArea = Img("playerHandArea", null).gameObject;
        play.opponentHandArea = Img("opponentHandArea", null).gameObject;
        play.playerHandValueText = Text("playerHandValueText", null);
        play.dealerHandValueText = Text("dealerHandValueText", null);
        play.cardPrefab = Engine.Prefab(Img("cardPrefab", null).gameObject);

        play.hitButton = Btn("hitButton", null, null, Art("Hit"));
        play.standButton = Btn("standButton", null, null, Art("Stand"));
        play.doubleDownButton = Btn("doubleDownButton", null, null, Art("DoubleDown"));
        play.splitButton = Btn("splitButton", null, null, Art("Split"));

        play.StartButton1 = Btn("GameStart", null, play.GameStart, Art("GameStart")).gameObject;
    }
}
