/*
 * Hides the overlay image of each completed mission. missionImages1[i] follows key Mission{i} and
 * missionImages2[i] follows Mission{i*100}, so element 2 of the second array tracks Mission200.
 * Index 0 of both arrays is not checked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mission_1 : MonoBehaviour
{
    public Image[] missionImages1;
    public Image[] missionImages2;
    private Vector2 dragOrigin;
    private bool isDragging = false;

    void Start()
    {
        CheckMissionStatus();
        UI_1.ToggleSceneChange(false, UI_1.SceneChangeTime1);
    }

    private void CheckMissionStatus()
    {
        for (int i = 1; i < missionImages1.Length; i++)
        {
            if (PlayerPrefs.GetInt($"Mission{i}", 0) == 1)
            {
                if (missionImages1[i] != null)
                {
                    missionImages1[i].gameObject.SetActive(false);
                }
            }
        }

        for (int i = 1; i < missionImages2.Length; i++)
        {
            if (PlayerPrefs.GetInt($"Mission{i * 100}", 0) == 1)
            {
                if (missionImages2[i] != null)
                {
                    missionImages2[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
