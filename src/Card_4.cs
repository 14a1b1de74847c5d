/*
 * Drives one card in the fourth seat's hand. Start records the suit named in targetImage's sprite
 * into Play_2.cardStartTypes4 and swaps the shown sprite for a card back. Update dims the card
 * while Play_2.Turn is not 4, and OnDestroy removes that suit entry again. Play_2.Turn4 calls
 * PlayCard on each Card_4 until HandCount4 drops. A legal card is spawned onto the field, written
 * into Play_2's last mark and number, and passed to Play_2.CPUTurn, and then the hand card
 * destroys itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Card_4 : MonoBehaviour
{
    /// <summary>
    /// Keeps the face sprite read in Start before the Image switches to the back; PlayCard parses
    /// its name and shows it on the field.
    /// </summary>
    public Sprite cardSprite;
    public string cardSuit;
    public int cardNumber;
    public GameObject cardPrefab;
    public Transform spawnPoint;

    private HorizontalLayoutGroup layoutGroup;

    private string cardName;
    /// <summary>
    /// Static and shared by every Card_4, so each PlayCard attempt, rejected or not, overwrites the
    /// values left by the one before.
    /// </summary>
    public static string markName;
    public static string numberPart;
    public Image targetImage;
    public float transitionSpeed;
    private Color targetColor;
    private string originalSpriteName;

    void Start()
    {
        gameObject.SetActive(false);
        Image image = GetComponent<Image>();
        cardSprite = image.sprite;
        layoutGroup = GetComponentInParent<HorizontalLayoutGroup>();
        transitionSpeed = 5f;
        if (targetImage != null && targetImage.sprite != null)
        {
            originalSpriteName = targetImage.sprite.name;
            if (originalSpriteName.Contains("ハート"))
                Play_2.cardStartTypes4.Add("ハート");
            else if (originalSpriteName.Contains("ダイヤ"))
                Play_2.cardStartTypes4.Add("ダイヤ");
            else if (originalSpriteName.Contains("スペード"))
                Play_2.cardStartTypes4.Add("スペード");
            else if (originalSpriteName.Contains("クローバー"))
                Play_2.cardStartTypes4.Add("クローバー");
        }
        image.sprite = Image_1.Back10[0];
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (Play_2.Turn != 4)
        {
            targetColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        else
        {
            targetColor = Color.white;
        }
        // Each frame the tint moves a fraction deltaTime × 5 of the remaining gap. At 60 fps that
        // is about 0.083, so the colour eases toward the target instead of snapping.
        targetImage.color = Color.Lerp(targetImage.color, targetColor, Time.deltaTime * transitionSpeed);
    }


    public void PlayCard()
    {
        if(Play_2.HandCount1 > 0 && Play_2.zeroCount != 3)
        {
            cardName = cardSprite.name;
            markName = "";
            numberPart = "";
            // .NET's \d also matches full-width digits, so a name like スペード１１ gives mark スペード and
            // number １１. A name that fails the pattern leaves both values as empty strings.
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(cardName, @"^(スペード|ハート|ダイヤ|クローバー|ジョーカー)(\d+|[A]|B)$");
            markName = match.Groups[1].Value;
            numberPart = match.Groups[2].Value;

            // Rejects only when a previous card exists, neither card is a joker, and both mark and
            // number differ. After ハート５, スペード５ passes but スペード７ returns here. Empty last values
            // let any card through.
            if (Play_2.lastPlayedCardMark != "ジョーカー" && markName != "ジョーカー" &&
                !string.IsNullOrEmpty(Play_2.lastPlayedCardMark) && !string.IsNullOrEmpty(Play_2.lastPlayedCardNumber) &&
                ( (markName != Play_2.lastPlayedCardMark && numberPart != Play_2.lastPlayedCardNumber))){
                return;
            }
            if (numberPart == "１１" || numberPart == "１２" || numberPart == "１３" || numberPart == "A" || numberPart == "B")
            {
                SE_1.PlaySE(14);
            }
            else
            {
                SE_1.PlaySE(10);
            }
            Vector3 spawnPosition = spawnPoint != null ? spawnPoint.position : Vector3.zero;
            spawnPosition.y += 0.35f; 
            Quaternion spawnRotation = spawnPoint != null ? spawnPoint.rotation : Quaternion.identity;
            float randomZRotation = Random.Range(80f, 100f);
            spawnRotation = spawnRotation * Quaternion.Euler(0, 0, randomZRotation);
            GameObject instantiatedCard = Instantiate(cardPrefab, spawnPosition, spawnRotation);

            SpriteRenderer spriteRenderer = instantiatedCard.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                spriteRenderer.sprite = cardSprite;
                spriteRenderer.sortingOrder = GetNextSortingOrder();
            }
            instantiatedCard.transform.localScale = new Vector3(0.32f, 0.32f, 1);
            Play_2.lastPlayedCardMark = markName;
            Play_2.lastPlayedCardNumber = numberPart;
            // Turn4 watches for this decrement to know a card was played and to stop trying the
            // rest.
            Play_2.HandCount4--;
            if (markName == "ジョーカー" && Play_2.FirstCard)
            {
                if (Play_2.cardStartTypes4.Contains("ハート") || Play_2.cardStartTypes4.Contains("ダイヤ") ||
                    Play_2.cardStartTypes4.Contains("スペード") || Play_2.cardStartTypes4.Contains("クローバー"))
                {
                    // Picks from the suits still listed for this hand, so duplicates weigh the
                    // choice: entries ハート, ハート, スペード give hearts two chances in three.
                    string[] availableTypes = Play_2.cardStartTypes4.FindAll(
                        suit => suit == "ハート" || suit == "ダイヤ" || suit == "スペード" || suit == "クローバー"
                    ).ToArray();

                    int randomIndex = UnityEngine.Random.Range(0, availableTypes.Length);
                    Play_2.lastPlayedCardMark = availableTypes[randomIndex];
                }
                else
                {
                    // Integer Random.Range excludes its upper bound, giving 0 to 3 for the four
                    // cases.
                    int randomSuit = UnityEngine.Random.Range(0, 4);
                    switch (randomSuit)
                    {
                        case 0:
                            Play_2.lastPlayedCardMark = "ハート";
                            break;
                        case 1:
                            Play_2.lastPlayedCardMark = "ダイヤ";
                            break;
                        case 2:
                            Play_2.lastPlayedCardMark = "スペード";
                            break;
                        case 3:
                            Play_2.lastPlayedCardMark = "クローバー";
                            break;
                    }
                }
            }
            // CPUTurn applies this card's skip, reverse or draw effect and checks whether all
            // three computer seats are empty.
            Play_2.CPUTurn();
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (!string.IsNullOrEmpty(originalSpriteName))
        {
            if (originalSpriteName.Contains("ハート"))
                Play_2.cardStartTypes4.Remove("ハート");
            else if (originalSpriteName.Contains("ダイヤ"))
                Play_2.cardStartTypes4.Remove("ダイヤ");
            else if (originalSpriteName.Contains("スペード"))
                Play_2.cardStartTypes4.Remove("スペード");
            else if (originalSpriteName.Contains("クローバー"))
                Play_2.cardStartTypes4.Remove("クローバー");
        }
    }

    /// <summary>
    /// The counter is static in Play_2, so every spawned field card sorts above the ones spawned
    /// before it; the first gets 1.
    /// </summary>
    private int GetNextSortingOrder()
    {
        Play_2.currentSortingOrder++;
        return Play_2.currentSortingOrder;
    }
}
