/*
 * Plays one round of a blackjack-style game against a dealer, keeping the player's bankroll in the
 * PlayerPrefs integer Point1. Start wires the buttons, and the player moves the bet in steps of
 * 100. PlaceBet takes the stake and deals, then Hit, Stand, DoubleDown and Split drive the hand
 * until a bust or DealerTurn calls EndGame, which pays out and records results. Most actions share
 * the static flag UI_1.Button1 as a lock: the click handler clears it before starting its
 * coroutine, and that coroutine normally sets it again, so presses in between are ignored. Cards
 * are drawn from indices 0–51 without repeats.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class Play_7 : MonoBehaviour
{
    public GameObject StartButton1;
    /// <summary>
    /// The betting panel; PlaceBet fades it out over 0.3 s once the stake is taken.
    /// </summary>
    [SerializeField]
    private GameObject Bet1;

    public GameObject playerHandArea;
    public GameObject opponentHandArea;

    public TextMeshProUGUI playerHandValueText;
    public TextMeshProUGUI dealerHandValueText;
    public GameObject cardPrefab;

    public TextMeshProUGUI playerPointsText;
    public TextMeshProUGUI currentBetText;

    /// <summary>
    /// Stake for this round in points. It moves in steps of 100 and doubles on DoubleDown or Split,
    /// and EndGame settles the round from this value.
    /// </summary>
    private int currentBet = 0;
    public Button increaseBetButton;
    public Button decreaseBetButton;
    public Button placeBetButton;

    private bool isProcessing = false;
    /// <summary>
    /// Hold-to-repeat state for the bet buttons: Update adds up pressHeldTime while a button is
    /// held and fires one step each time it reaches clickInterval.
    /// </summary>
    private bool isButtonPressed = false;
    private float pressHeldTime = 0f;
    private float clickInterval = 0.35f;
    private bool isIncreasing = false;

    private List<Card> playerHand = new List<Card>();
    private List<Card> opponentHand = new List<Card>();
    /// <summary>
    /// Deck indices already drawn this round; nothing in this class clears the list.
    /// </summary>
    private List<int> usedCardIndices = new List<int>();

    public Button hitButton;
    public Button standButton;
    public Button doubleDownButton;
    public Button splitButton;

    /// <summary>
    /// Cleared by HandleStand; Hit, Stand, DoubleDown and Split return early once it is false, and
    /// nothing here sets it back.
    /// </summary>
    private bool isPlayerTurn = true;

    /// <summary>
    /// Pause in seconds before a bust or the dealer's final comparison is turned into a result.
    /// </summary>
    private float DecisionTime = 0.6f;

    void Start()
    {
        // Opens the shared lock for this scene before any handler checks it.
        UI_1.Button1 = true;

        int savedPoints = PlayerPrefs.GetInt("Point1");
        // The default stake is 100 only when the bankroll covers it. With 80 points it is 0, which
        // PlaceBet rejects.
        currentBet = savedPoints >= 100 ? 100 : 0;

        playerHandValueText.text = "0";
        dealerHandValueText.text = "0";

        // With the hand still empty, this disables Split until cards are dealt.
        UpdateSplitButtonState();
        UpdateUI();

        increaseBetButton.onClick.AddListener(IncreaseBet);
        decreaseBetButton.onClick.AddListener(DecreaseBet);
        placeBetButton.onClick.AddListener(PlaceBet);

        hitButton.onClick.AddListener(Hit);
        standButton.onClick.AddListener(Stand);
        doubleDownButton.onClick.AddListener(DoubleDown);
        splitButton.onClick.AddListener(Split);

        ApplyButtonHoverEffect();
        UI_1.ToggleSceneChange(false, UI_1.SceneChangeTime1);
    }

    public void GameStart()
    {
        BGM_1.PlayBGM(1);

        RectTransform rectTransform = StartButton1.GetComponent<RectTransform>();
        if (rectTransform != null)
        {
            // Slides the start button 1500 units upward over 0.3 s.
            StartCoroutine(MoveButtonSmoothly(rectTransform, 1500f, 0.3f));
        }
    }

    private IEnumerator MoveButtonSmoothly(RectTransform rectTransform, float distanceY, float duration)
    {
        Vector2 startPosition = rectTransform.anchoredPosition;
        Vector2 targetPosition = new Vector2(startPosition.x, startPosition.y + distanceY);

        float elapsedTime = 0f;
        float frameTime = 1f / 60f;

        while (elapsedTime < duration)
        {
            // Each frame advances by at most 1/60 s. At 30 fps, for example, the 0.3 s slide takes
            // 18 frames, or about 0.6 s of real time, instead of jumping in large steps.
            elapsedTime += Mathf.Min(Time.deltaTime, frameTime);
            rectTransform.anchoredPosition = Vector2.Lerp(startPosition, targetPosition, elapsedTime / duration);
            yield return null;
        }

        // Snaps to the exact target, whatever the last interpolated step produced.
        rectTransform.anchoredPosition = targetPosition;
    }

    private void IncreaseBet()
    {
        int savedPoints = PlayerPrefs.GetInt("Point1");
        int maxBetLimit = 50000;
        // A step is allowed only if the raised bet stays within both the bankroll and the 50000
        // cap. With 250 points, a bet of 200 cannot rise, because 300 > 250.
        if (currentBet + 100 <= savedPoints && currentBet + 100 <= maxBetLimit)
        {
            // Ignored while another locked action runs; HandleIncreaseBet releases the lock after
            // its 0.12 s delay.
            if (!UI_1.Button1)
            {
                return;
            }
            UI_1.Button1 = false;

            StartCoroutine(HandleIncreaseBet());
        }
        else
        {
            SE_1.PlaySE(6);
        }
    }

    private void DecreaseBet()
    {
        // The floor is 100: a bet of 200 can drop to 100, but 100 cannot drop to 0.
        if (currentBet - 100 >= 100)
        {
            if (!UI_1.Button1)
            {
                return;
            }
            UI_1.Button1 = false;

            StartCoroutine(HandleDecreaseBet());
        }
        else
        {
            SE_1.PlaySE(6);
        }
    }

    private IEnumerator HandleIncreaseBet()
    {
        SE_1.PlaySE(16);
        yield return new WaitForSeconds(0.12f);

        // The bet changes only after the sound's 0.12 s delay, so the lock covers the whole step.
        currentBet += 100;
        UpdateUI();
        UI_1.Button1 = true;
    }

    private IEnumerator HandleDecreaseBet()
    {
        SE_1.PlaySE(16);
        yield return new WaitForSeconds(0.12f);

        currentBet -= 100;
        UpdateUI();
        UI_1.Button1 = true;
    }

    private void Update()
    {
        if (isButtonPressed)
        {
            pressHeldTime += Time.deltaTime;

            // The first repeat fires after 0.35 s of holding, and later ones every 0.13 s. That is
            // just longer than the 0.12 s lock in HandleIncreaseBet and HandleDecreaseBet, so each
            // repeat normally finds the lock free.
            if (pressHeldTime >= clickInterval)
            {
                if (isIncreasing)
                {
                    IncreaseBet();
                }
                else
                {
                    DecreaseBet();
                }
                pressHeldTime = 0f;
                clickInterval = 0.13f;
            }
        }
    }

    /// <summary>
    /// Public hooks for pointer down and up on the bet buttons: 1 repeats increases and 2 repeats
    /// decreases.
    /// </summary>
    public void OnButtonPressDown1()
    {
        isIncreasing = true;
        isButtonPressed = true;
    }

    public void OnButtonPressDown2()
    {
        isIncreasing = false;
        isButtonPressed = true;
    }

    public void OnButtonPressUp()
    {
        isButtonPressed = false;
        pressHeldTime = 0f;
        // Restores the longer first delay, so the next hold again waits 0.35 s before repeating.
        clickInterval = 0.35f;
    }

    private void PlaceBet()
    {
        // Rejects a zero bet and any bet above the current bankroll.
        if (currentBet > 0 && currentBet <= PlayerPrefs.GetInt("Point1"))
        {
            SE_1.PlaySE(22);

            // The stake leaves the bankroll here. EndGame adds it back twice on a win and once on
            // a tie, and adds nothing on a loss.
            PlayerPrefs.SetInt("Point1", PlayerPrefs.GetInt("Point1") - currentBet);
            UpdateUI();

            Fade_1.FadeOutGameObject(Bet1, 0.30f);
            DealInitialCards();
        }
        else
        {
            SE_1.PlaySE(6);
        }
    }

    private void ApplyButtonHoverEffect()
    {
        Button[] buttons = { hitButton, standButton, doubleDownButton, splitButton, placeBetButton };

        foreach (var button in buttons)
        {
            if (button != null)
            {
                // Start calls this once; each call adds another EventTrigger to every listed
                // button.
                EventTrigger trigger = button.gameObject.AddComponent<EventTrigger>();

                var enterEntry = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
                var exitEntry = new EventTrigger.Entry { eventID = EventTriggerType.PointerExit };

                // The lambdas capture the foreach variable, and C# gives each iteration its own
                // copy, so each button scales itself.
                enterEntry.callback.AddListener((eventData) => { ScaleButton(button.gameObject, new Vector3(1.05f, 1.05f, 1f)); });
                exitEntry.callback.AddListener((eventData) => { ScaleButton(button.gameObject, Vector3.one); });

                trigger.triggers.Add(enterEntry);
                trigger.triggers.Add(exitEntry);
            }
        }
    }

    private void ScaleButton(GameObject buttonObject, Vector3 targetScale)
    {
        StartCoroutine(AnimateScale(buttonObject, targetScale));
    }

    private IEnumerator AnimateScale(GameObject buttonObject, Vector3 targetScale)
    {
        RectTransform rectTransform = buttonObject.GetComponent<RectTransform>();
        Vector3 initialScale = rectTransform.localScale;
        float elapsedTime = 0f;
        // At 60 fps this animation lasts only about two frames.
        float duration = 0.03f;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            rectTransform.localScale = Vector3.Lerp(initialScale, targetScale, elapsedTime / duration);
            yield return null;
        }

        rectTransform.localScale = targetScale;
    }

    /// <summary>
    /// Scores a hand: ranks 11–13 count 10, aces start at 11, and one ace drops to 1 for each time
    /// the total still exceeds 21. For A, A, 9 the sum is 31, and one ace drops to give 21. An
    /// empty hand scores 0.
    /// </summary>
    private int CalculateHandValue(List<Card> hand)
    {
        int value = 0;
        int aceCount = 0;

        foreach (var card in hand)
        {
            if (card.Value > 10)
            {
                value += 10;
            }
            else if (card.Value == 1)
            {
                aceCount += 1;
                value += 11;
            }
            else
            {
                value += card.Value;
            }
        }

        while (value > 21 && aceCount > 0)
        {
            value -= 10;
            aceCount -= 1;
        }

        return value;
    }

    private void UpdateHandValuesUI()
    {
        int playerValue = CalculateHandValue(playerHand);
        int dealerValue = CalculateHandValue(opponentHand);

        playerHandValueText.text = $"{playerValue}";
        dealerHandValueText.text = $"{dealerValue}";
    }

    /// <summary>
    /// Starts three card coroutines: two for the player and one for the dealer. Each one draws and
    /// adds its card before its first yield, so both lists are complete when UpdateHandValuesUI
    /// runs below; only the fade-ins continue over later frames.
    /// </summary>
    private void DealInitialCards()
    {
        for (int i = 0; i < 2; i++)
        {
            StartCoroutine(AddCardToHandWithFade(playerHand, playerHandArea));
        }
        StartCoroutine(AddCardToHandWithFade(opponentHand, opponentHandArea));
        UpdateHandValuesUI();
        UpdateSplitButtonState();
    }

    /// <summary>
    /// Creates a card object under handArea, picks an unused deck index and records the card in
    /// hand at once. It then fades the image from transparent to opaque over 0.3 s.
    /// </summary>
    private IEnumerator AddCardToHandWithFade(List<Card> hand, GameObject handArea)
    {
        GameObject cardObj = Instantiate(cardPrefab, handArea.transform);
        int randomIndex = GetUniqueRandomIndex();
        // The same index selects the sprite, rank and suit, so ALLCard1 needs at least 52 entries.
        Sprite randomSprite = Image_1.ALLCard1[randomIndex];

        Card card = new Card
        {
            Sprite = randomSprite,
            Value = GetCardValue(randomIndex),
            Suit = GetCardSuit(randomIndex),
        };

        Image cardImage = cardObj.GetComponent<Image>();
        cardImage.sprite = card.Sprite;
        cardImage.color = new Color(1, 1, 1, 0);
        hand.Add(card);

        // フェードイン効果
        float fadeDuration = 0.3f;
        float elapsedTime = 0f;
        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            float alpha = Mathf.Clamp01(elapsedTime / fadeDuration);
            cardImage.color = new Color(1, 1, 1, alpha);
            yield return null;
        }
        cardImage.color = new Color(1, 1, 1, 1);

        // Refreshes the totals again once the fade ends.
        UpdateHandValuesUI();

    }

    /// <summary>
    /// Redraws from 0–51 until it gets an index that is not in usedCardIndices, then records that
    /// index.
    /// </summary>
    private int GetUniqueRandomIndex()
    {
        int index;
        do
        {
            index = Random.Range(0, 52);
        } while (usedCardIndices.Contains(index));

        usedCardIndices.Add(index);
        return index;
    }

    private int GetCardValue(int index)
    {
        // Gives the rank 1–13 within each block of 13: index 0 gives 1, 12 gives 13, 13 gives 1
        // again and 27 gives 2.
        return (index % 13) + 1;
    }

    private string GetCardSuit(int index)
    {
        // Suits take consecutive blocks of 13 indices; any index outside 0–51 gets an empty suit.
        if (index < 13) return "Clover";
        if (index < 26) return "Spade";
        if (index < 39) return "Diamond";
        if (index < 52) return "Heart";
        return "";
    }

    private void UpdateUI()
    {
        playerPointsText.text = $"{PlayerPrefs.GetInt("Point1")}";
        currentBetText.text = $"{currentBet}";
    }

    private void Hit()
    {
        if (!isPlayerTurn)
        {
            return;
        }
        if (!UI_1.Button1)
        {
            return;
        }
        UI_1.Button1 = false;

        SE_1.PlaySE(10);
        StartCoroutine(HandleHit());
    }

    private IEnumerator HandleHit()
    {
        yield return new WaitForSeconds(0.0f);

        StartCoroutine(AddCardToHandWithFade(playerHand, playerHandArea));
        UpdateHandValuesUI();
        UpdateSplitButtonState();

        // On a bust the lock stays cleared and DealerTurn never runs; the round ends as a loss.
        if (CalculateHandValue(playerHand) > 21)
        {
            yield return new WaitForSeconds(DecisionTime);
            EndGame(false);
        }
        else
        {
            UI_1.Button1 = true;
        }
    }

    private void Stand()
    {
        if (!isPlayerTurn)
        {
            return;
        }
        if (!UI_1.Button1)
        {
            return;
        }
        UI_1.Button1 = false;

        SE_1.PlaySE(14);
        StartCoroutine(HandleStand());
    }

    private IEnumerator HandleStand()
    {
        yield return new WaitForSeconds(0.0f);

        // Ends the player's actions before the dealer starts.
        isPlayerTurn = false;
        StartCoroutine(DealerTurn());
        UI_1.Button1 = true;
    }

    private void DoubleDown()
    {
        if (!isPlayerTurn)
        {
            return;
        }
        // The extra stake must be covered by the saved points, as PlaceBet requires.
        if (currentBet > PlayerPrefs.GetInt("Point1"))
        {
            SE_1.PlaySE(6);
            return;
        }

        if (!UI_1.Button1)
        {
            return;
        }
        UI_1.Button1 = false;

        SE_1.PlaySE(14);
        StartCoroutine(HandleDoubleDown());
    }

    private IEnumerator HandleDoubleDown()
    {
        yield return new WaitForSeconds(0.0f);

        // Takes a second stake equal to the current one: a bet of 300 with 1000 left leaves 700
        // and makes the bet 600.
        PlayerPrefs.SetInt("Point1", PlayerPrefs.GetInt("Point1") - currentBet);
        currentBet *= 2;
        UpdateUI();

        // The hit and the stand run as separate coroutines started in the same frame, not one
        // after the other.
        StartCoroutine(HandleHit());
        StartCoroutine(HandleStand());

        UI_1.Button1 = true;
    }

    private void Split()
    {
        if (!isPlayerTurn)
        {
            return;
        }
        // Same bankroll check as DoubleDown, because Split also doubles the stake.
        if (currentBet > PlayerPrefs.GetInt("Point1"))
        {
            SE_1.PlaySE(6);
            return;
        }
        if (!UI_1.Button1)
        {
            return;
        }
        UI_1.Button1 = false;

        SE_1.PlaySE(9);
        StartCoroutine(HandleSplit());
    }

    private IEnumerator HandleSplit()
    {
        yield return new WaitForSeconds(0.0f);

        PlayerPrefs.SetInt("Point1", PlayerPrefs.GetInt("Point1") - currentBet);
        currentBet *= 2;
        UpdateUI();

        // Split can be clicked only with exactly two player cards, so index 1 exists. The card
        // list and the children of the hand area must be in the same order for the removed card
        // and the faded object to match.
        playerHand.RemoveAt(1);

        GameObject cardObject = playerHandArea.transform.GetChild(1).gameObject;
        // Waits for the fade, so the lock stays held for about 0.3 s.
        yield return StartCoroutine(FadeAndDestroy(cardObject));
        UpdateHandValuesUI();
        UpdateSplitButtonState();

        UI_1.Button1 = true;
    }

    private IEnumerator FadeAndDestroy(GameObject cardObject)
    {
        CanvasGroup canvasGroup = cardObject.GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = cardObject.AddComponent<CanvasGroup>();
        }

        float fadeDuration = 0.3f;
        // Alpha drops by deltaTime / 0.3 each frame, reaching zero after about 0.3 s; the loop
        // stops once alpha is no longer positive.
        float fadeStep = 1f / fadeDuration;

        while (canvasGroup.alpha > 0)
        {
            canvasGroup.alpha -= Time.deltaTime * fadeStep;
            yield return null;
        }

        Destroy(cardObject);
    }

    private void UpdateSplitButtonState()
    {
        // Enabled only for a two-card hand whose cards count the same. A 10 and a King can split,
        // but an ace and a 10 cannot.
        if (playerHand.Count == 2 && GetCardValue(playerHand[0]) == GetCardValue(playerHand[1]))
        {
            splitButton.interactable = true;
            splitButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        else
        {
            splitButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            splitButton.interactable = false;
        }
    }

    /// <summary>
    /// Card-based overload: caps face cards at 10 and leaves aces at 1. It compares single cards
    /// and does not score a whole hand.
    /// </summary>
    int GetCardValue(Card card)
    {
        return card.Value <= 10 ? card.Value : 10;
    }

    /// <summary>
    /// Plays the dealer only if the player's total is 21 or less when this starts; otherwise it
    /// ends without calling EndGame.
    /// </summary>
    private IEnumerator DealerTurn()
    {
        if (CalculateHandValue(playerHand) <= 21)
        {

            // The dealer draws one card per second while below 17 and stops on any 17. Each card
            // joins opponentHand before StartCoroutine returns, so the loop condition sees it at
            // once.
            while (CalculateHandValue(opponentHand) < 17)
            {
                yield return new WaitForSeconds(1.0f);
                StartCoroutine(AddCardToHandWithFade(opponentHand, opponentHandArea));
                UpdateHandValuesUI();
                SE_1.PlaySE(10);
            }

            yield return new WaitForSeconds(DecisionTime);

            int playerValue = CalculateHandValue(playerHand);
            int dealerValue = CalculateHandValue(opponentHand);

            // A dealer bust or a higher player total wins, and equal totals tie. Player 19 against
            // dealer 19 is a tie; 18 against 20 is a loss.
            if (dealerValue > 21 || playerValue > dealerValue)
            {
                EndGame(true);
            }
            else if (playerValue == dealerValue)
            {
                EndGame(null);
            }
            else
            {
                EndGame(false);
            }
        }
    }

    /// <summary>
    /// Settles the round on a three-state result: true is a win, false a loss and null a tie. The
    /// UI_1 instance found in the scene supplies the result panel.
    /// </summary>
    private void EndGame(bool? playerWins)
    {
        UI_1 ui = Object.FindObjectOfType<UI_1>();

        if (playerWins == true)
        {
            // A win adds twice the stake: with 500 already deducted, 1000 comes back, for a net
            // gain of 500.
            PlayerPrefs.SetInt("Point1", PlayerPrefs.GetInt("Point1") + currentBet * 2);

            UI_1.ClearAnimationON1();
            ui.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[0];
            ui.ClearText1.text = "獲得賞金";
            ui.ClearText2.text = $"{currentBet * 2}円";

            // Keeps the largest win payout so far in BestTime7, stored as a float.
            if (currentBet * 2 > PlayerPrefs.GetFloat("BestTime7"))
            {
                PlayerPrefs.SetFloat("BestTime7", currentBet * 2);
                PlayerPrefs.Save();
            }

            // Sets Mission7 on the first win with a stake of at least 1000; a doubled stake
            // counts.
            if (PlayerPrefs.GetInt("Mission7", 0) != 1 && currentBet >= 1000)
            {
                PlayerPrefs.SetInt("Mission7", 1);
                PlayerPrefs.Save();
            }
        }
        else if (playerWins == false)
        {
            // A loss returns nothing, because the stake was deducted when it was placed.
            UI_1.ClearAnimationON2();
            ui.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[1];
            ui.ClearText1.text = "損失額";
            ui.ClearText2.text = $"{currentBet}円";
        }
        else
        {
            // A tie returns the stake once, for a net change of zero.
            PlayerPrefs.SetInt("Point1", PlayerPrefs.GetInt("Point1") + currentBet);

            UI_1.ClearAnimationON3();
            ui.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[1];
            ui.ClearText1.text = "賭け金が返金されました";
            ui.ClearText2.text = $"{currentBet}円";
        }
    }

}

/// <summary>
/// Plain data for a drawn card: Value is the rank 1–13 from the deck index, Suit is one of the four
/// block names, and Sprite is its face image.
/// </summary>
public class Card
{
    public Sprite Sprite { get; set; }
    public int Value { get; set; }
    public string Suit { get; set; }
}
