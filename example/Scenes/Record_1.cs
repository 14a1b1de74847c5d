/*
 * Builds nine pairs of labels on one panel: TimerTexts1[i] shows game i's name and TimerTexts2[i]
 * starts empty, so index i pairs a name with its record.
 */
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The best records: nine names and nine values on a panel that scrolls up.</summary>
    public static void Record_1()
    {
        Record_1 record = Add<Record_1>("Record_1");
        record.panelTransform = (RectTransform)Obj("panelTransform", record.transform).transform;
        string[] names = { "Memory", "Card game", "Number tap", "Number tap hard", "Shopping", "Shopping hard",
            "Blackjack", "Prefecture quiz", "Life roll" };
        record.TimerTexts1 = names.Select((name, i) => Text("TimerTexts1[" + i + "]", record.panelTransform, name)).ToList();
        record.TimerTexts2 = names.Select((name, i) => Text("TimerTexts2[" + i + "]", record.panelTransform)).ToList();
    }
}
