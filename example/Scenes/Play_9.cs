using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The life roll: the start button, the one button that ages the life by a tap or a hold,
    /// the age counter and the result panel.</summary>
    public static void Play_9()
    {
        Play_9 play = Add<Play_9>("Play_9");
        Transform root = play.transform;

        Button life = Btn("OnButtonClick1", root, play.OnButtonClick1, Art("Life"));
        Hold(life, play.OnButtonPressDown, play.OnButtonPressUp);

        play.clickCountText = Text("clickCountText", root);
        play.resultObject1 = Img("resultObject1", root, Art("Result")).gameObject;
        play.resultText1 = Text("resultText1", play.resultObject1.transform);
        play.resultText2 = Text("resultText2", play.resultObject1.transform);
        play.StartButton1 = Btn("GameStart", root, play.GameStart, Art("GameStart")).gameObject;
    }
}
