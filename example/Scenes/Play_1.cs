using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The memory game: a start button, a reset button, 18 card buttons and the timer.</summary>
    public static void Play_1()
    {
        Play_1 play = Add<Play_1>("Play_1");
        Transform root = play.transform;

        play.button1 = Enumerable.Range(0, 18).Select(i => Btn("button1[" + i + "]", root).gameObject).ToArray();
        play.TimerText1 = Text("TimerText1", root, "TIME\n0.00");
        play.StartButton1 = Btn("GameStart", root, play.GameStart, Art("GameStart")).gameObject;
        play.CardReset1 = Btn("CardReset", root, play.CardReset, Art("CardReset")).gameObject;
    }
}
