/*
 * Runs a tap-the-numbers-in-order round. Start picks the range from UI_1.Scene1 (3 gives 25, 4
 * gives 100), writes 24 distinct random numbers into hidden text elements and wires each text's
 * parent Button to OnButtonClick. GameStart starts the timer, fades the numbers in and slides the
 * start button away, and Update then counts elapsed time, capped at 99.99 seconds. A click is
 * accepted only if its number is the smallest one still in remainingNumbers, so the numbers must
 * be tapped in ascending order. Emptying that list stops the timer, updates PlayerPrefs and fills
 * the clear screen held by UI_1, with UI_1.Button1 acting as a shared lock while a click is
 * processed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Play_3 : MonoBehaviour
{
    public GameObject StartButton1;
    public GameObject StartButton2;

    public Sprite NORMAL1;
    public Sprite HARD1;
    /// <summary>
    /// Numbers not yet tapped correctly. It mirrors the 24 shown numbers and shrinks by one on each
    /// correct click, so its minimum is always the next required number.
    /// </summary>
    private List<int> remainingNumbers = new List<int>();
    public TextMeshProUGUI[] randomTexts; // 24個のTextMeshProUGUI要素
    private float fadeDuration1;
    /// <summary>
    /// Static; set in Start from the scene code and read by Replay. It is also the exclusive upper
    /// bound for the drawn numbers.
    /// </summary>
    public static int challenge1; //25までか100まで
    public GameObject Card1; // 縁起物
    public TextMeshProUGUI TimerText1; // タイマー表示用テキスト
    private float ElapsedTime1; // 経過時間
    private bool StartTime1;


   void Start()
    {
        UI_1.Button1 = true;
        StartTime1 = false;
        ElapsedTime1 = 0.0f;
        UI_1.Timer1 = 0;

        // Texts start invisible so the numbers cannot be read before GameStart fades them in.
        SetAllTextsAlpha(0);

        if (UI_1.Scene1 == 3)
        {
            StartButton2.GetComponent<Image>().sprite = NORMAL1;
            challenge1 = 25;
        }
        else if (UI_1.Scene1 == 4)
        {
            StartButton2.GetComponent<Image>().sprite = HARD1;
            challenge1 = 100;
        }

        DisplayRandomNumbers();

        // Picks a random picture from Image_1.ALLCard1. Integer Random.Range(0, 2) returns 0 or 1,
        // so the card is then turned either -90 or 90 degrees.
        int index = Random.Range(0, Image_1.ALLCard1.Length);
        Card1.GetComponent<SpriteRenderer>().sprite = Image_1.ALLCard1[index];

        float angle = Random.Range(0, 2) == 0 ? -90f : 90f;
        Card1.transform.rotation = Quaternion.Euler(0f, 0f, angle);

        UI_1.ToggleSceneChange(false, UI_1.SceneChangeTime1);
    }

    void SetAllTextsAlpha(float alpha)
    {
        foreach (var text in randomTexts)
        {
            if (text != null)
            {
                Color color = text.color;
                color.a = alpha;
                text.color = color;
            }
        }
    }
    public void GameStart()
    {
        StartTime1 = true;
        if (challenge1 == 25)
        {
            BGM_1.PlayBGM(2);
        }
        else if (challenge1 == 100)
        {
            BGM_1.PlayBGM(2);
        }
        FadeInAllTexts();
        RectTransform rectTransform = StartButton1.GetComponent<RectTransform>();
        if (rectTransform != null)
        {
            StartCoroutine(MoveButtonSmoothly(rectTransform, 1500f, 0.3f));
        }
    }
    private IEnumerator MoveButtonSmoothly(RectTransform rectTransform, float distanceY, float duration)
    {
        Vector2 startPosition = rectTransform.anchoredPosition;
        Vector2 targetPosition = new Vector2(startPosition.x, startPosition.y + distanceY);

        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            // Capping each step at 1/60 s means a slow frame cannot skip the motion: a 0.3 s move
            // takes at least 18 frames. The assignment after the loop lands it exactly on the
            // target.
            elapsedTime += Mathf.Min(Time.deltaTime, 1f / 60f); // フレームレートに依存しない補間
            rectTransform.anchoredPosition = Vector2.Lerp(startPosition, targetPosition, elapsedTime / duration);
            yield return null;
        }

        rectTransform.anchoredPosition = targetPosition;
    }

    private void DisplayRandomNumbers()
    {
        HashSet<int> randomNumbers = new HashSet<int>();
        // Adding to a HashSet ignores duplicates, so the loop runs until 24 distinct values exist.
        // Integer Random.Range excludes its upper bound: with 25 the draws are 1 to 24, so every
        // number appears, while with 100 they come from 1 to 99.
        while (randomNumbers.Count < 24)
        {
            randomNumbers.Add(Random.Range(1, challenge1)); // 重複を防ぐため
        }

        int index = 0;
        remainingNumbers.Clear(); // 新しい数字セットで毎回リセット
        foreach (int number in randomNumbers)
        {
            remainingNumbers.Add(number); // 数字を追加
            // randomTexts needs at least 24 elements; numbers fill them in the set's enumeration
            // order.
            randomTexts[index].text = number.ToString();
            index++;
        }

        SetupButtons();
    }
    void SetupButtons()
    {
        foreach (var text in randomTexts)
        {
            Button button = text.transform.parent.GetComponent<Button>(); // 親オブジェクトからButtonを取得
            if (button != null)
            {
                // The value is read back from the text and captured with its text and button, so
                // each listener reports its own number. Each text's parent must carry a Button to
                // be clickable.
                int number = int.Parse(text.text);
                button.onClick.AddListener(() => OnButtonClick(number, text, button));
            }
        }
    }

    public void FadeInAllTexts()
    {
        fadeDuration1 = 0.1f;  // フェードイン時間を0.1秒に設定

        if (randomTexts != null && randomTexts.Length > 0)
        {
            foreach (var text in randomTexts)
            {
                StartCoroutine(FadeTextAlpha(text, 0f, 1f, fadeDuration1));
            }
        }
    }

    private IEnumerator FadeTextAlpha(TextMeshProUGUI text, float startAlpha, float endAlpha, float duration)
    {
        if (text == null)
            yield break;

        float elapsedTimeY = 0f;
        Color color = text.color;

        while (elapsedTimeY < duration)
        {
            elapsedTimeY += Time.deltaTime;
            // Mathf.Lerp clamps its fraction to 0..1, so a long frame cannot push alpha past
            // endAlpha.
            color.a = Mathf.Lerp(startAlpha, endAlpha, elapsedTimeY / duration);
            text.color = color;
            yield return null;
        }
        color.a = endAlpha;
        text.color = color;
    }

    void Update()
    {
        if (!StartTime1) return; // ゲームが開始していない場合は処理を行わない

        // Time accumulates only after GameStart. F2 shows two decimals, so 12.3456 seconds
        // displays as TIME over 12.35.
        ElapsedTime1 += Time.deltaTime;

        // 100秒を超えないようにする
        if (ElapsedTime1 > 99.99f)
        {
            ElapsedTime1 = 99.99f;
        }

        // TimerText に経過時間を表示
        TimerText1.text = "TIME" + "\n" + ElapsedTime1.ToString("F2");
    }

    void OnButtonClick(int number, TextMeshProUGUI text, Button button)
    {
        // While UI_1.Button1 is false, other clicks return at once. Every path past this check
        // sets it back to true at the end of the method.
        if (!UI_1.Button1)
        {
            return;
        }
        UI_1.Button1 = false;

        // Returns int.MaxValue on an empty list, so no click can match once all numbers are taken.
        int minNumber = GetMinimumNumber();

        if (number == minNumber)
        {
            remainingNumbers.Remove(number);

                if (remainingNumbers.Count == 0)
                {
                // The timer stops before scoring, so the time shown and saved is final.
                StartTime1 = false;
                
                // **念のため、ElapsedTime1 を 99.99f を超えないように制限**
                if (ElapsedTime1 > 99.99f)
                {
                    ElapsedTime1 = 99.99f;
                }

                UI_1 CanvasUI = FindObjectOfType<UI_1>();
                UI_1.ClearAnimationON1();
                // 25 range: under 30 s earns 200 points, the first ClearTime10 sprite and the
                // Mission3 flag, otherwise 100 points and the second sprite. The 100 range uses 60
                // s, 400 or 300 points and Mission4. The stored best time is replaced only when
                // this run is lower.
                if (challenge1 == 25)
                {
                    // クリアタイムの保存
                    if (ElapsedTime1 < PlayerPrefs.GetFloat("BestTime3"))
                        {
                        PlayerPrefs.SetFloat("BestTime3", ElapsedTime1);
                    }

                    if (ElapsedTime1 < 30.0f)
                    {
                        CanvasUI.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[0];
                        CanvasUI.Point(200);

                        // Mission3すでに達成しているかチェック
                        if (PlayerPrefs.GetInt("Mission3", 0) != 1)
                        {
                            // **ミッション達成を保存**
                            PlayerPrefs.SetInt("Mission3", 1);
                            PlayerPrefs.Save();
                        }
                    }
                    else
                    {
                        CanvasUI.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[1];
                        CanvasUI.Point(100);
                    }
                }
                else if (challenge1 == 100)
                {
                    // クリアタイムの保存
                    if (ElapsedTime1 < PlayerPrefs.GetFloat("BestTime4"))
                        {
                        PlayerPrefs.SetFloat("BestTime4", ElapsedTime1);
                    }

                    if (ElapsedTime1 < 60.0f)
                    {
                        CanvasUI.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[0];
                        CanvasUI.Point(400);

                        // Mission4すでに達成しているかチェック
                        if (PlayerPrefs.GetInt("Mission4", 0) != 1)
                        {
                            // **ミッション達成を保存**
                            PlayerPrefs.SetInt("Mission4", 1);
                            PlayerPrefs.Save();
                        }
                    }
                    else
                    {
                        CanvasUI.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[1];
                        CanvasUI.Point(300);
                    }
                }



                // Saves the best time even when no mission flag was written above.
                PlayerPrefs.Save();

                CanvasUI.ClearText1.text = "CLEAR TIME";
                // The 00.00 format pads to two digits on each side, so 7.5 seconds shows as 07.50.
                CanvasUI.ClearText2.text = string.Format("{0:00.00}", ElapsedTime1);
            }
            else
            {
                // A correct tap that is not the last one only plays a sound. The button is hidden
                // 0.1 s later.
                SE_1.PlaySE(20);
            }

            StartCoroutine(DisableButtonAfterDelay(button));
        }
        else
        {
            // A wrong tap in the 100 range adds a 10 s penalty, which Update clamps to 99.99 on
            // the next frame. In the 25 range it only plays a sound.
            SE_1.PlaySE(21);

            // 選択ゲームだった場合
            if (challenge1 == 100)
            {
                ElapsedTime1 = ElapsedTime1 + 10.0f;
            }
        }
        UI_1.Button1 = true;
    }
    private IEnumerator DisableButtonAfterDelay(Button button)
    {
        yield return new WaitForSeconds(0.1f);
        button.gameObject.SetActive(false);
    }
    int GetMinimumNumber()
    {
        if (remainingNumbers.Count <= 0)
            return int.MaxValue;

        // Copies the list and scans it, at most 24 values.
        return Mathf.Min(remainingNumbers.ToArray());
    }

    public void Replay()
    {
        SE_1.PlaySE(2);
        // Reloads the range that was played: scene code 3 for 25, 4 for 100.
        UI_1.Scene1 = challenge1 == 100 ? 4 : 3;
        UI_1.ToggleSceneChange(true, 0.25f);
    }
}
