using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Number tapping (scene codes 3 normal, 4 hard): 24 number buttons, a start button,
    /// a lucky card and the timer.</summary>
    public static void Play_3()
    {
        Play_3 play = Add<Play_3>("Play_3");

        play.StartButton1 = Btn("GameStart", null, play.GameStart).gameObject;
        play.StartButton2 = Img("StartButton2", play.StartButton1.transform).gameObject;
        play.NORMAL1 = Art("NORMAL1");
        play.HARD1 = Art("HARD1");

        Transform numbers = Obj("Numbers").transform;
        play.randomTexts = Enumerable.Range(0, 24)
            .Select(i => Text("randomTexts[" + i + "]", Btn("Number" + i, numbers).transform))
            .ToArray();

        play.Card1 = Add<SpriteRenderer>("Card1").gameObject;
        play.TimerText1 = Text("TimerText1", null);
        Btn("Replay", null, play.Replay);
    }
}
