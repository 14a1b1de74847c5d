/*
 * Runs a one-button life game. Each tap or held repeat adds a year to clickCount and rolls one
 * number from 0 to 999999 against a per-million death threshold for the current age band. A roll
 * under the threshold picks one of five causes from weighted slices, and ShowDeathResult shows the
 * age, rank label and cause; 1.5 seconds later GameClear stores the best age and fills the clear
 * screen. A roll at or above it plays a survival sound. OnButtonClick1 fills randomValue,
 * result1–result5 and resultText3 before ShowDeathResult reads them, so the two must run in that
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class Play_9 : MonoBehaviour
{
    /// <summary>
    /// GameStart slides this button 1500 units upward. This class moves it but never deactivates
    /// it.
    /// </summary>
    public GameObject StartButton1;
    /// <summary>
    /// Age in years of the current life. Starting at -1 makes the first tap age 0, so the age-0
    /// band is the first one tested, and Start shows an empty label rather than -1.
    /// </summary>
    private int clickCount = -1;

    /// <summary>
    /// Updated on every counted tap, including the one that ends the life.
    /// </summary>
    public TextMeshProUGUI clickCountText;
    /// <summary>
    /// Start hides this and ShowDeathResult activates it. Nothing else in this class changes it.
    /// </summary>
    public GameObject resultObject1;
    /// <summary>
    /// Receives the age followed by the rank label chosen in ShowDeathResult.
    /// </summary>
    public TextMeshProUGUI resultText1;
    /// <summary>
    /// Receives resultText3 followed by a fixed suffix.
    /// </summary>
    public TextMeshProUGUI resultText2;
    /// <summary>
    /// Cause name picked by the slice chain in OnButtonClick1. Only ShowDeathResult reads it, and
    /// it is only set on a death roll, so it means nothing before one.
    /// </summary>
    private string resultText3;
    /// <summary>
    /// Slice widths for the current band, first set to the raw weights and then scaled by
    /// weightScale. ShowDeathResult reruns the same cumulative comparisons on them, so they must
    /// still hold the scaled values when it runs.
    /// </summary>
    private float result1;
    private float result2;
    private float result3;
    private float result4;
    private float result5;
    /// <summary>
    /// Ratio of the band threshold to the sum of its five weights. Multiplying each weight by it
    /// makes the five slices fill [0, maxRandomValue2) together; for example, ages 15–19 give 241 /
    /// 189 ≈ 1.275.
    /// </summary>
    private float weightScale;

    /// <summary>
    /// Roll range in parts per million, so a threshold of 2368 means a 0.2368% chance per tap.
    /// Every integer below it converts to float exactly, so comparing randomValue with the float
    /// slices loses nothing.
    /// </summary>
    private const int maxRandomValue1 = 1000000;
    /// <summary>
    /// Death threshold of the current band, set inside every branch before the roll is compared.
    /// Rolls below it end the life, so it is both the death chance and the upper end of the cause
    /// slices.
    /// </summary>
    private int maxRandomValue2;
    /// <summary>
    /// The last roll. It is kept as a field because ShowDeathResult must compare the same value
    /// against the same slices to get a rank that agrees with the cause.
    /// </summary>
    private int randomValue;

    /// <summary>
    /// Only ShowDeathResult sets this, and nothing in this class clears it, so one instance plays
    /// exactly one life.
    /// </summary>
    private bool isProcessing = false;
    /// <summary>
    /// True between OnButtonPressDown and OnButtonPressUp. Update counts hold time and fires
    /// repeats only while it is set.
    /// </summary>
    private bool isButtonPressed = false;
    /// <summary>
    /// Seconds the button has been held since the last press or auto-repeat.
    /// </summary>
    private float pressHeldTime = 0f;
    /// <summary>
    /// Hold time needed for the next repeat: 0.35 s before the first one, 0.15 s after it, and 0.35
    /// s again after release.
    /// </summary>
    private float clickInterval = 0.35f;

    /// <summary>
    /// Flips on each survival only, not on a death, so it tracks survivals rather than taps.
    /// </summary>
    private bool isPlaySE26 = true;

    /// <summary>
    /// Prepares the screen for a new life. The counter stays at -1 until the first tap.
    /// </summary>
    void Start()
    {
        UI_1.Button1 = true;

        // 初期設定
        clickCountText.text = "";
        // Hidden until a roll ends the life; ShowDeathResult shows it.
        resultObject1.SetActive(false);
        UI_1.ToggleSceneChange(false, UI_1.SceneChangeTime1);
    }

    /// <summary>
    /// Starts the music and slides the start button upward. It does not touch clickCount, so the
    /// first year comes only from OnButtonClick1.
    /// </summary>
    public void GameStart()
    {
        BGM_1.PlayBGM(3);

        RectTransform rectTransform = StartButton1.GetComponent<RectTransform>();
        // Without a RectTransform the button stays where it is, but the music started above keeps
        // playing.
        if (rectTransform != null)
        {
            StartCoroutine(MoveButtonSmoothly(rectTransform, 1500f, 0.3f));
        }
    }

    /// <summary>
    /// Moves the anchored position distanceY units along y over duration seconds of capped game
    /// time, then places it exactly on the target.
    /// </summary>
    IEnumerator MoveButtonSmoothly(RectTransform rectTransform, float distanceY, float duration)
    {
        Vector2 startPosition = rectTransform.anchoredPosition;
        Vector2 targetPosition = new Vector2(startPosition.x, startPosition.y + distanceY);
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            // Each frame counts for at most 1/60 s, so a stalled frame does not make the button
            // jump. At 30 fps the 0.3 s move takes about 18 frames, roughly 0.6 s of real time; at
            // 120 fps it takes about 36 frames, 0.3 s.
            elapsedTime += Mathf.Min(Time.deltaTime, 0.016666668f);
            // Lerp clamps its fraction to 1, so the last step, where elapsedTime can pass
            // duration, does not overshoot.
            rectTransform.anchoredPosition = Vector2.Lerp(startPosition, targetPosition, elapsedTime / duration);
            yield return null;
        }

        // Sets the target directly, because the loop stops on elapsed time rather than on reaching
        // the position.
        rectTransform.anchoredPosition = targetPosition;
    }

    /// <summary>
    /// One year of life. Raises the age and then rolls once. Below the band threshold the life ends
    /// through ShowDeathResult; otherwise only a survival sound plays. Called from the button and
    /// from Update while held.
    /// </summary>
    public void OnButtonClick1()
    {
        // Once the life has ended, further taps and held repeats add no years.
        if (isProcessing)
        {
            return;
        }
        // Incremented before the roll, so the year tested is the new age; the first tap tests age
        // 0.
        clickCount++;
        // Updated before the roll, so on a death the counter already shows the age reached.
        clickCountText.text = $"{clickCount}";

        // Unity's int Range excludes the max, giving 0 to 999999. The same value decides both the
        // cause here and the rank label in ShowDeathResult.
        randomValue = UnityEngine.Random.Range(0, maxRandomValue1);

        // Each branch covers one age band, with age 0 on its own. After the first tap clickCount
        // is never negative, so exactly one branch matches, and every age from 100 upward falls to
        // the last branch.
        if (clickCount == 0)
        {
            // The threshold is reassigned in every branch, so a value left over from an earlier
            // year never carries over.
            maxRandomValue2 = 1124;

            // Example: randomValue 100 is under 1124, so the life ends, and the roll later falls
            // in the second slice, 60 to 128.
            if (randomValue < maxRandomValue2)
            {
                // Every band lists its weights in ascending order, so the largest weight always
                // ends up in the last slice, the one ShowDeathResult labels rank one.
                result1 = 60;
                result2 = 69;
                result3 = 99;
                result4 = 258;
                result5 = 638;

                // maxRandomValue2 is int but the weights are float, so this is float division. Here
                // the weights sum to 1124, so weightScale is 1 and the cumulative slices end at 60,
                // 129, 228, 486 and 1124.
                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                // Cumulative comparison: each cause owns the slice of [0, maxRandomValue2) after
                // the previous ones. This list order must match the rank order in ShowDeathResult.
                if (randomValue < result1)
                {
                    // Taken for randomValue 0 to 59.
                    resultText3 = "乳幼児突然死症候群";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "出血性障害";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "不慮の事故";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "呼吸障害";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    // Taken for randomValue 486 to 1123, the widest slice in this band.
                    resultText3 = "先天奇形";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                // Must follow the assignments above, since ShowDeathResult reads result1–result5
                // and resultText3 as left here.
                ShowDeathResult();
            }
            else
            {
                // Taken by every roll of 1124 or more, which is most of the million values.
                PlaySurvivalSE();
            }

        }
        else if (1 <= clickCount && clickCount <= 4)
        {
            // Ages 1–4: 88 in a million. The weights also sum to 88, so weightScale is 1 and they
            // are used as they are.
            maxRandomValue2 = 88;

            // Example: randomValue 30 is under 88, so this life ends. With the unscaled slices
            // ending at 6, 13, 27, 44 and 88, it falls in the fourth.
            if (randomValue < maxRandomValue2)
            {
                result1 = 6;
                result2 = 7;
                result3 = 14;
                result4 = 17;
                result5 = 44;

                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                // ShowDeathResult repeats these tests on the same values, so randomValue 30 here
                // picks the fourth cause and is labelled rank two there.
                if (randomValue < result1)
                {
                    resultText3 = "コロナウイルス";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "不慮の事故";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "先天奇形";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (5 <= clickCount && clickCount <= 9)
        {
            // Ages 5–9: 72 in a million. The weights sum to 41, so weightScale ≈ 1.756 and the
            // first cause covers randomValue 0 to 5 (below 5.27).
            maxRandomValue2 = 72;

            if (randomValue < maxRandomValue2)
            {
                result1 = 3;
                result2 = 4;
                result3 = 8;
                result4 = 9;
                result5 = 17;

                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                if (randomValue < result1)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "インフルエンザ";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "先天奇形";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "不慮の事故";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (10 <= clickCount && clickCount <= 14)
        {
            // Ages 10–14: 91 in a million. The weights sum to 61, so weightScale ≈ 1.492.
            maxRandomValue2 = 91;

            if (randomValue < maxRandomValue2)
            {
                result1 = 4;
                result2 = 8;
                result3 = 10;
                result4 = 16;
                result5 = 23;

                // 91 / 61 ≈ 1.4918, so the cumulative slice ends become about 5.97, 17.90, 32.82,
                // 56.69 and 91.
                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                // Example: randomValue 20 is past 17.90 but under 32.82, so the third cause is
                // picked and shown as rank three.
                if (randomValue < result1)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "先天奇形";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "不慮の事故";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "自ら命を絶つこと";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (15 <= clickCount && clickCount <= 19)
        {
            // Ages 15–19: 241 in a million. The weights sum to 189, so weightScale ≈ 1.275.
            maxRandomValue2 = 241;

            if (randomValue < maxRandomValue2)
            {
                result1 = 6;
                result2 = 8;
                result3 = 22;
                result4 = 32;
                result5 = 121;

                // 241 / 189 ≈ 1.2751, so the cumulative slice ends become about 7.65, 17.85,
                // 45.90, 86.71 and 241.
                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                if (randomValue < result1)
                {
                    resultText3 = "先天奇形等";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "不慮の事故";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "自ら命を絶つこと";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (20 <= clickCount && clickCount <= 24)
        {
            // Ages 20–24: 376 in a million. The weights sum to 301, so weightScale ≈ 1.249.
            maxRandomValue2 = 376;

            if (randomValue < maxRandomValue2)
            {
                result1 = 6;
                result2 = 14;
                result3 = 29;
                result4 = 45;
                result5 = 207;

                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                if (randomValue < result1)
                {
                    resultText3 = "先天奇形";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "不慮の事故";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "自ら命を絶つこと";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (25 <= clickCount && clickCount <= 29)
        {
            // Ages 25–29: 394 in a million. The weights sum to 303, so weightScale ≈ 1.300.
            maxRandomValue2 = 394;

            if (randomValue < maxRandomValue2)
            {
                result1 = 7;
                result2 = 21;
                result3 = 34;
                result4 = 38;
                result5 = 203;

                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                // The cause order changes from band to band because each band lists its own
                // weights in ascending order. ShowDeathResult ranks by position in the chain, not
                // by name.
                if (randomValue < result1)
                {
                    resultText3 = "脳血管疾患";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "不慮の事故";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "自ら命を絶つこと";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (30 <= clickCount && clickCount <= 34)
        {
            // Ages 30–34: 474 in a million. The weights sum to 356, so weightScale ≈ 1.331. The
            // second and third weights tie at 34, so only list order decides which rank each cause
            // is shown as.
            maxRandomValue2 = 474;

            if (randomValue < maxRandomValue2)
            {
                result1 = 17;
                result2 = 34;
                result3 = 34;
                result4 = 73;
                result5 = 198;

                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                if (randomValue < result1)
                {
                    resultText3 = "脳血管疾患";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "不慮の事故";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "自ら命を絶つこと";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (35 <= clickCount && clickCount <= 39)
        {
            // Ages 35–39: 656 in a million. The weights sum to 476, so weightScale ≈ 1.378. The
            // first two weights tie at 41.
            maxRandomValue2 = 656;

            if (randomValue < maxRandomValue2)
            {
                result1 = 41;
                result2 = 41;
                result3 = 58;
                result4 = 141;
                result5 = 195;

                // With the tie, the first two slices are each 41 × 1.3782 ≈ 56.5 wide, ending near
                // 56.5 and 113.0.
                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                if (randomValue < result1)
                {
                    resultText3 = "脳血管疾患";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "不慮の事故";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "自ら命を絶つこと";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (40 <= clickCount && clickCount <= 44)
        {
            // Ages 40–44: 937 in a million. The weights sum to 675, so weightScale ≈ 1.388.
            maxRandomValue2 = 937;

            if (randomValue < maxRandomValue2)
            {
                result1 = 50;
                result2 = 72;
                result3 = 92;
                result4 = 208;
                result5 = 253;

                // 937 / 675 ≈ 1.3881, so the first slice covers randomValue 0 to 69, since 50 ×
                // 1.3881 ≈ 69.4.
                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                if (randomValue < result1)
                {
                    resultText3 = "肝疾患";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "脳血管疾患";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "自ら命を絶つこと";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (45 <= clickCount && clickCount <= 49)
        {
            // Ages 45–49: 1472 in a million. The weights sum to 1049, so weightScale ≈ 1.403.
            maxRandomValue2 = 1472;

            if (randomValue < maxRandomValue2)
            {
                result1 = 87;
                result2 = 126;
                result3 = 178;
                result4 = 216;
                result5 = 442;

                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                if (randomValue < result1)
                {
                    resultText3 = "肝疾患";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "脳血管疾患";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "自ら命を絶つこと";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (50 <= clickCount && clickCount <= 54)
        {
            // Ages 50–54: 2368 in a million. The weights sum to 1692, so weightScale ≈ 1.400.
            maxRandomValue2 = 2368;

            if (randomValue < maxRandomValue2)
            {
                result1 = 134;
                result2 = 200;
                result3 = 234;
                result4 = 307;
                result5 = 817;

                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                if (randomValue < result1)
                {
                    resultText3 = "肝疾患";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "脳血管疾患";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "自ら命を絶つこと";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (55 <= clickCount && clickCount <= 59)
        {
            // Ages 55–59: 3603 in a million, about 0.36%. The weights sum to 2514, so weightScale ≈
            // 1.433.
            maxRandomValue2 = 3603;

            if (randomValue < maxRandomValue2)
            {
                result1 = 171;
                result2 = 227;
                result3 = 264;
                result4 = 487;
                result5 = 1365;

                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                if (randomValue < result1)
                {
                    resultText3 = "肝疾患";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "自ら命を絶つこと";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "脳血管疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (60 <= clickCount && clickCount <= 64)
        {
            // Ages 60–64: 5665 in a million. The weights sum to 3911, so weightScale ≈ 1.448.
            maxRandomValue2 = 5665;

            if (randomValue < maxRandomValue2)
            {
                result1 = 196;
                result2 = 225;
                result3 = 384;
                result4 = 762;
                result5 = 2344;

                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                if (randomValue < result1)
                {
                    resultText3 = "自ら命を絶つこと";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "肝疾患";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "脳血管疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (65 <= clickCount && clickCount <= 69)
        {
            // Ages 65–69: 9080 in a million. The weights sum to 6127, so weightScale ≈ 1.482.
            maxRandomValue2 = 9080;

            if (randomValue < maxRandomValue2)
            {
                result1 = 243;
                result2 = 270;
                result3 = 588;
                result4 = 1127;
                result5 = 3899;

                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                if (randomValue < result1)
                {
                    resultText3 = "肝疾患";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "不慮の事故";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "脳血管疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (70 <= clickCount && clickCount <= 74)
        {
            // Ages 70–74: 15256 in a million, about 1.5%. The weights sum to 10061, so weightScale
            // ≈ 1.516.
            maxRandomValue2 = 15256;

            // The threshold rises from 9080 in the previous band to 15256 here, so a death in any
            // one year is about 1.68 times as likely.
            if (randomValue < maxRandomValue2)
            {
                result1 = 434;
                result2 = 470;
                result3 = 985;
                result4 = 1883;
                result5 = 6289;

                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                if (randomValue < result1)
                {
                    resultText3 = "不慮の事故";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "肺炎";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "脳血管疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (75 <= clickCount && clickCount <= 79)
        {
            // Ages 75–79: 23967 in a million. The weights sum to 15009, so weightScale ≈ 1.597.
            maxRandomValue2 = 23967;

            if (randomValue < maxRandomValue2)
            {
                result1 = 715;
                result2 = 956;
                result3 = 1612;
                result4 = 3081;
                result5 = 8645;

                // 23967 / 15009 ≈ 1.5968, so the first slice ends near 1141.7 (715 × 1.5968).
                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                if (randomValue < result1)
                {
                    resultText3 = "不慮の事故";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "肺炎";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "脳血管疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (80 <= clickCount && clickCount <= 84)
        {
            // Ages 80–84: 42253 in a million, about 4.2%. The weights sum to 25507, so weightScale
            // ≈ 1.657.
            maxRandomValue2 = 42253;

            if (randomValue < maxRandomValue2)
            {
                result1 = 2142;
                result2 = 2692;
                result3 = 2964;
                result4 = 5831;
                result5 = 11878;

                // 42253 / 25507 ≈ 1.6565, so the first slice ends near 3548 (2142 × 1.6565).
                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                if (randomValue < result1)
                {
                    resultText3 = "肺炎";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "老衰";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "脳血管疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (85 <= clickCount && clickCount <= 89)
        {
            // Ages 85–89: 80917 in a million, about 8.1%. The weights sum to 49177, so weightScale
            // ≈ 1.645.
            maxRandomValue2 = 80917;

            // Rolls of 80917 and above survive, about 91.9% of them.
            if (randomValue < maxRandomValue2)
            {
                result1 = 4811;
                result2 = 5684;
                result3 = 9670;
                result4 = 12465;
                result5 = 16547;

                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                if (randomValue < result1)
                {
                    resultText3 = "肺炎";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "脳血管疾患";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "老衰";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (90 <= clickCount && clickCount <= 94)
        {
            // Ages 90–94: 147437 in a million, about 14.7%. The weights sum to 93841, so
            // weightScale ≈ 1.571.
            maxRandomValue2 = 147437;

            if (randomValue < maxRandomValue2)
            {
                result1 = 9218;
                result2 = 9696;
                result3 = 19998;
                result4 = 24884;
                result5 = 30045;

                // 147437 / 93841 ≈ 1.5711, so the cumulative slice ends become about 14483, 29716,
                // 61136, 100232 and 147437.
                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                // Example: randomValue 120000 is past 100232, so the fifth cause is chosen and
                // shown as rank one.
                if (randomValue < result1)
                {
                    resultText3 = "肺炎";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "脳血管疾患";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "老衰";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else if (95 <= clickCount && clickCount <= 99)
        {
            // Ages 95–99: 265305 in a million, about 26.5%. The weights sum to 179866, so
            // weightScale ≈ 1.475.
            maxRandomValue2 = 265305;

            // About 73.5% of rolls survive a year in this band.
            if (randomValue < maxRandomValue2)
            {
                result1 = 15174;
                result2 = 15290;
                result3 = 21540;
                result4 = 45956;
                result5 = 81906;

                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                if (randomValue < result1)
                {
                    resultText3 = "脳血管疾患";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "肺炎";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "老衰";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }

        }
        else
        {
            // Age 100 and above, with no upper bound: 459138 in a million, about 45.9% per tap, so
            // the life stays in this branch until a roll ends it. The weights sum to 341793, so
            // weightScale ≈ 1.343.
            maxRandomValue2= 459138;

            // Rolls of 459138 or more survive, so each year here adds another with a chance of
            // about 54.1%.
            if (randomValue < maxRandomValue2)
            {
                result1 = 18448;
                result2 = 20437;
                result3 = 20989;
                result4 = 67172;
                result5 = 214747;

                // The cumulative slice ends come to about 24782, 52235, 80430, 170663 and 459138.
                weightScale = maxRandomValue2 / (result1 + result2 + result3 + result4 + result5);

                result1 = result1 * weightScale;
                result2 = result2 * weightScale;
                result3 = result3 * weightScale;
                result4 = result4 * weightScale;
                result5 = result5 * weightScale;

                // Example: randomValue 200000 lies between about 170663 and 459138, so the fifth
                // cause is picked and labelled rank one.
                if (randomValue < result1)
                {
                    resultText3 = "悪性腫瘍〈主にがん〉";
                }
                else if (randomValue < result1 + result2)
                {
                    resultText3 = "肺炎";
                }
                else if (randomValue < result1 + result2 + result3)
                {
                    resultText3 = "脳血管疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4)
                {
                    resultText3 = "心疾患";
                }
                else if (randomValue < result1 + result2 + result3 + result4 + result5)
                {
                    resultText3 = "老衰";
                }
                else
                {
                    resultText3 = "珍しい原因";
                }
                ShowDeathResult();
            }
            else
            {
                PlaySurvivalSE();
            }
        }
    }

    /// <summary>
    /// Ends the life. It blocks further years, plays the death sound, writes the age, rank and
    /// cause, shows the result panel and schedules GameClear.
    /// </summary>
    private void ShowDeathResult()
    {
        // Set first, so a held repeat that arrives during the 1.5 s wait is turned away by
        // OnButtonClick1.
        isProcessing = true;
        // Sound 24 plays only here, on a death roll; survivals use 25, 26 or 27.
        SE_1.PlaySE(24);

        // Uses the same cumulative tests as the cause chain, on the same randomValue and scaled
        // slices, so the slice index maps straight to a rank: the first slice is rank five and the
        // fifth slice is rank one.
        if (randomValue < result1)
        {
            // Example: at age 0 with randomValue 30, which is under 60, the text is the age
            // followed by the rank-five label.
            resultText1.text = clickCount.ToString() + "歳 原因 第五位";
        }
        else if (randomValue < result1 + result2)
        {
            resultText1.text = clickCount.ToString() + "歳 原因 第四位";
        }
        else if (randomValue < result1 + result2 + result3)
        {
            resultText1.text = clickCount.ToString() + "歳 原因 第三位";
        }
        else if (randomValue < result1 + result2 + result3 + result4)
        {
            resultText1.text = clickCount.ToString() + "歳 原因 第二位";
        }
        else if (randomValue < result1 + result2 + result3 + result4 + result5)
        {
            // In every band this last slice holds the largest weight, which is why it gets the
            // rank-one label.
            resultText1.text = clickCount.ToString() + "歳 原因 第一位";
        }
        else
        {
            // Reached only when the cause chain also fell through to its last case, so the label
            // and the cause stay in step.
            resultText1.text = clickCount.ToString() + "歳 原因 圏外";
        }
        // resultText3 still holds the cause just picked, since nothing between the chain and this
        // line changes it.
        resultText2.text = resultText3 + "で人生を終えた";

        // 結果オブジェクトのアクティブ化
        resultObject1.SetActive(true);
        // GameClear runs 1.5 s later rather than here, so the result panel is shown before the
        // clear screen is filled.
        StartCoroutine(WaitAndGameClear(1.5f));
    }

    /// <summary>
    /// Picks the survival sound from isPlaySE26 and from how the tap arrived, then flips
    /// isPlaySE26.
    /// </summary>
    private void PlaySurvivalSE()
    {
        // On the other survivals the sound depends on how the tap arrived. From Update,
        // pressHeldTime has not yet been reset, so a held repeat plays 25. A tap with
        // pressHeldTime below clickInterval plays 27.
        if (isPlaySE26)
        {
            // isPlaySE26 starts true, so the first survival of a life, and every odd-numbered
            // survival after it, plays 26 however the tap arrived.
            SE_1.PlaySE(26);
        }
        else if (pressHeldTime >= clickInterval)
        {
            SE_1.PlaySE(25);
        }
        else
        {
            SE_1.PlaySE(27);
        }

        // フラグを交互に切り替え
        isPlaySE26 = !isPlaySE26;
    }

    /// <summary>
    /// Turns a held button into repeated years: the first after 0.35 s, then one every 0.15 s while
    /// the button stays down.
    /// </summary>
    void Update()
    {
        if (isButtonPressed)
        {
            // Counts only while held; OnButtonPressUp resets the count on release.
            pressHeldTime += Time.deltaTime;

            // At most one repeat fires per frame, and any time past the interval is dropped when
            // the count resets. At 10 fps, with 0.1 s frames, the 0.15 s interval is reached only
            // on the second frame, so repeats come every 0.2 s.
            if (pressHeldTime >= clickInterval)
            {
                // Runs before pressHeldTime is reset, so PlaySurvivalSE can tell a repeat
                // from a tap.
                OnButtonClick1();

                pressHeldTime = 0f;
                // Later repeats come faster than the first one. Only OnButtonPressUp restores 0.35
                // s.
                clickInterval = 0.15f;
            }
        }
    }

    /// <summary>
    /// Only starts the hold timer and adds no year by itself.
    /// </summary>
    public void OnButtonPressDown()
    {
        isButtonPressed = true;
    }

    /// <summary>
    /// Clears the hold state, so the next press waits the full 0.35 s again before repeating.
    /// </summary>
    public void OnButtonPressUp()
    {
        isButtonPressed = false;
        pressHeldTime = 0f;
        clickInterval = 0.35f;
    }

    /// <summary>
    /// Waits waitTime seconds of scaled game time, because WaitForSeconds follows Time.timeScale,
    /// then fills the clear screen.
    /// </summary>
    IEnumerator WaitAndGameClear(float waitTime)
    {
        // StartCoroutine runs this body up to the first yield at once, so the hold is released
        // within the same call that ended the life and Update stops firing repeats.
        OnButtonPressUp();

        // 指定された秒数だけ待機
        yield return new WaitForSeconds(waitTime);

        // ウェイト終了後にGameClearを呼び出す
        GameClear();
    }

    /// <summary>
    /// Saves the best age and fills the shared clear screen, with a separate path for lives that
    /// reach 100.
    /// </summary>
    private void GameClear()
    {
        // Looked up when the clear screen is filled; the instance found is used below for the
        // sprite, the points and the texts.
        UI_1 ui = FindObjectOfType<UI_1>();

        // GetFloat returns 0 when the key is missing, so a first life that ends at age 0 stores
        // nothing. The test is strict, so a life that only equals the best leaves it unchanged.
        if (clickCount > PlayerPrefs.GetFloat("BestTime9"))
        {
            // Stored as a float, the same type that is read above.
            PlayerPrefs.SetFloat("BestTime9", clickCount);
        }

        // Age 100 or more means the life reached the open-ended band; any earlier death takes the
        // other path.
        if (100 <= clickCount)
        {
            UI_1.ClearAnimationON1();
            // Index 0 is used for lives that reach 100; index 1 below is used for every earlier
            // death.
            ui.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[0];

            // Written and saved only on the first such life; later ones find 1 already stored and
            // skip both steps.
            if (PlayerPrefs.GetInt("Mission9", 0) != 1)
            {
                PlayerPrefs.SetInt("Mission9", 1);
                // Save is called only in this branch; the best-age write above has no Save of its
                // own in this method.
                PlayerPrefs.Save();
            }
        }
        else
        {
            UI_1.ClearAnimationON3();
            ui.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[1];
        }
        
        // Receives the age reached, the same value compared against the stored best.
        ui.Point(clickCount);
        ui.ClearText1.text = "歩んだ人生";
        // Built from the same clickCount shown in the rank label and on the counter.
        ui.ClearText2.text = $"{clickCount}" + "年";
    }
}
