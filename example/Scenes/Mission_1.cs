using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The missions: one image a mission, in two lists (index 0 of each unused).</summary>
    public static void Mission_1()
    {
        Mission_1 mission = Add<Mission_1>("Mission_1");
        mission.missionImages1 = Enumerable.Range(0, 10).Select(i => Img("missionImages1[" + i + "]", mission.transform, Art("Mission" + i))).ToArray();
        mission.missionImages2 = Enumerable.Range(0, 9).Select(i => Img("missionImages2[" + i + "]", mission.transform, Art("Mission" + i * 100))).ToArray();
    }
}
