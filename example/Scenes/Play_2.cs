using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The card game: four hand areas under a canvas, the pile, the suit and number shown for
    /// the pile and for the pointed card, the suit picker for a joker, the draw/pass button and the
    /// reverse sign; the card prefabs of the four seats and the played card.</summary>
    public static void Play_2()
    {
        Play_2 play = Add<Play_2>("Play_2");

        Transform canvas = Add<Canvas>("Canvas").transform;
        play.handMovePanel = (RectTransform)Obj("handMovePanel", canvas).transform;
        play.playerHandArea = Add<HorizontalLayoutGroup>("playerHandArea", play.handMovePanel).transform;
        play.playerHandArea2 = Add<HorizontalLayoutGroup>("playerHandArea2", canvas).transform;
        play.playerHandArea3 = Add<HorizontalLayoutGroup>("playerHandArea3", canvas).transform;
        play.playerHandArea4 = Add<HorizontalLayoutGroup>("playerHandArea4", canvas).transform;
        play.fieldCardArea = Obj("fieldCardArea", canvas).transform;

        play.Color1 = new[] { "ハート", "ダイヤ", "スペード", "クローバー", "ジョーカー" }.Select(Art).ToArray();
        play.SelectedColor1 = Img("SelectedColor1", canvas).gameObject;
        play.ColorsPlace1 = Img("ColorsPlace1", canvas).gameObject;
        play.Text1 = Text("Text1", canvas);
        play.Text2 = Text("Text2", canvas);
        play.MyTurnActions1 = Obj("MyTurnActions1", canvas);
        play.Reverse1 = Img("Reverse1", canvas, Art("Reverse")).gameObject;
        play.Reverse1.AddComponent<ReverseFlipAnimator>();

        Button draw = Btn("Draw", canvas, play.Draw, Art("Draw"));
        play.DrawnButtonText = Text("DrawnButtonText", draw.transform);

        play.ColorChange1 = Img("ColorChange1", canvas, Art("ColorChange")).gameObject;
        Btn("Heart", play.ColorChange1.transform, global::Play_2.Heart, Art("ハート"));
        Btn("Diamond", play.ColorChange1.transform, global::Play_2.Diamond, Art("ダイヤ"));
        Btn("Spade", play.ColorChange1.transform, global::Play_2.Spade, Art("スペード"));
        Btn("Clover", play.ColorChange1.transform, global::Play_2.Clover, Art("クローバー"));

        play.CardPrefab0 = Engine.Prefab(Add<SpriteRenderer>("CardPrefab0").gameObject);
        play.CardPrefab1 = HandCard<Card_1>("CardPrefab1", (c, i) => { c.targetImage = i; c.cardPrefab = play.CardPrefab0; c.spawnPoint = play.fieldCardArea; });
        play.CardPrefab2 = HandCard<Card_2>("CardPrefab2", (c, i) => { c.targetImage = i; c.cardPrefab = play.CardPrefab0; c.spawnPoint = play.fieldCardArea; });
        play.CardPrefab3 = HandCard<Card_3>("CardPrefab3", (c, i) => { c.targetImage = i; c.cardPrefab = play.CardPrefab0; c.spawnPoint = play.fieldCardArea; });
        play.CardPrefab4 = HandCard<Card_4>("CardPrefab4", (c, i) => { c.targetImage = i; c.cardPrefab = play.CardPrefab0; c.spawnPoint = play.fieldCardArea; });

        play.StartButton1 = Btn("GameStart", canvas, play.GameStart, Art("GameStart")).gameObject;
    }

    /// <summary>A hand card prefab: an Image with its seat's card script, set up by the inspector.</summary>
    static GameObject HandCard<T>(string name, System.Action<T, Image> inspector) where T : Component
    {
        Image image = Img(name, null);
        inspector(image.gameObject.AddComponent<T>(), image);
        return Engine.Prefab(image.gameObject);
    }
}
