/*
 * Builds the prefecture quiz: a map panel holding one image for each of 48 art names; four answer
 * buttons, each carrying its text and its correct and incorrect marks; a question counter; the
 * character card with its number; and buttons for zoom, reset, Mission800 and next. Every public
 * Sprite[] field of Play_8 is first set empty, and four prefectures then get character sprites.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The prefecture quiz: a map of 47 prefecture images, four answer buttons, zoom and
    /// reset buttons for the map, a character card, and the Mission800 bonus button.</summary>
    public static void Play_8()
    {
        Play_8 play = Add<Play_8>("Play_8");

        // The map's art is named after what it shows: 日本 (never asked), then each prefecture.
        string[] names =
        {
            "日本", "北海道", "青森県", "岩手県", "宮城県", "秋田県", "山形県", "福島県",
            "茨城県", "栃木県", "群馬県", "埼玉県", "千葉県", "東京都", "神奈川県",
            "新潟県", "富山県", "石川県", "福井県", "山梨県", "長野県", "岐阜県",
            "静岡県", "愛知県", "三重県", "滋賀県", "京都府", "大阪府", "兵庫県",
            "奈良県", "和歌山県", "鳥取県", "島根県", "岡山県", "広島県", "山口県",
            "徳島県", "香川県", "愛媛県", "高知県", "福岡県", "佐賀県", "長崎県",
            "熊本県", "大分県", "宮崎県", "鹿児島県", "沖縄県",
        };
        play.mapRect = (RectTransform)Obj("mapRect").transform;
        // The image index equals the name index: 日本 is 0, 北海道 1, 東京都 13, 大阪府 27 and 沖縄県 47,
        // matching the numbers in the field names below.
        play.prefectureImages = names.Select((name, i) => Img("prefectureImages[" + i + "]", play.mapRect, Art(name))).ToArray();
        play.zoomInButton = Btn("zoomInButton", null, null, Art("ZoomIn"));
        play.resetMapButton = Btn("resetMapButton", null, null, Art("ResetMap"));

        play.resetButton = Btn("resetButton", null);
        // Slot i of these four arrays belongs to answer button i; the text and marks are its
        // children, so clicking a label reaches the button.
        play.answerButtons = new Button[4];
        play.buttonTexts = new TextMeshProUGUI[4];
        play.correctMarks = new GameObject[4];
        play.incorrectMarks = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // No listener is added to the answer buttons here.
            play.answerButtons[i] = Btn("answerButtons[" + i + "]", null, null, Art("AnswerButton"));
            Transform button = play.answerButtons[i].transform;
            play.buttonTexts[i] = Text("buttonTexts[" + i + "]", button);
            play.correctMarks[i] = Img("correctMarks[" + i + "]", button, Art("Correct")).gameObject;
            play.incorrectMarks[i] = Img("incorrectMarks[" + i + "]", button, Art("Incorrect")).gameObject;
        }
        play.questionCounterText = Text("questionCounterText", null);

        play.CharacterButton = Btn("CharacterButton", null);
        // Number1 sits on the character button, and Number2 is its text.
        play.Number1 = Img("Number1", play.CharacterButton.transform, Art("Number")).gameObject;
        play.Number2 = Text("Number2", play.Number1.transform);
        play.frontSprite = Art("Front");
        play.backSprite = Art("Back");
        // The inspector leaves a prefecture without characters as an empty array.
        foreach (FieldInfo field in typeof(Play_8).GetFields().Where(f => f.FieldType == typeof(Sprite[])))
            field.SetValue(play, new Sprite[0]);
        // These are set after the loop, which would otherwise have emptied them.
        play.Prefecture01_Hokkaido = new[] { Art("Hokkaido1") };
        play.Prefecture13_Tokyo = new[] { Art("Tokyo1"), Art("Tokyo2"), Art("Tokyo3") };
        play.Prefecture27_Osaka = new[] { Art("Osaka1"), Art("Osaka2") };
        play.Prefecture47_Okinawa = new[] { Art("Okinawa1") };

        Btn("Mission800", null, play.Mission800, Art("Mission800"));

        play.nextButtonOverlay = Btn("nextButtonOverlay", null).gameObject;
        play.nextButtonText = Text("nextButtonText", play.nextButtonOverlay.transform);
        play.StartButton1 = Btn("GameStart", null, play.GameStart, Art("GameStart")).gameObject;
    }
}
