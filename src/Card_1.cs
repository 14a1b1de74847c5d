/*
 * A card in the turn-1 hand: it greys out whenever Play_2.Turn is not 1, grows while hovered, and
 * on click is checked against the last mark and number stored in Play_2. A legal play spawns a
 * copy from cardPrefab, records its mark and number in Play_2, lowers HandCount1, passes control
 * to Play_2 and destroys the card. Mark and number come from the sprite name, which a regular
 * expression splits into the static markName and numberPart.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Card_1 : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
  private Vector3 originalScale;
  public Sprite cardSprite;
  public string cardSuit;
  public int cardNumber;
  private Transform originalParent;
  public float hoverScaleFactor = 1.2f;
  private Canvas canvas;
  private int originalSiblingIndex;

  public GameObject cardPrefab;
  public Transform spawnPoint;
  private HorizontalLayoutGroup layoutGroup;
  
  string cardName;
  public static string markName;
  public static string numberPart;

  public Image targetImage;
  public float transitionSpeed;
  private Color targetColor;

  /// <summary>
  /// When Play_2.FirstCard is false the card tries to play itself at once, and PlayCard then skips
  /// both the sound and the delay.
  /// </summary>
  void Start()
  {
    originalScale = transform.localScale;
    canvas = GetComponentInParent<Canvas>();
    Image image = GetComponent<Image>();
    cardSprite = image.sprite;
    layoutGroup = GetComponentInParent<HorizontalLayoutGroup>();
    transitionSpeed = 5f;
    if(!Play_2.FirstCard)
    {
      PlayCard();
    }
  }
  void Update()
  {
    if (Play_2.Turn != 1)
    {
      targetColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    }
    else
    {
      targetColor = Color.white;
    }
    // Color.Lerp clamps its fraction, so with transitionSpeed 5 the colour closes about 8% of the
    // remaining gap per frame at 60 fps, and it jumps fully on any frame longer than 0.2 seconds.
    targetImage.color = Color.Lerp(targetImage.color, targetColor, Time.deltaTime * transitionSpeed);
  }
  public void OnPointerEnter(PointerEventData eventData)
  {
    if(Play_2.Turn ==1)
    {
      transform.localScale = originalScale * hoverScaleFactor;
      cardName = cardSprite.name;
      markName = "";
      numberPart = "";
      // A sprite name that does not fit the pattern leaves both groups as empty strings.
      System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(cardName, @"^(スペード|ハート|ダイヤ|クローバー|ジョーカー)(\d+|[A]|B)$");
      markName = match.Groups[1].Value;
      numberPart = match.Groups[2].Value;
      Play_2.SelectedColor();
    }
  }
  public void OnPointerExit(PointerEventData eventData)
  {
    if(Play_2.Turn ==1)
    {
      ResetCardState();
    }
  }
  void ResetCardState()
  {
    transform.localScale = originalScale;
  }
  public void OnPointerClick(PointerEventData eventData)
  {
    PlayCard();
  }

  void PlayCard()
  {
    if(Play_2.Turn ==1 )
    {
      cardName = cardSprite.name;
      markName = "";
      numberPart = "";
      System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(cardName, @"^(スペード|ハート|ダイヤ|クローバー|ジョーカー)(\d+|[A]|B)$");
      markName = match.Groups[1].Value;
      numberPart = match.Groups[2].Value;
      // A play is refused only when neither card is ジョーカー, an earlier card exists and both mark
      // and number differ: after mark ハート with number 5, either スペード 5 or ハート 7 passes, while スペード
      // 7 returns.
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
      // UI_1.Button1 acts as a shared lock: it is cleared here and set again only at the end of
      // GenerateCard, so other clicks are dropped during the 0.1-second wait.
      if (!UI_1.Button1) return;
      UI_1.Button1 = false;
      if(Play_2.FirstCard && Play_2.HandCount1 >1)
      {
        // These are full-width digit strings, which the \d in the .NET pattern also matches.
        if(numberPart == "１１" || numberPart == "１２" || numberPart == "１３")
        {
          SE_1.PlaySE(14);
        }
        else
        {
          SE_1.PlaySE(10);
        }
      }
      if(Play_2.FirstCard)
      {
        StartCoroutine(PlayCardWithDelay());
      }
      else
      {
        GenerateCard();
      }
    }
  }
  IEnumerator PlayCardWithDelay()
  {
    // markName and numberPart are shared with hover and other clicks, so this card's values are
    // put back after the wait.
    string mark = markName;
    string number = numberPart;
    yield return new WaitForSeconds(0.1f);
    markName = mark;
    numberPart = number;
    GenerateCard();
  }
  void GenerateCard()
  {
    // Without a spawnPoint the copy sits at the world origin; either way it is raised 0.35 units
    // and tilted by a random angle between −10 and 10 degrees.
    Vector3 spawnPosition = spawnPoint != null ? spawnPoint.position : Vector3.zero;
    spawnPosition.y += 0.35f;  
    Quaternion spawnRotation = spawnPoint != null ? spawnPoint.rotation : Quaternion.identity;
    float randomRotationZ = UnityEngine.Random.Range(-10f, 10f);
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
    Play_2.HandCount1--;
    ResetCardState();
    if(markName == "ジョーカー" && Play_2.FirstCard)
    {
      Play_2.ColorChange();
    }
    else
    {
      Play_2.MyTurn();
    }
    Destroy(gameObject);
    // Destroy only takes effect at the end of the frame, so this line still runs and the lock is
    // released.
    UI_1.Button1 = true; 
  }
  /// <summary>
  /// Play_2.currentSortingOrder is also advanced by Card_2 and Card_3, so each new copy sorts above
  /// those spawned before it.
  /// </summary>
  private int GetNextSortingOrder()
  {
    Play_2.currentSortingOrder++;
    return Play_2.currentSortingOrder;
  }
}
