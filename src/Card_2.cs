/*
 * A card in the turn-2 hand. On start it records its mark in Play_2.cardStartTypes2, keeps its own
 * sprite in cardSprite and then shows Image_1.Back10[0] instead. OnDestroy removes that mark
 * again, so the list follows the cards of this hand that still exist. PlayCard has no input
 * handler in this class; it applies the same mark-or-number rule as Card_1, spawns a copy, updates
 * Play_2's last card and HandCount2, and calls Play_2.CPUTurn. A ジョーカー played while
 * Play_2.FirstCard is set replaces the recorded mark with one drawn from the remaining cards.
 */
using UnityEngine;
using UnityEngine.UI;

public class Card_2 : MonoBehaviour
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
    // The sprite is read before it is swapped below, so a played copy shows the original picture
    // rather than Image_1.Back10[0].
    cardSprite = image.sprite;
    layoutGroup = GetComponentInParent<HorizontalLayoutGroup>();
    transitionSpeed = 5f;
    if (targetImage != null && targetImage.sprite != null)
    {
      originalSpriteName = targetImage.sprite.name;
      // Only the first matching branch adds an entry, and a ジョーカー name adds nothing. OnDestroy
      // checks in the same order, so it removes exactly what was added here.
      if (originalSpriteName.Contains("ハート"))
      {
        Play_2.cardStartTypes2.Add("ハート");
      }
      else if (originalSpriteName.Contains("ダイヤ"))
      {
        Play_2.cardStartTypes2.Add("ダイヤ");
      }
      else if (originalSpriteName.Contains("スペード"))
      {
        Play_2.cardStartTypes2.Add("スペード");
      }
      else if (originalSpriteName.Contains("クローバー"))
      {
        Play_2.cardStartTypes2.Add("クローバー");
      }
    }
    image.sprite = Image_1.Back10[0];
    gameObject.SetActive(true);
  }
  void Update()
  {

    if (Play_2.Turn != 2)
    {
      targetColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    }
    else
    {
      targetColor = Color.white;
    }
    // This is the same fade as Card_1, but the card shows full colour only on turn 2.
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
      // The copy is tilted by a random −100 to −80 degrees, roughly a quarter turn, on top of
      // spawnPoint's rotation.
      float randomRotationZ = UnityEngine.Random.Range(-100f, -80f);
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
      Play_2.HandCount2--;
      // lastPlayedCardNumber keeps the ジョーカー's own number part even when the mark is replaced
      // below.
      if(markName == "ジョーカー" && Play_2.FirstCard)
      {
        if (Play_2.cardStartTypes2.Contains("ハート") ||
            Play_2.cardStartTypes2.Contains("ダイヤ") ||
            Play_2.cardStartTypes2.Contains("スペード") ||
            Play_2.cardStartTypes2.Contains("クローバー"))
        {
          // Duplicate entries weight the draw: with ハート, ハート and スペード listed, ハート is chosen two
          // times in three. Integer Random.Range excludes its upper bound, so the index runs from
          // 0 to Length − 1.
          string[] availableSuits = Play_2.cardStartTypes2.FindAll(suit => suit == "ハート" || suit == "ダイヤ" || suit == "スペード" || suit == "クローバー").ToArray();
          int randomIndex = UnityEngine.Random.Range(0, availableSuits.Length);
          Play_2.lastPlayedCardMark = availableSuits[randomIndex];
        }
        else
        {
          // With no recorded marks left, one of the four is picked uniformly, since Range(0, 4)
          // yields 0 to 3.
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
      // Destroy is deferred to the end of the frame, and this card's OnDestroy then drops its mark
      // from the list.
      Destroy(gameObject);
    }
  }
  void OnDestroy()
  {
    if (originalSpriteName != null)
    {
      // List.Remove deletes only the first equal entry, so each destroyed card takes away one
      // count of its mark.
      if (originalSpriteName.Contains("ハート"))
      {
        Play_2.cardStartTypes2.Remove("ハート");
      }
      else if (originalSpriteName.Contains("ダイヤ"))
      {
        Play_2.cardStartTypes2.Remove("ダイヤ");
      }
      else if (originalSpriteName.Contains("スペード"))
      {
        Play_2.cardStartTypes2.Remove("スペード");
      }
      else if (originalSpriteName.Contains("クローバー"))
      {
        Play_2.cardStartTypes2.Remove("クローバー");
      }
    }
  }
  private int GetNextSortingOrder()
  {
    Play_2.currentSortingOrder++;
    return Play_2.currentSortingOrder;
  }
}
