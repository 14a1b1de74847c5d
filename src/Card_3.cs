/*
 * A card in the turn-3 hand. Start registers the mark found in its sprite name in
 * Play_2.cardStartTypes3, keeps the sprite in cardSprite and displays Image_1.Back10[0], and
 * OnDestroy undoes the registration. PlayCard enforces the rule that a card must share the last
 * mark or number unless either card is ジョーカー. A successful play drops a copy turned about half a
 * turn, stores the last mark and number in Play_2, lowers HandCount3, and hands over through
 * Play_2.CPUTurn. A ジョーカー played during Play_2.FirstCard picks the new mark from those still
 * registered.
 */
using UnityEngine;
using UnityEngine.UI;

public class Card_3 : MonoBehaviour
{
  public Sprite cardSprite;
  public string cardSuit;
  public int cardNumber;

  public GameObject cardPrefab;
  public Transform spawnPoint;
  private HorizontalLayoutGroup layoutGroup;

  string cardName;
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
    // cardSprite is taken before the displayed sprite changes, so spawned copies keep the card's
    // real picture.
    cardSprite = image.sprite;
    layoutGroup = GetComponentInParent<HorizontalLayoutGroup>();
    transitionSpeed = 5f;
    if (targetImage != null && targetImage.sprite != null)
    {
      originalSpriteName = targetImage.sprite.name;
      // Branch order decides which single mark is added. A name with none of the four, such as
      // ジョーカー, adds nothing. OnDestroy mirrors this order.
      if (originalSpriteName.Contains("ハート"))
      {
        Play_2.cardStartTypes3.Add("ハート");
      }
      else if (originalSpriteName.Contains("ダイヤ"))
      {
        Play_2.cardStartTypes3.Add("ダイヤ");
      }
      else if (originalSpriteName.Contains("スペード"))
      {
        Play_2.cardStartTypes3.Add("スペード");
      }
      else if (originalSpriteName.Contains("クローバー"))
      {
        Play_2.cardStartTypes3.Add("クローバー");
      }
    }
    image.sprite = Image_1.Back10[0];
    gameObject.SetActive(true);
  }
  void Update()
  {
    if (Play_2.Turn != 3)
    {
      targetColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    }
    else
    {
      targetColor = Color.white;
    }
    // The colour eases toward grey whenever it is not turn 3, closing a deltaTime × 5 share of the
    // gap each frame.
    targetImage.color = Color.Lerp(targetImage.color, targetColor, Time.deltaTime * transitionSpeed);
  }
  public void PlayCard()
  {
    if(Play_2.HandCount1 >0 && Play_2.zeroCount !=3)
    {
      cardName = cardSprite.name;
      markName = "";
      numberPart = "";
      System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(cardName, @"^(スペード|ハート|ダイヤ|クローバー|ジョーカー)(\d+|[A]|B)$");
      markName = match.Groups[1].Value;
      numberPart = match.Groups[2].Value;
      if(Play_2.lastPlayedCardMark != "ジョーカー" && markName != "ジョーカー")
      {
        if (!string.IsNullOrEmpty(Play_2.lastPlayedCardMark) && !string.IsNullOrEmpty(Play_2.lastPlayedCardNumber))
        {
          if (markName != Play_2.lastPlayedCardMark && numberPart != Play_2.lastPlayedCardNumber)
          {
            return;
          }
        }
      }
      if(numberPart == "１１" || numberPart == "１２" || numberPart == "１３" || numberPart == "A" ||numberPart == "B")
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
      // The random angle of −190 to −170 degrees turns the copy roughly upside down relative to
      // spawnPoint.
      float randomRotationZ = UnityEngine.Random.Range(-190f, -170f);
      spawnRotation *= Quaternion.Euler(0f, 0f, randomRotationZ);
      GameObject newCard = Instantiate(cardPrefab, spawnPosition, spawnRotation);
      SpriteRenderer newCardSpriteRenderer = newCard.GetComponent<SpriteRenderer>();
      if (newCardSpriteRenderer != null)
      {
        newCardSpriteRenderer.sprite = cardSprite;
        newCardSpriteRenderer.sortingOrder = GetNextSortingOrder();
      }
      newCard.transform.localScale = new Vector3(0.32f, 0.32f, 1f);
      Play_2.lastPlayedCardMark = markName;
      Play_2.lastPlayedCardNumber = numberPart;
      Play_2.HandCount3--;
      // The number part stays the ジョーカー's own, and only the mark may be replaced here.
      if(markName == "ジョーカー" && Play_2.FirstCard)
      {
        if (Play_2.cardStartTypes3.Contains("ハート") ||
            Play_2.cardStartTypes3.Contains("ダイヤ") ||
            Play_2.cardStartTypes3.Contains("スペード") ||
            Play_2.cardStartTypes3.Contains("クローバー"))
        {
          // Each remaining card contributes one entry, so marks held twice are twice as likely.
          // The index covers 0 to Length − 1.
          string[] availableSuits = Play_2.cardStartTypes3.FindAll(suit => suit == "ハート" || suit == "ダイヤ" || suit == "スペード" || suit == "クローバー").ToArray();
          int randomIndex = UnityEngine.Random.Range(0, availableSuits.Length);
          Play_2.lastPlayedCardMark = availableSuits[randomIndex];
        }
        else
        {
          // If no registered mark remains, all four marks are equally likely.
          int randomMark = UnityEngine.Random.Range(0, 4);
          switch (randomMark)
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
      Play_2.CPUTurn();
      // OnDestroy runs once the deferred destruction happens and removes this card's entry, if
      // any.
      Destroy(gameObject);
    }
  }
  void OnDestroy()
  {
    if (originalSpriteName != null)
    {
      // Remove takes out a single matching entry, keeping one count per card still present.
      if (originalSpriteName.Contains("ハート"))
      {
        Play_2.cardStartTypes3.Remove("ハート");
      }
      else if (originalSpriteName.Contains("ダイヤ"))
      {
        Play_2.cardStartTypes3.Remove("ダイヤ");
      }
      else if (originalSpriteName.Contains("スペード"))
      {
        Play_2.cardStartTypes3.Remove("スペード");
      }
      else if (originalSpriteName.Contains("クローバー"))
      {
        Play_2.cardStartTypes3.Remove("クローバー");
      }
    }
  }
  private int GetNextSortingOrder()
  {
    Play_2.currentSortingOrder++;
    return Play_2.currentSortingOrder;
  }
}
