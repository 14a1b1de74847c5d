/*
 * Builds the shopping scene under one canvas: five item buttons, each holding its price label and
 * discount sticker; labels for the set amount, basket, timer and stage count; the basket, hint and
 * answer controls; the start button; and a black fade that starts opaque. The four sticker sprites
 * and the NORMAL1 and HARD1 art are given as plain sprite fields.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The shopping sums scene (codes 5 and 6): five items, their price labels and
    /// discount stickers, the basket and answer buttons, the result panel, the fade and the hint.</summary>
    public static void Play_5()
    {
        Play_5 play = Add<Play_5>("Play_5");
        Transform root = Add<Canvas>("Canvas").transform;

        play.NORMAL1 = Art("NORMAL1");
        play.HARD1 = Art("HARD1");
        play.halfPriceSticker = Art("HalfPrice");
        play.tenPercentSticker = Art("TenPercentOff");
        play.twentyPercentSticker = Art("TwentyPercentOff");
        play.thirtyPercentSticker = Art("ThirtyPercentOff");

        Button[] items = Enumerable.Range(0, 5).Select(i => Btn("buttons[" + i + "]", root)).ToArray();
        // buttons and ZoomButton1 hold the same five Button objects, and priceText[i] and
        // discountStickers[i] are children of item i, so one index names one item across all four.
        play.buttons = items.ToList();
        play.ZoomButton1 = items;
        play.priceText = items.Select((b, i) => Text("priceText[" + i + "]", b.transform)).ToList();
        play.discountStickers = items.Select((b, i) => Img("discountStickers[" + i + "]", b.transform).gameObject).ToList();

        play.setAmountText = Text("setAmountText", root);
        play.basketCountText = Text("basketCountText", root);
        play.TimerText1 = Text("TimerText1", root, "TIME\n0.00");
        play.StageCount1 = Text("StageCount1", root, "問題数\n1 / 6");
        Btn("RemoveFromBasket", root, play.RemoveFromBasket, Art("RemoveFromBasket"));
        // nextButton1 gets no listener here.
        play.nextButton1 = Btn("nextButton1", root, null, Art("nextButton1"));
        Btn("HintON", root, play.HintON, Art("HintON"));

        // nextButton2 is a plain image, and its text and the Incorrect button are its children.
        play.nextButton2 = Img("nextButton2", root, Art("nextButton2")).gameObject;
        play.nextButtonText1 = Text("nextButtonText1", play.nextButton2.transform);
        Btn("Incorrect", play.nextButton2.transform, play.Incorrect, Art("Incorrect"));

        play.StartButton1 = Btn("GameStart", root, play.GameStart, Art("GameStart")).gameObject;
        play.StartButton2 = Img("StartButton2", play.StartButton1.transform).gameObject;

        play.Hint1 = Img("Hint1", root, Art("Hint")).gameObject;
        Btn("HintOFF", play.Hint1.transform, play.HintOFF, Art("HintOFF"));

        play.Fade1 = Img("Fade1", root).gameObject;
        play.Fade1.GetComponent<Image>().color = new Color(0, 0, 0, 1);
    }
}
