/*
 * Runs a four-choice quiz that lights one prefecture on a dimmed map and asks the player to name
 * it, going through all 47 once in random order. Start wires the hover, zoom, reset and character
 * handlers, fills remainingIndexes with 1–47 and calls GenerateQuiz. A correct answer goes
 * straight to GenerateQuiz; a wrong one shows marks and an overlay whose click does. GenerateQuiz
 * calls GameClear once the list is empty. The static UI_1.Button1 flag is shared as an input lock:
 * click handlers clear it, run a short coroutine and set it again. Update drags the map only while
 * it is scaled away from its starting size.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;

public class Play_8 : MonoBehaviour
{
    public GameObject StartButton1;//スタートボタン
    /// <summary>
    /// Indexed with the same numbers as the prefectures array, so prefecture 1–47 maps to the same
    /// slot here and the array needs at least 48 entries for HighlightPrefecture.
    /// </summary>
    public Image[] prefectureImages; // 都道府県の画像配列
    public Button[] answerButtons; // 解答ボタンの配列
    public TextMeshProUGUI[] buttonTexts; // ボタンに表示するテキスト(都道府県名)の配列
    /// <summary>
    /// Indexed by button position, parallel to answerButtons and buttonTexts.
    /// </summary>
    public GameObject[] correctMarks; // 正解を示すマークの配列
    public GameObject[] incorrectMarks; // 不正解を示すマークの配列
    public GameObject nextButtonOverlay; // 次の問題ボタンのオーバーレイ
    public TextMeshProUGUI nextButtonText; // 次の問題ボタンのテキスト

    // 状態管理用の変数
    private string correctAnswer; // 正解の都道府県名
    private int correctIndex; // 正解の都道府県のインデックス
    /// <summary>
    /// Holds prefecture numbers not yet asked; each question removes one, so its Count also drives
    /// the progress counter and the end of the game.
    /// </summary>
    private List<int> remainingIndexes; // 未出題の都道府県のインデックスを管理

    // アニメーションのパラメータ
    private const float ScaleUpFactor = 1.05f; // 拡張倍率
    private const float AnimationDuration = 0.05f; // 遷移にかかる時間

    //[リセットボタン]
    public Button resetButton; // リセットボタン
    private const float DefaultScale = 1f; // 元のサイズ
    /// <summary>
    /// Kept so a new hover can stop the previous scale animation before starting its own.
    /// </summary>
    private Coroutine currentScalingCoroutine; // 実行中のCoroutine

    // [ズームと移動]
    public RectTransform mapRect; // 地図のRectTransform
    public Button zoomInButton; // ズームインボタン
    public Button resetMapButton; // 地図の初期状態に戻すボタン
    private Vector3 initialPosition; // 地図の初期位置
    private Vector3 initialScale; // 地図の初期スケール
    private const int MaxZoomClicks = 5; // ズームインを許可する最大回数
    /// <summary>
    /// Counts zooms since the last reset; capped at MaxZoomClicks, so the scale tops out at 1.3^5 ≈
    /// 3.71 times initialScale.
    /// </summary>
    private int currentZoomClicks = 0; // 現在のズームクリック回数

    /// <summary>
    /// Multiplies the per-frame Mouse X/Y axis values in Update to get anchoredPosition movement.
    /// </summary>
    private float moveSpeed = 50f; // ドラッグ移動速度の調整用
    private bool isDragging = false; // ドラッグ中かどうか

    // 都道府県リスト (1~47)
    private string[] prefectures = new string[]
    {"日本",
        "北海道", "青森県", "岩手県", "宮城県", "秋田県", "山形県", "福島県",
        "茨城県", "栃木県", "群馬県", "埼玉県", "千葉県", "東京都", "神奈川県",
        "新潟県", "富山県", "石川県", "福井県", "山梨県", "長野県", "岐阜県",
        "静岡県", "愛知県", "三重県", "滋賀県", "京都府", "大阪府", "兵庫県",
        "奈良県", "和歌山県", "鳥取県", "島根県", "岡山県", "広島県", "山口県",
        "徳島県", "香川県", "愛媛県", "高知県", "福岡県", "佐賀県", "長崎県",
        "熊本県", "大分県", "宮崎県", "鹿児島県", "沖縄県"
    };
    //[サポートキャラ]
    public Button CharacterButton;
    /// <summary>
    /// Shown only while the character card faces front.
    /// </summary>
    public GameObject Number1;//データ
    /// <summary>
    /// Shows how many sprites exist for the current prefecture.
    /// </summary>
    public TextMeshProUGUI Number2;

    //都道府県の問題数を更新
    private int totalQuestions; // 最初の問題数
    /// <summary>
    /// Counts only answers right on the first try; a wrong answer moves on through the overlay
    /// without incrementing it.
    /// </summary>
    private int correctAnswers; // 正解数
    public TextMeshProUGUI questionCounterText; // "現在の問題数/全問題数" のUI

    public Sprite frontSprite; // 表面スプライト
    public Sprite backSprite;  // 裏面スプライト
    private bool isFront = false; // 現在の表裏状態 (false=裏, true=表)

    //[キャラスプライト]
    public Sprite[] Prefecture01_Hokkaido;  // 北海道
    /// <summary>
    /// Each array holds sprites for one prefecture; SetCharacterImage maps prefecture numbers 1–47
    /// to these fields and picks one at random, and an empty or unassigned array gives a zero
    /// count.
    /// </summary>
    public Sprite[] Prefecture02_Aomori;    //青森県
    public Sprite[] Prefecture03_Iwate;     // 岩手県
    public Sprite[] Prefecture04_Miyagi;    // 宮城県
    public Sprite[] Prefecture05_Akita;     // 秋田県
    public Sprite[] Prefecture06_Yamagata;  // 山形県
    public Sprite[] Prefecture07_Fukushima; // 福島県
    public Sprite[] Prefecture08_Ibaraki;   // 茨城県
    public Sprite[] Prefecture09_Tochigi;   // 栃木県
    public Sprite[] Prefecture10_Gunma;     // 群馬県
    public Sprite[] Prefecture11_Saitama;   // 埼玉県
    public Sprite[] Prefecture12_Chiba;     // 千葉県
    public Sprite[] Prefecture13_Tokyo;     // 東京都
    public Sprite[] Prefecture14_Kanagawa;  // 神奈川県
    public Sprite[] Prefecture15_Niigata;   // 新潟県
    public Sprite[] Prefecture16_Toyama;    // 富山県
    public Sprite[] Prefecture17_Ishikawa;  // 石川県
    public Sprite[] Prefecture18_Fukui;     // 福井県
    public Sprite[] Prefecture19_Yamanashi; // 山梨県
    public Sprite[] Prefecture20_Nagano;    // 長野県
    public Sprite[] Prefecture21_Gifu;      // 岐阜県
    public Sprite[] Prefecture22_Shizuoka;  // 静岡県
    public Sprite[] Prefecture23_Aichi;     // 愛知県
    public Sprite[] Prefecture24_Mie;       // 三重県
    public Sprite[] Prefecture25_Shiga;     // 滋賀県
    public Sprite[] Prefecture26_Kyoto;     // 京都府
    public Sprite[] Prefecture27_Osaka;     // 大阪府
    public Sprite[] Prefecture28_Hyogo;     // 兵庫県
    public Sprite[] Prefecture29_Nara;      // 奈良県
    public Sprite[] Prefecture30_Wakayama;  // 和歌山県
    public Sprite[] Prefecture31_Tottori;   // 鳥取県
    public Sprite[] Prefecture32_Shimane;   // 島根県
    public Sprite[] Prefecture33_Okayama;   // 岡山県
    public Sprite[] Prefecture34_Hiroshima; // 広島県
    public Sprite[] Prefecture35_Yamaguchi; // 山口県
    public Sprite[] Prefecture36_Tokushima; // 徳島県
    public Sprite[] Prefecture37_Kagawa;    // 香川県
    public Sprite[] Prefecture38_Ehime;     // 愛媛県
    public Sprite[] Prefecture39_Kochi;     // 高知県
    public Sprite[] Prefecture40_Fukuoka;   // 福岡県
    public Sprite[] Prefecture41_Saga;      // 佐賀県
    public Sprite[] Prefecture42_Nagasaki;  // 長崎県
    public Sprite[] Prefecture43_Kumamoto;  // 熊本県
    public Sprite[] Prefecture44_Oita;      // 大分県
    public Sprite[] Prefecture45_Miyazaki;  // 宮崎県
    public Sprite[] Prefecture46_Kagoshima; // 鹿児島県
    public Sprite[] Prefecture47_Okinawa;   // 沖縄県

    // Start is called before the first frame update
    void Start()
    {
        // Opens the shared input lock so answer, zoom, reset and character clicks are accepted.
        UI_1.Button1 = true;

        Number1.SetActive(false);
        CharacterButton.GetComponent<Image>().sprite = backSprite;

        SetBrightness(0.5f); // 明るさを設定

        // 各ボタンにイベントリスナーを追加
        foreach (Button button in answerButtons)
        {
            // EventTrigger is added at runtime so PointerEnter can start the grow animation; the
            // foreach variable is a fresh variable per iteration in C# 5 and later, so each lambda
            // scales its own button.
            EventTrigger buttonTrigger = button.gameObject.AddComponent<EventTrigger>();

            EventTrigger.Entry hoverEnter = new EventTrigger.Entry();
            hoverEnter.eventID = EventTriggerType.PointerEnter;
            hoverEnter.callback.AddListener((data) => { OnButtonHoverEnter(button); });
            buttonTrigger.triggers.Add(hoverEnter);
        }

        // 初期値を保存
        initialPosition = mapRect.anchoredPosition;
        // Saved before any zoom so ResetMap can restore them and Update can tell whether the map
        // is zoomed.
        initialScale = mapRect.localScale;

        // イベントリスナー追加
        zoomInButton.onClick.AddListener(ZoomInMap);
        resetMapButton.onClick.AddListener(ResetMap);
        CharacterButton.onClick.AddListener(ToggleImage);

        // Hovering the reset button returns every answer button to scale 1, undoing any hover
        // enlargement.
        EventTrigger resetButtonTrigger = resetButton.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry hoverEnter1 = new EventTrigger.Entry();
        hoverEnter1.eventID = EventTriggerType.PointerEnter;
        hoverEnter1.callback.AddListener((data) => { ResetButtonSizes(); });
        resetButtonTrigger.triggers.Add(hoverEnter1);

        nextButtonOverlay.SetActive(false); // 最初は「次の問題へ」ボタンを非表示
        // Numbers 1–47 match positions in prefectures; 0 is left out, so the leading entry is
        // never asked.
        remainingIndexes = Enumerable.Range(1, 47).ToList(); // 47県を初期化
        totalQuestions = remainingIndexes.Count; //最初の問題数を正解数管理に保存
        correctAnswers = 0; // 正解数を初期化
        // Shows 0 / 47 here; GenerateQuiz then removes the first question and updates it to 1 /
        // 47.
        UpdateQuestionCounter(); // 初期状態の問題数を表示
        GenerateQuiz(); // 問題生成

        UI_1.ToggleSceneChange(false, UI_1.SceneChangeTime1); // シーン開始演出を実行
    }

    // 明るさを設定するメソッド
    public void SetBrightness(float brightness)
    {
        // Only RGB are overwritten, all with the same value, and alpha is kept; 0.5 dims each map
        // piece to half, while 1 shows the sprite's own colours.
        foreach (Image prefecture in prefectureImages)
        {
            if (prefecture != null)
            {
                Color color = prefecture.color;
                color.r = brightness;   // 赤成分
                color.g = brightness;   // 緑成分
                color.b = brightness;   // 青成分
                prefecture.color = color;
            }
        }
    }

    // 指定された都道府県を強調
    public void HighlightPrefecture(int index, float brightness)
    {
        // index is a prefecture number 1–47, used directly as the array position.
        if (prefectureImages[index] != null)
        {
            Color color = prefectureImages[index].color;
            color.r = brightness;
            color.g = brightness;
            color.b = brightness;
            prefectureImages[index].color = color;
        }
    }

    public void GameStart()
    {
        // Music starts when the start button is pressed, and the button is then slid 1500 units up
        // over 0.3 s.
        BGM_1.PlayBGM(2);

        RectTransform rectTransform = StartButton1.GetComponent<RectTransform>();
        if (rectTransform != null)
        {
            StartCoroutine(MoveButtonSmoothly(rectTransform, 1500f, 0.3f)); // 演出時間0.3秒
        }
    }
    private IEnumerator MoveButtonSmoothly(RectTransform rectTransform, float distanceY, float duration)
    {
        Vector2 startPosition = rectTransform.anchoredPosition; // 現在の位置を取得
        Vector2 targetPosition = new Vector2(startPosition.x, startPosition.y + distanceY); // 目標位置を計算
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            // Each step is capped at 1/60 s so a slow frame cannot make the button jump; at 30 fps
            // the 0.3 s slide still takes 18 frames, about 0.6 s of real time.
            elapsedTime += Mathf.Min(Time.deltaTime, 0.016666668f); // 最大刻みをDeltaTimeに
            rectTransform.anchoredPosition = Vector2.Lerp(startPosition, targetPosition, elapsedTime / duration);
            yield return null; // 次のフレームまで待機
        }

        // Also covers a zero or negative duration, where the loop body never runs.
        rectTransform.anchoredPosition = targetPosition; // 最終位置を設定
    }
    private void GenerateQuiz()
    {
        // Reached after the 47th question is answered; GameClear shows the result and no new
        // question is built.
        if (remainingIndexes.Count == 0) // 全問題終了時
        {
            GameClear();
            return;
        }

        // Undoes the previous question's highlight before the new one is lit.
        SetBrightness(0.5f); // 問題開始前に都道府県の明度を元に戻す

        // 前回の演出をリセット
        foreach (var correctMark in correctMarks)
            correctMark.SetActive(false);
        foreach (var incorrectMark in incorrectMarks)
            incorrectMark.SetActive(false);
        nextButtonOverlay.SetActive(false);

        // 正解を決定
        int index;
        // The difference is zero only before any question has been taken, which marks the first
        // question.
        if (totalQuestions - remainingIndexes.Count == 0) // 最初の1問目
        {
            // 沖縄県以外から問題を選ぶ
            var nonOkinawaIndexes = remainingIndexes.Where(prefectureIndex => prefectures[prefectureIndex] != "沖縄県").ToList();
            index = UnityEngine.Random.Range(0, nonOkinawaIndexes.Count);
            correctIndex = nonOkinawaIndexes[index];
            // Remove takes the value here because index points into the filtered list, not into
            // remainingIndexes.
            remainingIndexes.Remove(correctIndex); // 未出題リストから削除
        }
        else // その他の問題
        {
            // すでに出題されていない都道府県の中から選ぶ
            index = UnityEngine.Random.Range(0, remainingIndexes.Count);
            correctIndex = remainingIndexes[index]; // インデックス（1〜47）
            // Here index is a position in remainingIndexes itself, so RemoveAt is used.
            remainingIndexes.RemoveAt(index); // 未出題リストから削除
        }
        correctAnswer = prefectures[correctIndex]; // 正解の都道府県名

        // 正解の都道府県を強調 (明度1)
        HighlightPrefecture(correctIndex, 1f);

        // 解答ボタンの選択肢を設定
        List<string> choices = new List<string> { correctAnswer };
        // Draws prefecture numbers 1–47 (Range's int upper bound 48 is exclusive) until four
        // distinct names exist, so the correct name appears once and entry 0 never appears as a
        // distractor.
        while (choices.Count < 4)
        {
            int randomIndex;

            //再抽選を防止
            randomIndex = UnityEngine.Random.Range(1, prefectures.Length);

            // ランダム抽出した都道府県名
            string randomChoice = prefectures[randomIndex];

            if (!choices.Contains(randomChoice))
            {
                choices.Add(randomChoice);
            }
        }
        // Without this the correct answer would always sit on the first button.
        ShuffleList(choices); // 配列の順序をシャッフル

        // 各ボタンの設定
        for (int i = 0; i < answerButtons.Length; i++)
        {
            // choices has four entries, so answerButtons and buttonTexts must hold no more than
            // four.
            buttonTexts[i].text = choices[i];
            // Capturing i itself would leave every listener with the loop's final value.
            int buttonIndex = i; // ラムダ式で捕捉するために複製
            // Old listeners are removed so a click does not also fire handlers from earlier
            // questions.
            answerButtons[i].onClick.RemoveAllListeners();
            answerButtons[i].onClick.AddListener(() => OnAnswerSelected(buttonIndex));
        }

        UpdateQuestionCounter(); // 問題数を更新
        SetCharacterImage(correctIndex); // サポートキャラ画像を変更
    }

    // リストをシャッフルするメソッド
    private void ShuffleList<T>(List<T> list)
    {
        // Swaps each position with a random position anywhere in the list, possibly itself.
        for (int i = 0; i < list.Count; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, list.Count);
            T temp = list[i];
            list[i] = list[randomIndex];
            list[randomIndex] = temp;
        }
    }


    //リセットボタン
    // ボタンにマウスが乗ったとき
    private void OnButtonHoverEnter(Button hoveredButton)
    {
        // 他のボタンを元のスケールに戻す
        foreach (Button button in answerButtons)
        {
            if (button != hoveredButton)
            {
                button.transform.localScale = new Vector3(DefaultScale, DefaultScale, DefaultScale); // 即時に元のサイズに戻す
            }
        }

        // Stopping the running animation keeps two Lerps from writing scales at once; the
        // previously hovered button was already snapped back to 1 in the loop above.
        if (currentScalingCoroutine != null)
        {
            StopCoroutine(currentScalingCoroutine); // 実行中のCoroutineを中止
        }

        // 新規レープの実行
        currentScalingCoroutine = StartCoroutine(ScaleButton(hoveredButton.transform, ScaleUpFactor));
    }

    // ボタンサイズをスムーズに変更する
    private IEnumerator ScaleButton(Transform buttonTransform, float targetScale)
    {
        Vector3 originalScale = buttonTransform.localScale;
        // Z stays at 1 while X and Y go to targetScale, e.g. 1.05.
        Vector3 target = new Vector3(targetScale, targetScale, 1f);
        float elapsedTime = 0f;

        // At 0.05 s the grow finishes in about three frames at 60 fps.
        while (elapsedTime < AnimationDuration)
        {
            buttonTransform.localScale = Vector3.Lerp(originalScale, target, elapsedTime / AnimationDuration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // Ends exactly on target, because the Lerp inside the loop runs before the time step and
        // so never reaches t = 1.
        buttonTransform.localScale = target;
    }

    // ボタンのサイズを1.0倍に戻す
    public void ResetButtonSizes()
    {
        foreach (Button button in answerButtons)
        {
            button.transform.localScale = new Vector3(DefaultScale, DefaultScale, DefaultScale);
        }
    }

    // [解答が選択されたとき]
    public void OnAnswerSelected(int buttonIndex)
    {
        // The lock blocks a second answer while the first is being handled.
        if (UI_1.Button1) // 連続して押せないように
        {
            UI_1.Button1 = false;
            StartCoroutine(HandleAnswerSelected(buttonIndex));
        }
    }

    //解答を選択したときの処理
    private IEnumerator HandleAnswerSelected(int buttonIndex)
    {
        // Correctness is decided by comparing the clicked button's text to correctAnswer, not by
        // button position.
        if (buttonTexts[buttonIndex].text == correctAnswer)
        {
            // 正解
            if (remainingIndexes.Count != 0) // 最終問題ではないとき
                SE_1.PlaySE(23);

            yield return new WaitForSeconds(0.1f);
            // On the last question remainingIndexes is already empty, so the sound above is
            // skipped and GenerateQuiz calls GameClear.
            correctAnswers++; // 正解数
            GenerateQuiz(); // 新しい問題に進む
        }
        else
        {
            // 不正解
            SE_1.PlaySE(18);

            yield return new WaitForSeconds(0.1f);
            // Marks are indexed by button position; the correct button is found again by its text.
            incorrectMarks[buttonIndex].SetActive(true); // 自分の選択肢マーク
            int correctButtonIndex = FindCorrectAnswerIndex(); // 正解の選択肢マーク
            correctMarks[correctButtonIndex].SetActive(true);

            nextButtonText.text = "画面をクリックしてください";
            nextButtonOverlay.SetActive(true); // 次の問題ポタンへ

        }

        // 「次の問題へ」ボタンの動作設定
        nextButtonOverlay.GetComponent<Button>().onClick.RemoveAllListeners();
        // Listeners are replaced on every answer so one overlay click runs GenerateQuiz once and
        // hides the overlay.
        nextButtonOverlay.GetComponent<Button>().onClick.AddListener(() =>
        {
            GenerateQuiz();
            nextButtonOverlay.SetActive(false);
        });

        // 通常状態へ戻す
        UI_1.Button1 = true;
    }

    // 正解の選択肢インデックスを取得
    private int FindCorrectAnswerIndex()
    {
        // Returns the first button whose text equals correctAnswer, or -1 when none does.
        for (int i = 0; i < buttonTexts.Length; i++)
        {
            if (buttonTexts[i].text == correctAnswer)
            {
                return i;
            }
        }
        return -1; // 見つからない場合
    }

    //ステージクリア
    void GameClear()
    {
        // Gets the UI_1 instance in the scene whose clear-screen fields are filled below.
        UI_1 ui = Object.FindObjectOfType<UI_1>();
        // The stored best is read as a float with default 0, so the first finish with at least one
        // correct answer stores its count.
        if (correctAnswers > PlayerPrefs.GetFloat("BestTime8"))
        {
            PlayerPrefs.SetFloat("BestTime8", correctAnswers);
        }
        // Thresholds are strict: 41 or more correct uses sprite 0, 21–40 uses sprite 1 with the
        // same animation call, and 20 or fewer uses the other animation call with sprite 1.
        if (correctAnswers > 20) //(20問以上)
        {
            UI_1.ClearAnimationON1(); //アニメーション演出

            if (correctAnswers > 40) //40問以上はベスト演出に切替
            {
                ui.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[0];

                //ボーナスミッション
                if (PlayerPrefs.GetInt("Mission8", 0) != 1 && correctAnswers == totalQuestions) //県問題で全員正解
                    {
                        // Set only when all 47 questions were answered right first time and the
                        // flag was not already 1.
                        PlayerPrefs.SetInt("Mission8", 1);
                        PlayerPrefs.Save();
                    }
            }
            else
                ui.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[1];
        }
        else
        {
            UI_1.ClearAnimationON2();
            ui.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[1];
        }
        // Awards 10 points per correct answer, e.g. 45 correct gives 450.
        ui.Point(correctAnswers * 10);

        ui.ClearText1.text = "正解率";
        ui.ClearText2.text = correctAnswers.ToString() + " / " + totalQuestions.ToString();

    }

    // 問題数を更新
    private void UpdateQuestionCounter()
    {
        // Questions taken so far, counting the one on screen: after three removals it shows 3 /
        // 47.
        int currentQuestion = totalQuestions - remainingIndexes.Count;
        questionCounterText.text = $"{currentQuestion} / {totalQuestions}";
    }

    // [ズームと移動]
    // 拡大倍率
    private float zoomScale = 1.3f;
    // ズームインボタンが押されたときの動作
    public void ZoomInMap()
    {
        // Below the limit a click zooms only when the lock is open; at the limit the refusal sound
        // plays regardless of the lock.
        if (currentZoomClicks < MaxZoomClicks)
        {
            if (UI_1.Button1)
            {
                UI_1.Button1 = false; 
                StartCoroutine(HandleZoomInMap(true));
            }
        }
        else
        {
            StartCoroutine(HandleZoomInMap(false));
        }
    }

    private IEnumerator HandleZoomInMap(bool canZoom)
    {
        if (canZoom)
        {
            SE_1.PlaySE(5); // 決定SE
            yield return new WaitForSeconds(0.1f);

            // Scale compounds by 1.3 per click: two clicks give 1.69.
            mapRect.localScale *= zoomScale;
            currentZoomClicks++;
            UI_1.Button1 = true;
        }
        else
        {
            SE_1.PlaySE(6); // キャンセルSE
        }
    }

    // 地図の初期設定に戻るボタンが押されたときの動作
    public void ResetMap()
    {
        if (UI_1.Button1)
        {
            UI_1.Button1 = false; 
            StartCoroutine(HandleResetMap());
        }
    }

    private IEnumerator HandleResetMap()
    {
        SE_1.PlaySE(5); // ハートビートSE
        yield return new WaitForSeconds(0.1f);

        // Restoring scale exactly makes Update's isZoomed false, which also stops any drag.
        mapRect.localScale = initialScale;
        mapRect.anchoredPosition = initialPosition; // 地図の位置をリセット
        currentZoomClicks = 0; // ズームクリック回数をリセット
        UI_1.Button1 = true;
    }

    /// <summary>
    /// Unity's Vector3 != compares approximately, so after ResetMap restores initialScale the map
    /// counts as not zoomed.
    /// </summary>
    void Update()
    {
        // マウスの押下状態を判定
        bool isZoomed = mapRect.localScale != initialScale;
        // 地図ドラッグ操作
        if (Input.GetMouseButtonDown(0) && isZoomed)
        {
            // A drag can begin only from a press made while zoomed, and the press can be anywhere
            // on screen.
            isDragging = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            // Any release ends the drag, zoomed or not.
            isDragging = false;
        }

        if (isDragging == true && isZoomed)
        {
            // マウスの移動量を取得 (ローカル移動量a = マウスの移動量b × モニターのピクセル数c ÷ モニターの解像度d)
            float mouseX = Input.GetAxis("Mouse X");
            // Mouse X/Y axis values change per frame; multiplied by moveSpeed, a reading of 0.2
            // moves the map 10 units.
            float mouseY = Input.GetAxis("Mouse Y");

            // 地図の位置を更新
            mapRect.anchoredPosition += new Vector2(mouseX * moveSpeed, mouseY * moveSpeed);
        }
    }

    private void ToggleImage()
    {
        // Same input lock as the answer and zoom buttons.
        if (UI_1.Button1)
        {
            UI_1.Button1 = false; 
            StartCoroutine(HandleToggleImage());
        }
    }

    private IEnumerator HandleToggleImage()
    {
        Image buttonImage = CharacterButton.GetComponent<Image>();

        // isFront is flipped only after the wait, so inside the branch it still describes the card
        // before this click.
        if (isFront)
        {
            SE_1.PlaySE(9); // オープンSE
            yield return new WaitForSeconds(0.1f);
            Number1.SetActive(false);
            buttonImage.sprite = backSprite;  // 裏面に切り替え
        }
        else
        {
            SE_1.PlaySE(10); // ボお〜んSE
            yield return new WaitForSeconds(0.1f);
            Number1.SetActive(true);
            buttonImage.sprite = frontSprite;  // 表面に切り替え
        }

        isFront = !isFront;  // フラグを反転
        UI_1.Button1 = true;
    }

    /// <summary>
    /// Index 0 or any number outside 1–47 matches no case and leaves characterArray null.
    /// </summary>
    private void SetCharacterImage(int prefectureIndex)
    {
        Sprite[] characterArray = null;

        // 都道府県インデックスに応じて画像を設定
        switch (prefectureIndex)
        {
            case 1: characterArray = Prefecture01_Hokkaido; break;  // 北海道
            case 2: characterArray = Prefecture02_Aomori; break;    // 青森県
            case 3: characterArray = Prefecture03_Iwate; break;     // 岩手県
            case 4: characterArray = Prefecture04_Miyagi; break;    // 宮城県
            case 5: characterArray = Prefecture05_Akita; break;     // 秋田県
            case 6: characterArray = Prefecture06_Yamagata; break;  // 山形県
            case 7: characterArray = Prefecture07_Fukushima; break; // 福島県
            case 8: characterArray = Prefecture08_Ibaraki; break;   // 茨城県
            case 9: characterArray = Prefecture09_Tochigi; break;   // 栃木県
            case 10: characterArray = Prefecture10_Gunma; break;    // 群馬県
            case 11: characterArray = Prefecture11_Saitama; break;  // 埼玉県
            case 12: characterArray = Prefecture12_Chiba; break;    // 千葉県
            case 13: characterArray = Prefecture13_Tokyo; break;    // 東京都
            case 14: characterArray = Prefecture14_Kanagawa; break; // 神奈川県
            case 15: characterArray = Prefecture15_Niigata; break;  // 新潟県
            case 16: characterArray = Prefecture16_Toyama; break;   // 富山県
            case 17: characterArray = Prefecture17_Ishikawa; break; // 石川県
            case 18: characterArray = Prefecture18_Fukui; break;    // 福井県
            case 19: characterArray = Prefecture19_Yamanashi; break;// 山梨県
            case 20: characterArray = Prefecture20_Nagano; break;   // 長野県
            case 21: characterArray = Prefecture21_Gifu; break;     // 岐阜県
            case 22: characterArray = Prefecture22_Shizuoka; break; // 静岡県
            case 23: characterArray = Prefecture23_Aichi; break;    // 愛知県
            case 24: characterArray = Prefecture24_Mie; break;      // 三重県
            case 25: characterArray = Prefecture25_Shiga; break;    // 滋賀県
            case 26: characterArray = Prefecture26_Kyoto; break;    // 京都府
            case 27: characterArray = Prefecture27_Osaka; break;    // 大阪府
            case 28: characterArray = Prefecture28_Hyogo; break;    // 兵庫県
            case 29: characterArray = Prefecture29_Nara; break;     // 奈良県
            case 30: characterArray = Prefecture30_Wakayama; break; // 和歌山県
            case 31: characterArray = Prefecture31_Tottori; break;  // 鳥取県
            case 32: characterArray = Prefecture32_Shimane; break;  // 島根県
            case 33: characterArray = Prefecture33_Okayama; break;  // 岡山県
            case 34: characterArray = Prefecture34_Hiroshima; break;// 広島県
            case 35: characterArray = Prefecture35_Yamaguchi; break;// 山口県
            case 36: characterArray = Prefecture36_Tokushima; break;// 徳島県
            case 37: characterArray = Prefecture37_Kagawa; break;   // 香川県
            case 38: characterArray = Prefecture38_Ehime; break;    // 愛媛県
            case 39: characterArray = Prefecture39_Kochi; break;    // 高知県
            case 40: characterArray = Prefecture40_Fukuoka; break;  // 福岡県
            case 41: characterArray = Prefecture41_Saga; break;     // 佐賀県
            case 42: characterArray = Prefecture42_Nagasaki; break; // 長崎県
            case 43: characterArray = Prefecture43_Kumamoto; break; // 熊本県
            case 44: characterArray = Prefecture44_Oita; break;     // 大分県
            case 45: characterArray = Prefecture45_Miyazaki; break; // 宮崎県
            case 46: characterArray = Prefecture46_Kagoshima; break;// 鹿児島県
            case 47: characterArray = Prefecture47_Okinawa; break;  // 沖縄県
        }

        // An unassigned or empty array falls back to backSprite and a zero count.
        if (characterArray != null && characterArray.Length > 0)
        {
            // オフセットが適用された番号をランダムに決定
            int randomOffset = UnityEngine.Random.Range(0, characterArray.Length);
            // Range's int upper bound is exclusive, so any element 0..Length-1 can be chosen; with
            // three sprites the text shows 3.
            frontSprite = characterArray[randomOffset];
            Number2.text = $"該当キャラ\n{characterArray.Length}名";
        }
        else
        {
            frontSprite = backSprite;
            Number2.text = $"該当キャラ\n0名";
        }

        // ボタンの現在の状態に応じた画像変更
        if (isFront)
        {
            // Redrawn only while the card faces front; when it faces back, the new frontSprite
            // appears on the next toggle.
            CharacterButton.GetComponent<Image>().sprite = frontSprite;
        }
    }

    public void Mission800()//ボーナスミッション「都道府県」
    {
        // One-time reward: the first call adds 1000 points and saves the flag, and later calls
        // only play the other sound.
        if(PlayerPrefs.GetInt("Mission800", 0) != 1) // ボーナスミッション
        {
            SE_1.PlaySE(8); // エンディングSE

            UI_1 ui = Object.FindObjectOfType<UI_1>();
            ui.Point(1000);
            PlayerPrefs.SetInt("Mission800", 1);
            PlayerPrefs.Save();
        }
        else
        {
            SE_1.PlaySE(6); // キャンセルSE
        }
    }
}
