/*
 * Shows the saved best value for each stage. Both text lists are colored by whether BestTime{n}
 * meets that stage's threshold, and only the second list also gets the value as text. Update drags
 * the panel vertically.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Record_1 : MonoBehaviour
{
    public List<TextMeshProUGUI> TimerTexts1;
    public List<TextMeshProUGUI> TimerTexts2;
    public RectTransform panelTransform;
    private Vector3 dragOrigin;
    private float moveSpeed = 300f;
    private float initialYPosition;
    private float upperLimit;
    private float lowerLimit;

    void Start()
    {
        // defaults[i] and isGreater[i] pair with BestTime{i+1}. Both hold 9 entries, so
        // TimerTexts1 may have at most 9 items and TimerTexts2 at least as many as TimerTexts1.
        float[] defaults = {30f, 3f, 30f, 60f, 30f, 60f, 2000f, 47f, 100f};
        bool[] isGreater = { false, true, false, false, false, false, true, true, true };

        for (int i = 0; i < TimerTexts1.Count; i++)
        {
            float value = PlayerPrefs.GetFloat($"BestTime{i + 1}");
            SetTimerColor(TimerTexts1[i], value, defaults[i], isGreater[i], false);
            SetTimerColor(TimerTexts2[i], value, defaults[i], isGreater[i], true);
        }

        initialYPosition = panelTransform.anchoredPosition.y;
        upperLimit = initialYPosition + 2000f;
        lowerLimit = initialYPosition;
        UI_1.ToggleSceneChange(false, UI_1.SceneChangeTime1);
    }

    void SetTimerColor(TextMeshProUGUI textElement, float value, float threshold, bool isGreater, bool updateText)
    {
        // With isGreater true, a value at or above threshold qualifies; with it false, one at or
        // below does. Row 2 (threshold 3) qualifies at 3.5, and row 1 (threshold 30) at 28.
        if ((isGreater && value >= threshold) || (!isGreater && value <= threshold))
        {
            textElement.color = new Color32(117, 106, 15, 255);
        }
        else
        {
            textElement.color = new Color32(50, 50, 50, 255);
        }
        if (updateText)
        {
            // Whole numbers print without decimals and others with two: 47 shows "47", 12.345
            // shows "12.35".
            if (value % 1 == 0)
            {
                textElement.text = value.ToString("F0");
            }
            else
            {
                textElement.text = value.ToString("F2");
            }
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            dragOrigin = Input.mousePosition;
            return;
        }

        if (Input.GetMouseButton(0))
        {
            Vector3 currentMousePosition = Input.mousePosition;
            Vector3 difference = dragOrigin - currentMousePosition;
            float newYPosition = panelTransform.anchoredPosition.y - difference.y * moveSpeed * Time.deltaTime;
            // lowerLimit is the starting height, so the panel only moves up from where it began,
            // by at most 2000.
            newYPosition = Mathf.Clamp(newYPosition, lowerLimit, upperLimit);
            panelTransform.anchoredPosition = new Vector2(panelTransform.anchoredPosition.x, newYPosition);
            dragOrigin = currentMousePosition;
        }
    }
}
