/*
 * Runs the card shop. Clicking one of four pack buttons checks saved points against the price,
 * then draws and saves a card, charges for it, fades in the Buy1 panel and places a fresh pack
 * under Buy2. FadeOutBuy1 is called twice per purchase: the first call reveals Card1 and splits
 * the pack open, and the second fades the panel out. Drawn cards are stored as flags like
 * "Heart3", the same keys the collection screen reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class Shop_1 : MonoBehaviour
{
    /// <summary>
    /// Pack price in points, halved to 75 on a sale. It serves both the affordability check and the
    /// deduction in SpendMoney.
    /// </summary>
    private int originalPrice = 150; 
    private bool isSaleActive = false;
    public TextMeshProUGUI priceText;
    public TextMeshProUGUI moneyText;
    public Button[] Puck;
    private float scaleFactor = 1.05f;
    private float moveSpeed2 = 3.0f;
    private Vector3[] originalScales;
    private Vector3[] targetScales;
    public RectTransform handMovePanel;
    private bool isDragging = false;
    private float moveSpeed = 3.0f;
    public GameObject Buy1;
    private CanvasGroup buy1CanvasGroup;
    public GameObject[] cardPackPrefabs;
    public Transform Buy2;
    private GameObject currentCardPack;
    public GameObject Card1;
    /// <summary>
    /// False from purchase until OpenAndFadePack finishes, then true until FadeOutBuy1 closes the
    /// panel; together with Card1's active state it decides what FadeOutBuy1 does.
    /// </summary>
    private bool isPackOpened;

    void Start()
    {
        CheckForSale();
        UpdateMoneyDisplay();
        
        originalScales = new Vector3[Puck.Length];
        targetScales = new Vector3[Puck.Length];

        for (int i = 0; i < Puck.Length; i++)
        {
            originalScales[i] = Puck[i].transform.localScale;
            targetScales[i] = originalScales[i];
            AddEventHandlers(Puck[i], i);
        }

        buy1CanvasGroup = Buy1.AddComponent<CanvasGroup>();
        buy1CanvasGroup.alpha = 0f;
        Buy1.SetActive(false);

        Card1.SetActive(false);
        isPackOpened = false;
        UI_1.ToggleSceneChange(false, UI_1.SceneChangeTime1);
    }

    void CheckForSale()
    {
        // The int overload of Random.Range excludes its upper bound, so values run 1 to 99 and a
        // sale comes up with probability 1/99.
        int randomValue = Random.Range(1, 100);
        if (randomValue == 1)
        {
            isSaleActive = true;
            // A sale sets Mission700; the check skips writing and saving when it is already set.
            if (PlayerPrefs.GetInt("Mission700", 0) != 1)
            {
                PlayerPrefs.SetInt("Mission700", 1);
                PlayerPrefs.Save();
            }
            originalPrice /= 2;
            priceText.text = $"半額セール ¥{originalPrice}";
        }
        else
        {
            priceText.text = $"1パック ¥{originalPrice}";
        }
    }

    void Update()
    {
        for (int i = 0; i < Puck.Length; i++)
        {
            Puck[i].transform.localScale = Vector3.MoveTowards(Puck[i].transform.localScale, targetScales[i], moveSpeed2 * Time.deltaTime);
        }
    }

    void AddEventHandlers(Button puck, int index)
    {
        EventTrigger trigger = puck.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry onPointerEnter = new EventTrigger.Entry();
        onPointerEnter.eventID = EventTriggerType.PointerEnter;
        onPointerEnter.callback.AddListener((eventData) => OnPointerEnter(index));
        trigger.triggers.Add(onPointerEnter);
        EventTrigger.Entry onPointerExit = new EventTrigger.Entry();
        onPointerExit.eventID = EventTriggerType.PointerExit;
        onPointerExit.callback.AddListener((eventData) => ResetScale(index));
        trigger.triggers.Add(onPointerExit);
        puck.onClick.AddListener(() => OnPuckClick(index));
    }

    private void OnPointerEnter(int index)
    {
        targetScales[index] = originalScales[index] * scaleFactor;
    }

    private void ResetScale(int index)
    {
        if (index >= 0 && index < Puck.Length)
        {
            targetScales[index] = originalScales[index];
        }
    }

    void OnPuckClick(int index)
    {
        int playerMoney = PlayerPrefs.GetInt("Point1");
        // With 100 points, a pack can be bought at the sale price of 75 (leaving 25) but not at
        // 150, which plays sound 6 and returns before anything is spent.
        if (playerMoney < originalPrice)
        {
            SE_1.PlaySE(6);
            return;
        }

        string cardType = "";
        Sprite[] cardSprites = null;
        switch (index)
        {
            case 0:
                cardType = "Heart";
                cardSprites = Image_1.Heart10;
                break;
            case 1:
                cardType = "Diamond";
                cardSprites = Image_1.Diamond10;
                break;
            case 2:
                cardType = "Spade";
                cardSprites = Image_1.Spade10;
                break;
            case 3:
                cardType = "Clover";
                cardSprites = Image_1.Clover10;
                break;
            // Only indices 0 to 3 map to a suit; any other button returns without charging.
            default:
                return;
        }
        SE_1.PlaySE(8);
        // GachaProcess has no yield before its end, so StartCoroutine runs all of it at once: the
        // charge, the drawn sprite and the save happen before the panel fade begins.
        StartCoroutine(GachaProcess(cardType, cardSprites));
        StartCoroutine(FadeInBuy1());
        GenerateCardPack(index);
    }

    IEnumerator GachaProcess(string suit, Sprite[] cardArray)
    {
        SpendMoney();
        int randomValue = Random.Range(0, 100);
        // Values run 0 to 99, so a joker comes up 1 time in 100; otherwise a card of the clicked
        // suit is picked uniformly.
        if (randomValue == 0)
        {
            int jokerIndex = Random.Range(0, Image_1.Joker10.Length);
            Card1.GetComponent<Image>().sprite = Image_1.Joker10[jokerIndex];
            // A joker sets its own flag and Mission500 but skips the suit-completion checks.
            PlayerPrefs.SetInt($"Joker{jokerIndex}", 1);

            if (PlayerPrefs.GetInt("Mission500", 0) != 1)
            {
                PlayerPrefs.SetInt("Mission500", 1);
            }
        }
        else
        {
            int randomIndex = Random.Range(0, cardArray.Length);
            Card1.GetComponent<Image>().sprite = cardArray[randomIndex];
            PlayerPrefs.SetInt($"{suit}{randomIndex}", 1);

            CheckAllCardMissions();
        }
        PlayerPrefs.Save();
        yield break;
    }

    void CheckAllCardMissions()
    {
        CheckMission("Heart", 13, "Mission100");
        CheckMission("Diamond", 13, "Mission200");
        CheckMission("Spade", 13, "Mission300");
        CheckMission("Clover", 13, "Mission400");
    }

    void CheckMission(string cardType, int cardCount, string missionKey)
    {
        bool allCardsCollected = true;
        
        // A suit counts as complete only when flags {cardType}0 to {cardType}12 are all 1; the
        // first missing flag ends the scan.
        for (int i = 0; i < cardCount; i++)
        {
            if (PlayerPrefs.GetInt($"{cardType}{i}", 0) != 1)
            {
                allCardsCollected = false;
                break;
            }
        }

        if (allCardsCollected && PlayerPrefs.GetInt(missionKey, 0) != 1)
        {
            PlayerPrefs.SetInt(missionKey, 1);
            PlayerPrefs.Save();
        }
    }

    IEnumerator FadeInBuy1()
    {
        Buy1.SetActive(true);
        float duration = 0.2f;
        float elapsedTime = 0f;
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            buy1CanvasGroup.alpha = Mathf.Clamp01(elapsedTime / duration);
            yield return null;
        }
        buy1CanvasGroup.alpha = 1f;
    }

    void GenerateCardPack(int index)
    {
        if (currentCardPack != null)
        {
            // Only one pack exists under Buy2 at a time; the previous purchase's pack is destroyed
            // before the next is made.
            Destroy(currentCardPack);
        }
        currentCardPack = Instantiate(cardPackPrefabs[index], Buy2);
        currentCardPack.transform.localScale = Vector3.one * 1.5f;
        currentCardPack.transform.localPosition = Vector3.zero;
        // With raycastTarget off on its images and texts, the pack catches no pointer events, so
        // clicks reach whatever lies beneath it.
        DisableRaycastTarget(currentCardPack);
    }

    void DisableRaycastTarget(GameObject parentObject)
    {
        foreach (var graphic in parentObject.GetComponentsInChildren<Image>())
        {
            graphic.raycastTarget = false;
        }
        foreach (var text in parentObject.GetComponentsInChildren<TextMeshProUGUI>())
        {
            text.raycastTarget = false;
        }
    }

    public void FadeOutBuy1()
    {
        // A pack not yet opened with no card shown starts the opening, and an opened pack fades
        // the panel out. While the opening runs, Card1 is active and isPackOpened is still false,
        // so neither branch matches and calls are ignored.
        if (!isPackOpened && !Card1.activeSelf)
        {
            SE_1.PlaySE(12);
            AnimateCardPackOpening(currentCardPack);
        }
        else if (isPackOpened)
        {
            SE_1.PlaySE(13);
            StartCoroutine(FadeOutCoroutine());
            isPackOpened = false;
        }
    }

    IEnumerator FadeOutCoroutine()
    {
        float duration = 0.2f;
        float elapsedTime = 0f;
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            buy1CanvasGroup.alpha = Mathf.Clamp01(1f - (elapsedTime / duration));
            yield return null;
        }
        buy1CanvasGroup.alpha = 0f;
        Card1.SetActive(false);
        Buy1.SetActive(false);
    }

    void AnimateCardPackOpening(GameObject cardPack)
    {
        Card1.SetActive(true);
        StartCoroutine(WaitAndContinue(cardPack));
    }

    IEnumerator WaitAndContinue(GameObject cardPack)
    {
        yield return new WaitForSeconds(0.1f);
        // The pack prefab needs children named TopPart and BottomPart that carry RectTransforms.
        RectTransform topPart = cardPack.transform.Find("TopPart") as RectTransform;
        RectTransform bottomPart = cardPack.transform.Find("BottomPart") as RectTransform;
        CanvasGroup canvasGroup = cardPack.GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = cardPack.AddComponent<CanvasGroup>();
        }
        canvasGroup.alpha = 1f;
        StartCoroutine(OpenAndFadePack(topPart, bottomPart, canvasGroup));
    }

    IEnumerator OpenAndFadePack(RectTransform topPart, RectTransform bottomPart, CanvasGroup canvasGroup)
    {
        float offset = 100f;
        float duration = 0.3f;
        float elapsedTime = 0f;
        Vector2 topStartPosition = topPart.anchoredPosition;
        Vector2 bottomStartPosition = bottomPart.anchoredPosition;
        // Over 0.3 s the halves move 100 units apart, top up and bottom down, while the whole pack
        // fades; at 0.15 s each has moved 50 and alpha is 0.5.
        Vector2 topTargetPosition = topStartPosition + new Vector2(0, offset);
        Vector2 bottomTargetPosition = bottomStartPosition - new Vector2(0, offset);
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float t = Mathf.Clamp01(elapsedTime / duration);
            topPart.anchoredPosition = Vector2.Lerp(topStartPosition, topTargetPosition, t);
            bottomPart.anchoredPosition = Vector2.Lerp(bottomStartPosition, bottomTargetPosition, t);
            canvasGroup.alpha = 1f - t;
            yield return null;
        }
        topPart.anchoredPosition = topTargetPosition;
        bottomPart.anchoredPosition = bottomTargetPosition;
        canvasGroup.alpha = 0f;
        // Only after this does the next FadeOutBuy1 call close the panel.
        isPackOpened = true;
    }

    public void SpendMoney()
    {
        // No floor is applied here; the price check in OnPuckClick keeps the balance from going
        // below zero.
        PlayerPrefs.SetInt("Point1", PlayerPrefs.GetInt("Point1") - originalPrice);
        PlayerPrefs.Save();
        UpdateMoneyDisplay();
    }

    void UpdateMoneyDisplay()
    {
        moneyText.text = $"所持金 ¥{PlayerPrefs.GetInt("Point1")}";
    }
}
