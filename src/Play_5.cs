/*
 * Runs a shopping round of six questions. Start gives each button a random sprite from
 * Image_1.Book10 and a distinct price from a fixed list, applies a random discount that depends on
 * UI_1.Scene1 (5 or 6), and stores the discounted price in a ButtonPrice component. It then sets
 * the target to the sum of two or three of those stored prices. Tapping an item pushes it onto the
 * basket and hides it; RemoveFromBasket undoes the latest addition. CheckAnswer compares the
 * basket total with the target: a match moves to a new question through a black fade, and a miss
 * adds a 20 s penalty and shows the difference. After the sixth answer, EndGame scores by time and
 * writes best times and mission flags to PlayerPrefs, with UI_1.Button1 serving as a shared lock
 * across the coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class Play_5 : MonoBehaviour
{
    public GameObject StartButton1;
    public GameObject StartButton2;

    public Sprite NORMAL1;
    public Sprite HARD1;
    public List<UnityEngine.UI.Button> buttons; // UnityEngine.UI.Button を明示的に指定
    public UnityEngine.UI.Button nextButton1; // 「次の商品」ボタン
    public GameObject nextButton2; // 「次の商品」ボタン
    public TextMeshProUGUI nextButtonText1; // テキストUI

    public GameObject Fade1; //フェード
    public List<TextMeshProUGUI> priceText; // 各ボタンのTMPテキスト
    public TextMeshProUGUI setAmountText; // 「つぎの金額」のTMPテキスト
    public TextMeshProUGUI basketCountText; // かごの中の数のテキスト
    public TextMeshProUGUI TimerText1; // タイマー表示用テキスト
    public TextMeshProUGUI StageCount1; // ステージ数
    public List<GameObject> discountStickers; // シール用のオブジェクトリスト
    public Sprite halfPriceSticker; // 半額シールのスプライト
    public Sprite tenPercentSticker; // 10%オフシールのスプライト
    public Sprite twentyPercentSticker; // 20%オフシールのスプライト
    public Sprite thirtyPercentSticker; // 30%オフシールのスプライト

    /// <summary>
    /// Sprites not yet used. AssignRandomSprites draws from this pool without replacement and
    /// refills it when fewer remain than there are buttons.
    /// </summary>
    private List<Sprite> availableSprites;
    /// <summary>
    /// Kept equal to the sum of prices in basketItems, because every add and remove uses the same
    /// stored price.
    /// </summary>
    private int basketTotal = 0; // かごの合計金額
    /// <summary>
    /// Counts every checked answer, right or wrong, so a wrong answer also uses up one of the six
    /// questions.
    /// </summary>
    private int answerCount = 0; //解答数チェック
    private const int totalQuestions = 6; //クリア数6

    private float ElapsedTime1; // 経過時間
    private const float penaltyTime = 20.0f; // 間違え時加算秒数
    private bool StartTime1;

private void Awake()
    {
        UI_1.Button1 = true;
        

// Scene 5 shows the NORMAL sprite and scene 6 the HARD one. The same scene code later chooses the
// discount rules and scoring.
if(UI_1.Scene1 ==5)
        {
          StartButton2.GetComponent<Image>().sprite = NORMAL1;
        }
else if(UI_1.Scene1 ==6)
        {
          StartButton2.GetComponent<Image>().sprite = HARD1;
        }
      
        
        // FadeOutAndNextGame reads this CanvasGroup to drive the overlay alpha. Awake runs before
        // Start, so it exists before any fade.
        Fade1.AddComponent<CanvasGroup>();
        Fade1.SetActive(false);
        nextButton2.SetActive(false);
        Hint1.SetActive(false);

        // Registers hover zoom on each zoom button. ZoomReset then starts them all at scale 1.
        foreach (Button button in ZoomButton1)
        {
            ZoomButton(button);
        }
        ZoomReset();
    }

    public void GameStart()
    {
        StartTime1 = true;
        BGM_1.PlayBGM(2);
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
            // Same movement as in the number game: each step is capped at 1/60 s, and the button
            // is snapped to the target after the loop.
            elapsedTime += Mathf.Min(Time.deltaTime, 1f / 60f); // フレームレートに依存しない補間
            rectTransform.anchoredPosition = Vector2.Lerp(startPosition, targetPosition, elapsedTime / duration);
            yield return null;
        }

        rectTransform.anchoredPosition = targetPosition;
    }

    public Button[] ZoomButton1; //ボタンを拡大するボタン
    private Coroutine currentZoomCoroutine;

    /// <summary>
    /// Adds a PointerEnter entry to the button's EventTrigger, creating the component if it is
    /// absent. No exit entry is added, so a button stays enlarged until another is hovered or
    /// ZoomReset runs.
    /// </summary>
    void ZoomButton(Button button)
    {
        EventTrigger trigger = button.gameObject.GetComponent<EventTrigger>();

        if (trigger == null)
        {
            trigger = button.gameObject.AddComponent<EventTrigger>();
        }

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;

        entry.callback.AddListener((BaseEventData eventData) =>
        {
            // Only one zoom coroutine runs at a time. The old one is stopped and every other
            // button is snapped back to 1, then this one grows to Zoom1 over 0.05 s.
            if (currentZoomCoroutine != null)
            {
                StopCoroutine(currentZoomCoroutine);
            }
            ResetOtherButtonScales(button);
            currentZoomCoroutine = StartCoroutine(SmoothScale(button.transform, Vector3.one * Zoom1, 0.05f));
        });

        trigger.triggers.Add(entry);
    }

    IEnumerator SmoothScale(Transform target, Vector3 targetScale, float duration)
    {
        Vector3 initialScale = target.localScale;
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            // The fraction is computed before time advances, so the first frame uses 0. The
            // assignment after the loop completes the scale.
            target.localScale = Vector3.Lerp(initialScale, targetScale, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        target.localScale = targetScale; // 最後に確実にscale値を適用
    }

    void ResetOtherButtonScales(Button currentButton)
    {
        foreach (Button button in ZoomButton1)
        {
            if (button != currentButton)
            {
                button.transform.localScale = Vector3.one; // 通常スケールに戻す
            }
        }
    }

    public void ZoomReset()
    {
        foreach (Button button in ZoomButton1)
        {
            button.transform.localScale = Vector3.one; // 通常スケールに戻す
        }
    }

    void Start()
    {
        // ToList makes a separate list, so drawing sprites from it leaves Image_1.Book10 intact.
        availableSprites = Image_1.Book10.ToList();
        // The order matters: UpdateSetAmount reads the ButtonPrice components that
        // AssignRandomSpritesAndPrices creates and fills.
        AssignRandomSpritesAndPrices();
        UpdateSetAmount();
        UpdateBasketUI();

        nextButton1.onClick.AddListener(() => CheckAnswer());

        foreach (var button in buttons)
        {
            // Each listener captures its own button, so a tap passes that button to AddToBasket.
            button.onClick.AddListener(() => AddToBasket(button));
         }

        UI_1.ToggleSceneChange(false, UI_1.SceneChangeTime1);
    }
    void Update()
    {
        if (!StartTime1) return; // ゲームが開始していない場合は処理を行わない

        // The timer only advances while StartTime1 is true, so it pauses while the hint is open.
        ElapsedTime1 += Time.deltaTime;

        // 100秒を超えないようにする
        if (ElapsedTime1 > 99.99f)
        {
            ElapsedTime1 = 99.99f;
        }

        // TimerText に経過時間を表示
        TimerText1.text = "TIME" + "\n" + ElapsedTime1.ToString("F2");
       
    }
    void UpdateSetAmount()
    {
        // ボタンに設定されている値段リストを取得
        List<int> buttonPrices = buttons
            .Select(button => {
                // ButtonPriceコンポーネントを取得
                var buttonPrice = button.GetComponent<ButtonPrice>();
                // A button without a ButtonPrice contributes 0.
                return buttonPrice != null ? buttonPrice.GetPrice() : 0;
            })
            .ToList();

        // ランダムに2つまたは3つの値段を選択
        int numSelections = Random.Range(2, 4); // 2または3
        // Ordering by Random.value shuffles the prices, and Take picks distinct buttons, so the
        // target can be met with exactly those items. Integer Random.Range(2, 4) gives 2 or 3; for
        // example, picking stored prices 50, 200 and 350 makes a target of 600.
        List<int> selectedPrices = buttonPrices.OrderBy(x => Random.value).Take(numSelections).ToList();

        // 合計値を計算
        setAmount = selectedPrices.Sum();

        // 結果を表示
        if (setAmountText != null)
        {
            setAmountText.text = setAmount.ToString() + "円";
        }
    }
    /// <summary>
    /// Base prices. Each round draws distinct values from this list, so at most five buttons
    /// receive a price.
    /// </summary>
    private int[] prices = new int[] { 100, 200, 300, 500, 1000 }; // 固定の値段リスト

    void AssignRandomSpritesAndPrices()
    {

AssignRandomSprites(); // 賞味期限の絵柄のチェンジ

        // ボタンに設定する値段をランダムに選択（buttons.Countの分だけ選び、安い順に並べる）
        List<int> selectedPrices = prices.OrderBy(x => Random.value).Take(buttons.Count).OrderBy(x => x).ToList();

        // 賞味期限のプライス
        // 日付更新の初期化処理（最初にシールを非表示にする）
        foreach (var sticker in discountStickers)
        {
            // Hides every sticker first, so earlier rounds' stickers disappear. Only the items
            // discounted in this round are shown again below.
            sticker.SetActive(false);
        }

        // 値段とシールを設定
        for (int i = 0; i < buttons.Count && i < selectedPrices.Count; i++)
        {
            var button = buttons[i];
            // The base prices were shuffled, cut to buttons.Count and sorted, so lower indices get
            // lower prices. Four buttons might receive 100, 300, 500 and 1000.
            int originalPrice = selectedPrices[i];

            int discountedPrice = originalPrice;
            string discountType = null; // 割引の種類を記録

            // In scene 5 each item has a 50% chance of half price. In scene 6 each of four
            // discounts has a 20% band of Random.value, leaving about 20% undiscounted. CeilToInt
            // rounds up; half of 100 gives 50.
            if (UI_1.Scene1 == 5)
            {
                // 通常: 半額50%の割引
                if (Random.value <= 0.5f)
                {
                    discountedPrice = Mathf.CeilToInt(originalPrice * 0.5f);
                    discountType = "HalfPrice";
                }
            }
            else if (UI_1.Scene1 == 6)
            {
                // 確率変更: 20%: 半額50%、20%: 10%オフ、20%: 20%オフ、20%: 30%オフ
                float random = Random.value;
                if (random <= 0.2f)
                {
                    discountedPrice = Mathf.CeilToInt(originalPrice * 0.5f);
                    discountType = "HalfPrice";
                }
                else if (random <= 0.4f)
                {
                    discountedPrice = Mathf.CeilToInt(originalPrice * 0.9f);
                    discountType = "TenPercentOff";
                }
                else if (random <= 0.6f)
                {
                    discountedPrice = Mathf.CeilToInt(originalPrice * 0.8f);
                    discountType = "TwentyPercentOff";
                }
                else if (random <= 0.8f)
                {
                    discountedPrice = Mathf.CeilToInt(originalPrice * 0.7f);
                    discountType = "ThirtyPercentOff";
                }
            }

            // 値段のテキストを設定
            if (i < priceText.Count)
            {
                // The label shows the original price, but ButtonPrice receives the discounted one.
                // The player has to apply the sticker's discount to reach the target.
                priceText[i].text = originalPrice.ToString() + "円";
            }

            // 割引シールを設定
            if (discountType != null && i < discountStickers.Count)
            {
                // Sticker i belongs to button i by index.
                var sticker = discountStickers[i];
                sticker.SetActive(true);
                var stickerImage = sticker.GetComponent<Image>();
                if (stickerImage != null)
                {
                    switch (discountType)
                    {
                        case "HalfPrice":
                            stickerImage.sprite = halfPriceSticker;
                            break;
                        case "TenPercentOff":
                            stickerImage.sprite = tenPercentSticker;
                            break;
                        case "TwentyPercentOff":
                            stickerImage.sprite = twentyPercentSticker;
                            break;
                        case "ThirtyPercentOff":
                            stickerImage.sprite = thirtyPercentSticker;
                            break;
                    }
                }
            }

            // 値段を保存して表示
            var buttonPrice = button.gameObject.GetComponent<ButtonPrice>();
            if (buttonPrice == null)
            {
                // Created in the first round and reused afterwards.
                buttonPrice = button.gameObject.AddComponent<ButtonPrice>();
            }
            buttonPrice.SetPrice(discountedPrice);
            // Reactivates the items hidden by basket additions in the previous round.
            button.gameObject.SetActive(true);
        }
    }

    Dictionary<UnityEngine.UI.Button, Sprite> buttonSpriteMap = new Dictionary<UnityEngine.UI.Button, Sprite>();
    void AssignRandomSprites()
    {
      // 足りなくなったらリストを復元

        if (availableSprites == null || availableSprites.Count < buttons.Count)
        {
            availableSprites = Image_1.Book10.ToList();
        }

        buttonSpriteMap.Clear(); // 以前の情報をリセット

        for (int i = 0; i < buttons.Count; i++)
        {
            // If Book10 holds fewer sprites than there are buttons, even a refilled pool runs out.
            // The remaining buttons keep their previous sprite.
            if (availableSprites.Count == 0)
            {
                break;
            }

            int randomIndex = Random.Range(0, availableSprites.Count);
            Sprite newSprite = availableSprites[randomIndex];

            buttons[i].GetComponent<Image>().sprite = newSprite;
            buttonSpriteMap[buttons[i]] = newSprite;

            // Removing the drawn sprite prevents repeats within a round, and across rounds until
            // the pool is refilled.
            availableSprites.RemoveAt(randomIndex);
        }
    }
    
    void AddToBasket(Button button)
    {
if (!UI_1.Button1)
        {
            return;
        }
        // The lock is released by the coroutine after the item is added, so taps during the 0.12 s
        // delay are ignored.
        UI_1.Button1 = false;

        SE_1.PlaySE(15);

        StartCoroutine(AddToBasketWithDelay(button));
    }
    IEnumerator AddToBasketWithDelay(Button button)
    {
        yield return new WaitForSeconds(0.12f);

        var buttonPrice = button.GetComponent<ButtonPrice>();
        if (buttonPrice == null) yield break;

        int buttonValue = buttonPrice.GetPrice();
        // The price is stored with its button so that removal subtracts exactly what was added.
        basketItems.Add(new BasketItem(button, buttonValue));
        basketTotal += buttonValue;

        // The item is hidden so the same one cannot be added twice.
        button.gameObject.SetActive(false);

        Debug.Log("かごの合計金額: " + basketTotal + "円");
        UpdateBasketUI();

        UI_1.Button1 = true;
    }

    /// <summary>
    /// Basket contents in order of addition; removal takes from the end.
    /// </summary>
    private List<BasketItem> basketItems = new List<BasketItem>();
    /// <summary>
    /// Scale applied to a hovered zoom button.
    /// </summary>
    private float Zoom1 = 1.05f;

    public void RemoveFromBasket()
    {
        // かご内がからの場合
        if (basketItems.Count == 0)
        {
            // An empty basket only plays a sound and never takes the lock.
            SE_1.PlaySE(6);
            return;
        }

        if (!UI_1.Button1)
        {
            return;
        }
        UI_1.Button1 = false;

        StartCoroutine(RemoveFromBasketWithDelay(0.15f));
    }

    IEnumerator RemoveFromBasketWithDelay(float delay)
    {
        SE_1.PlaySE(15);

        yield return new WaitForSeconds(delay);

        // The basket is checked again after the wait, since it may have changed during the delay.
        if (basketItems.Count == 0)
        {
            yield break;
        }

        // Last in, first out: the newest item's price is subtracted and its button is shown again.
        var removedItem = basketItems[basketItems.Count - 1];
        basketTotal -= removedItem.price;
        basketItems.RemoveAt(basketItems.Count - 1);

        removedItem.button.gameObject.SetActive(true);

        Debug.Log("かごの合計金額: " + basketTotal + "円");
        UpdateBasketUI();

        UI_1.Button1 = true;
    }

    /// <summary>
    /// Target sum for the current question, rewritten by UpdateSetAmount each round.
    /// </summary>
    private int setAmount = 0; // つぎの金額（初期値）

    void CheckAnswer()
    {
        // An empty basket only plays sound 6; no answer is counted.
        if (basketItems.Count > 0) // かご内商品が0以上の場合
        {
        

        if (!UI_1.Button1)
        {
            return;
        }
        UI_1.Button1 = false;

            answerCount++;

            // Requires an exact match. answerCount has already been incremented, so the sixth
            // check ends the game.
            if (basketTotal == setAmount)
            {
                if (answerCount >= totalQuestions)
                {
                    EndGame();
                }
                else
                {
                    SE_1.PlaySE(8); // 正解
                    StartCoroutine(FadeOutAndNextGame());
                }
            }
            else
            {
                SE_1.PlaySE(18); // 間違え SE

                // ペナルティ追加（20秒）
                ElapsedTime1 += penaltyTime;

                // Shows the difference. With a target of 520, a basket of 450 gives 70 with the
                // first message, and a basket of 600 gives 80 with the second.
                if (basketTotal < setAmount)
                {
                    nextButtonText1.text = ((setAmount-basketTotal))+"円余っています";
                }
                else
                {
                    nextButtonText1.text = ((basketTotal-setAmount))+"円足りません";
                }
                // The message panel stays visible until the fade hides it; Incorrect continues the
                // game from this state.
                nextButton2.SetActive(true);
            }
            UI_1.Button1 = true;
        }
        else
        {
            SE_1.PlaySE(6); // かご内商品数が0の場合
        }
    }

    public void Incorrect()
    {
        // Uses the same end check as a correct answer, so a wrong sixth answer also ends the game.
        if (answerCount >= totalQuestions)
        {
            EndGame();
            return;
        }
        else
        {
            StartCoroutine(FadeOutAndNextGame());
        }
        // Keeps the timer flag on after a wrong answer. It is skipped when the game ends, because
        // EndGame stops the timer.
        StartTime1 = true;
    }

    /// <summary>
    /// Fades the overlay from 0 to 1 over 0.25 s, runs NextGame while the screen is fully covered,
    /// then fades back. Alpha is set before t advances, so each fade begins at its start value.
    /// </summary>
    IEnumerator FadeOutAndNextGame()
    {
        Fade1.SetActive(true);
        CanvasGroup canvasGroup = Fade1.GetComponent<CanvasGroup>();
        float fadeDuration = 0.25f; // フェードアウト時間
        float t = 0f;

        // フェードアウト
        while (t < fadeDuration)
        {
            canvasGroup.alpha = t / fadeDuration;
            yield return null;
            t += Time.deltaTime;
        }
        canvasGroup.alpha = 1f; // 完全に黒くする

        // 画面が真っ黒の状態でシーン切り替え
        NextGame();

        nextButton2.SetActive(false);

        // フェードイン
        t = 0f;
        while (t < fadeDuration)
        {
            canvasGroup.alpha = 1f - (t / fadeDuration);
            yield return null;
            t += Time.deltaTime;
        }
        canvasGroup.alpha = 0f; // 完全に元の画面に戻す

        Fade1.SetActive(false);          
    }
    void NextGame()
    {
        // New items and target come first, and the basket is cleared after. No buttons need
        // reactivating here, since AssignRandomSpritesAndPrices already activates them.
        AssignRandomSpritesAndPrices();
        UpdateSetAmount();

        // かごの中身をリセット
        basketItems.Clear();
        basketTotal = 0;
        // The count resets to 0, and the stage label shows answerCount + 1, so after the first
        // answer it reads 2 / 6.
        UpdateBasketUI();
      // ステージのテキスト更新

        StageCount1.text = "問題数" + "\n" + (answerCount + 1).ToString() + " / " + totalQuestions.ToString();
        SE_1.PlaySE(19);
    }
    void EndGame() // クリア処理
    {
        // Stops the timer and clamps it before the time is compared or saved.
        StartTime1 = false;
        
                // **念のため、ElapsedTime1 を 99.99f を超えないように制限**
                if (ElapsedTime1 > 99.99f)
                {
                    ElapsedTime1 = 99.99f;
                }

                UI_1 CanvasUI = FindObjectOfType<UI_1>();

        // With six answers, scene 5 gives 60 points and ClearAnimationON2 at 90 s or more, 180
        // points and Mission5 under 30 s, and 120 otherwise. Scene 6 gives 240 at 90 s or more,
        // 360 and Mission6 under 60 s, and 300 otherwise. Best times are replaced only when lower.
        if (UI_1.Scene1 == 5)
        {
                if (ElapsedTime1 < PlayerPrefs.GetFloat("BestTime5"))
                    {
                        PlayerPrefs.SetFloat("BestTime5", ElapsedTime1);
                    }

            // The slow case is tested first, so every time between the fast threshold and 90 s
            // falls to the last branch.
            if (ElapsedTime1 >= 90.0f)
                    {
                        UI_1.ClearAnimationON2();
                        CanvasUI.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[1];
                        CanvasUI.Point(answerCount*10);
                    }
            else if (ElapsedTime1 < 30.0f)
                    {
                        UI_1.ClearAnimationON1();

                        CanvasUI.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[0];
                        CanvasUI.Point(answerCount*10*3);

                        // Mission5すでに達成しているかチェック
                        if (PlayerPrefs.GetInt("Mission5", 0) != 1)
                        {
                            // **ミッション達成を保存**
                            PlayerPrefs.SetInt("Mission5", 1);
                            PlayerPrefs.Save();
                        }
                    }
                    else
                    {
                        UI_1.ClearAnimationON1();

                        CanvasUI.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[1];
                        CanvasUI.Point(answerCount*10*2);
                    }
        }
        else if (UI_1.Scene1 == 6)
        {
            if (ElapsedTime1 < PlayerPrefs.GetFloat("BestTime6"))
            {
                PlayerPrefs.SetFloat("BestTime6", ElapsedTime1);
            }

            if (ElapsedTime1 >= 90.0f)
            {
                UI_1.ClearAnimationON2();
                CanvasUI.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[1];
                CanvasUI.Point(answerCount * 10 * 4);
            }
            else if (ElapsedTime1 < 60.0f)
            {
                UI_1.ClearAnimationON1();

                CanvasUI.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[0];
                CanvasUI.Point(answerCount * 10 * 6);

                // Mission6すでに達成しているかチェック
                if (PlayerPrefs.GetInt("Mission6", 0) != 1)
                {
                    // **ミッション達成を保存**
                    PlayerPrefs.SetInt("Mission6", 1);
                    PlayerPrefs.Save();
                }
            }
            else
            {
                UI_1.ClearAnimationON1();

                CanvasUI.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[1];
                CanvasUI.Point(answerCount * 10 * 5);
            }
        }


         // 00.00 pads to two digits on each side, so 7.5 seconds shows as 07.50.
         CanvasUI.ClearText1.text = "CLEAR TIME";
        CanvasUI.ClearText2.text = string.Format("{0:00.00}", ElapsedTime1);
    }

    void UpdateBasketUI()
    {
        // Shows the number of items, not the total price.
        basketCountText.text = basketItems.Count.ToString();
    }

    public void HintON()
    {
        if (!UI_1.Button1)
        {
            return;
        }
        UI_1.Button1 = false;

        StartCoroutine(HintONCoroutine());
    }

    IEnumerator HintONCoroutine()
    {
        // Opening the hint pauses the timer and HintOFF resumes it. Each holds the lock through a
        // 0.06 s delay.
        StartTime1 = false;
        
        SE_1.PlaySE(10);
        yield return new WaitForSeconds(0.06f);
        Hint1.SetActive(true);
        
        UI_1.Button1 = true;
    }

    public void HintOFF()
    {
        if (!UI_1.Button1)
        {
            return;
        }
        UI_1.Button1 = false;

        StartCoroutine(HintOFFCoroutine());
    }

    IEnumerator HintOFFCoroutine()
    {
        StartTime1 = true;
        SE_1.PlaySE(9);
        yield return new WaitForSeconds(0.06f);
        Hint1.SetActive(false);
        
        UI_1.Button1 = true;
    }
    /// <summary>
    /// Pairs a tapped button with the price that was added to basketTotal, so removal can subtract
    /// the same amount and show the same button again.
    /// </summary>
    private class BasketItem
    {
        public Button button;
        public int price;

        public BasketItem(Button button, int price)
        {
            this.button = button;
            this.price = price;
        }
    }
    // ButtonPriceの管理
    public class ButtonPrice : MonoBehaviour
    {
        /// <summary>
        /// Discounted price of the item, 0 until SetPrice is called. It is written by
        /// AssignRandomSpritesAndPrices and read when the target is built and when the item is
        /// added.
        /// </summary>
        private int price;

        public void SetPrice(int price)
        {
            this.price = price;
        }

        public int GetPrice()
        {
            return price;
        }
    }
    /// <summary>
    /// Hint panel; hidden in Awake and toggled by HintON and HintOFF.
    /// </summary>
    public GameObject Hint1; // ヒント
    }
