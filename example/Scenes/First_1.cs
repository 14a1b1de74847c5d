/*
 * Builds the title scene: the title art with its FadeOutTitle button, three empty character
 * renderers plus five character sprites, and thirteen buttons on one panel, each wired to the
 * First_1 handler of its name. It then builds the persistent objects: the UI_1 canvas with menu,
 * manual, clear panel and scene-change cover; BGM_1 and SE_1 with their audio sources; and Image_1
 * holding the card, joker, back, book and clear-time sprites.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The title scene, and the persistent objects (UI canvas, music, sounds, card art),
    /// whose later copies destroy themselves.</summary>
    public static void First_1()
    {
        First_1 first = Add<First_1>("First_1");

        first.Title1 = Obj("Title1");
        foreach (string name in new[] { "TitleBack", "TitleLogo", "TitleText" })
            Add<SpriteRenderer>(name, first.Title1.transform).sprite = Art(name);
        Btn("FadeOutTitle", first.Title1.transform, first.FadeOutTitle);

        first.Character1 = Enumerable.Range(0, 3).Select(i => Add<SpriteRenderer>("Character1[" + i + "]").gameObject).ToArray();
        // Range(1, 5) counts five numbers from 1, so the sprites are Character1 to Character5.
        first.Character2 = Enumerable.Range(1, 5).Select(i => Art("Character" + i)).ToArray();

        first.panelTransform = (RectTransform)Obj("panelTransform").transform;
        // Each button's name is also its art name, so click finds it by either.
        first.Button = new (string, UnityEngine.Events.UnityAction)[]
        {
            ("Play1", first.Play1), ("Play2", first.Play2), ("Play3", first.Play3), ("Play4", first.Play4),
            ("Play5", first.Play5), ("Play6", first.Play6), ("Play7", first.Play7), ("Play8", first.Play8),
            ("Play9", first.Play9), ("Shop", first.Shop), ("Collection", first.Collection),
            ("Record", first.Record), ("Mission", first.Mission),
        }.Select(b => Btn(b.Item1, first.panelTransform, b.Item2, Art(b.Item1))).ToArray();

        BuildPersistentObjects();
    }

    static void BuildPersistentObjects()
    {
        UI_1 ui = Add<Canvas>("Canvas").gameObject.AddComponent<UI_1>();
        Transform root = ui.transform;

        ui.Menu1 = Img("Menu1", root, Art("Menu")).gameObject;
        Btn("MenuOFF", ui.Menu1.transform, ui.MenuOFF);
        // Menu1 and Clear1 each hold a button named RETURN, and "click RETURN" takes the first
        // live one in hierarchy order, which is Menu1's whenever both are live.
        Btn("RETURN", ui.Menu1.transform, UI_1.RETURN);
        Btn("ManualON1", ui.Menu1.transform, ui.ManualON1);
        Transform fullScreen = Btn("FullScreen", ui.Menu1.transform, ui.FullScreen).transform;
        // The label sits inside the FullScreen button, so clicking its text bubbles up to the
        // button.
        ui.ScreenText1 = Text("ScreenText1", fullScreen);

        ui.Manual1 = Img("Manual1", root, Art("Manual")).gameObject;
        Btn("ManualOFF1", ui.Manual1.transform, ui.ManualOFF1);

        ui.Clear1 = Img("Clear1", root, Art("Clear")).gameObject;
        ui.ClearAnimation1 = Img("ClearAnimation1", ui.Clear1.transform, Art("ClearAnimation")).gameObject;
        ui.ClearObject1 = Img("ClearObject1", ui.Clear1.transform).gameObject;
        ui.ClearText1 = Text("ClearText1", ui.Clear1.transform);
        ui.ClearText2 = Text("ClearText2", ui.Clear1.transform);
        Btn("Replay", ui.Clear1.transform, UI_1.Replay);
        Btn("RETURN", ui.Clear1.transform, UI_1.RETURN);

        Btn("MenuON", root, ui.MenuON, Art("MenuON"));
        ui.SceneChange1 = Img("SceneChange1", root).gameObject;
        // The scene-change cover starts opaque black.
        ui.SceneChange1.GetComponent<Image>().color = new Color(0, 0, 0, 1);

        GameObject bgm = Obj("BGM_1");
        for (int i = 0; i < 4; i++) bgm.AddComponent<AudioSource>();
        bgm.AddComponent<BGM_1>();

        GameObject se = Obj("SE_1");
        for (int i = 0; i < 28; i++) se.AddComponent<AudioSource>();
        se.AddComponent<SE_1>();

        Image_1 images = Add<Image_1>("Image_1");
        // Each suit gets thirteen sprites named with the suit plus the number in full-width
        // digits: card 12 of クローバー is named クローバー１２.
        images.Clover1 = Suit("クローバー");
        images.Spade1 = Suit("スペード");
        images.Diamond1 = Suit("ダイヤ");
        images.Heart1 = Suit("ハート");
        images.Joker1 = new[] { Art("ジョーカーA"), Art("ジョーカーB") };
        images.Back1 = new[] { Art("Back") };
        // Range(0, 12) names them Book0 to Book11.
        images.Book1 = Enumerable.Range(0, 12).Select(i => Art("Book" + i)).ToArray();
        images.ClearTime1 = new[] { Art("ClearTime0"), Art("ClearTime1") };
    }

    /// <summary>Thirteen cards of a suit, numbered in full-width digits as the scripts parse them.</summary>
    static Sprite[] Suit(string suit) =>
        Enumerable.Range(1, 13).Select(n => Art(suit + string.Concat(n.ToString().Select(c => (char)(c + 0xFEE0))))).ToArray();
}
