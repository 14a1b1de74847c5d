/*
 * Runs a four-seat card game in which seat 1 is driven by the player's buttons and seats 2 to 4 by
 * coroutines. Start resets the static state, builds and shuffles a deck holding two copies of each
 * sprite in Image_1's arrays, and deals 8 cards to seat 1 and 7 to each other seat. Turn
 * coroutines chain 1→2→3→4→1, or backwards while Reverse0 is set. Each computer turn asks its
 * Card_N objects to play one card and draws if none does. MyTurnActions turns the last mark and
 * number into skip, reverse and draw flags, the on-screen indicator, and the count of emptied
 * seats that MyTurn and CPUTurn use for ranking.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Play_2 : MonoBehaviour
{
    /// <summary>
    /// Draw pile; DrawCard always takes index 0 and rebuilds the whole pile when it runs empty.
    /// </summary>
    private List<Sprite> deck = new List<Sprite>();
    /// <summary>
    /// DrawCard compares these lists by reference to decide which HandCount to raise.
    /// </summary>
    private List<Sprite> playerHand = new List<Sprite>();
    private List<Sprite> playerHand2 = new List<Sprite>();
    private List<Sprite> playerHand3 = new List<Sprite>();
    private List<Sprite> playerHand4 = new List<Sprite>();
    /// <summary>
    /// Set in Awake so the static MyTurn can start this instance's turn coroutines.
    /// </summary>
    public static Play_2 instance;
    public GameObject StartButton1;
    public GameObject CardPrefab1;
    public Transform playerHandArea;
    public Transform fieldCardArea;
    /// <summary>
    /// Suit names per computer hand, filled by the card scripts. Card_4 adds its suit in Start and
    /// removes it in OnDestroy, and a joker Card_4 plays once FirstCard is set takes its suit from
    /// cardStartTypes4.
    /// </summary>
    public static List<string> cardStartTypes2 = new List<string>();
    public static List<string> cardStartTypes3 = new List<string>();
    public static List<string> cardStartTypes4 = new List<string>();
    /// <summary>
    /// HandCount fields rise in DrawCard and fall when a card script plays; Turn2 to Turn4 detect a
    /// play by this drop.
    /// </summary>
    public static int HandCount1;
    public GameObject CardPrefab2;
    public GameObject CardPrefab3;
    public GameObject CardPrefab4;
    public Transform playerHandArea2;
    public Transform playerHandArea3;
    public Transform playerHandArea4;
    public static int HandCount2;
    public static int HandCount3;
    public static int HandCount4;
    /// <summary>
    /// Number of seats 2 to 4 holding no cards, recounted by MyTurnActions; a value of 3 ends the
    /// game in CPUTurn.
    /// </summary>
    public static int zeroCount;
    public GameObject CardPrefab0;
    private string currentFieldCardSuit;
    private int currentFieldCardNumber;
    /// <summary>
    /// Empty strings mean no card has been played yet, which lets any card pass Card_4's legality
    /// check.
    /// </summary>
    public static string lastPlayedCardMark;
    public static string lastPlayedCardNumber;
    public GameObject SelectedColor1;
    /// <summary>
    /// The static *10 copies are filled from the inspector fields in Start so that static methods
    /// can reach them.
    /// </summary>
    public static GameObject SelectedColor10;
    public GameObject ColorsPlace1;
    public static GameObject ColorsPlace10;
    /// <summary>
    /// Stays false until the first MyTurn call. The turn coroutines and the skip, reverse and draw
    /// effects all do nothing before it is set.
    /// </summary>
    public static bool FirstCard;
    public GameObject MyTurnActions1;
    public static GameObject MyTurnActions10;
    /// <summary>
    /// Indexed 0 heart, 1 diamond, 2 spade, 3 clover, 4 joker by SelectedColor and MyTurnActions.
    /// </summary>
    public static Sprite[] Color10 = new Sprite[5];
    public Sprite[] Color1;
    public TextMeshProUGUI Text1;
    public static TextMeshProUGUI Text10;
    public TextMeshProUGUI Text2;
    public static TextMeshProUGUI Text20;
    /// <summary>
    /// Seat whose turn it is, from 1 to 4; Card_4 dims itself whenever this is not 4.
    /// </summary>
    public static int Turn;
    public static float TurnTime;
    public TextMeshProUGUI DrawnButtonText;
    private bool hasDrawnCard = false;
    public static bool Reverse0;
    public GameObject Reverse1;
    public static GameObject Reverse10;
    /// <summary>
    /// Skip0 makes the next seat holding cards pass, and Draw1 makes it draw one extra card; each
    /// flag clears once it is consumed.
    /// </summary>
    public static bool Skip0;
    public static bool Draw1;
    public static int currentSortingOrder = 0;
    public GameObject ColorChange1;
    public static GameObject ColorChange10;
    public RectTransform handMovePanel;
    private float moveSpeed;
    private bool isDragging = false;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UI_1.Button1 = true;
        ColorChange1.SetActive(false);
        HandCount1 = 0;
        HandCount2 = 0;
        HandCount3 = 0;
        HandCount4 = 0;
        FirstCard = false;
        Skip0 = false;
        Reverse0 = false;
        Draw1 = false;
        // Turn starts at 1, and TurnTime is the base pause in seconds before each computer seat
        // acts.
        Turn = 1;
        TurnTime = 0.9f;
        // The deck is built before dealing, and the last-played values are reset to empty
        // afterward.
        InitializeDeck();
        DealInitialHands();
        lastPlayedCardMark = "";
        lastPlayedCardNumber = "";
        ColorChange10 = ColorChange1;
        MyTurnActions10 = MyTurnActions1;
        SelectedColor10 = SelectedColor1;
        ColorsPlace10 = ColorsPlace1;
        Text10 = Text1;
        Text20 = Text2;
        Text10.text = "";
        Text20.text = "";
        Reverse10 = Reverse1;
        // Copies five entries, so the inspector's Color1 array must hold at least five sprites.
        for (int i = 0; i < Color10.Length; i++)
        {
            Color10[i] = Color1[i];
        }
        moveSpeed = 10f; 
        DrawnButtonText.text = "パス";
        hasDrawnCard = false;
        UI_1.ToggleSceneChange(false, UI_1.SceneChangeTime1);
    }

    public void GameStart()
    {
        BGM_1.PlayBGM(1);
        RectTransform rectTransform = StartButton1.GetComponent<RectTransform>();
        if (rectTransform != null)
        {
           StartCoroutine(MoveButtonSmoothly(rectTransform, 1500f, 0.3f));
        }
    }

    /// <summary>
    /// Each step is clamped to 1/60 s, so a slow frame never makes the button jump. The 0.3 s move
    /// always spans at least 18 frames, and the final assignment lands exactly on the target.
    /// </summary>
    private IEnumerator MoveButtonSmoothly(RectTransform rectTransform, float distanceY, float duration)
    {
        Vector2 startPosition = rectTransform.anchoredPosition;
        Vector2 targetPosition = new Vector2(startPosition.x, startPosition.y + distanceY);
        float elapsedTime = 0f;
        while (elapsedTime < duration)
        {
            float deltaTime = Mathf.Min(Time.deltaTime, 1f / 60f);
            elapsedTime += deltaTime;
            rectTransform.anchoredPosition = Vector2.Lerp(startPosition, targetPosition, elapsedTime / duration);
            yield return null;
        }
        rectTransform.anchoredPosition = targetPosition;
    }


    void InitializeDeck()
    {
        AddCardsToDeck(Image_1.Clover10.ToList());
        AddCardsToDeck(Image_1.Spade10.ToList());
        AddCardsToDeck(Image_1.Diamond10.ToList());
        AddCardsToDeck(Image_1.Heart10.ToList());
        AddCardsToDeck(Image_1.Joker10.ToList());
        ShuffleDeck();
    }

    /// <summary>
    /// Every sprite goes in twice, so each card exists in two copies.
    /// </summary>
    void AddCardsToDeck(List<Sprite> cardList)
    {
        foreach (Sprite card in cardList)
        {
            deck.Add(card);
            deck.Add(card);
        }
    }
    /// <summary>
    /// Swaps each position with a random index anywhere in the pile.
    /// </summary>
    void ShuffleDeck()
    {
        for (int i = 0; i < deck.Count; i++)
        {
            int rand = Random.Range(0, deck.Count);
            Sprite temp = deck[i];
            deck[i] = deck[rand];
            deck[rand] = temp;
        }
    }

    void DealInitialHands()
    {
        // Deals 8 cards to the player and 7 to each computer, 29 cards from the pile.
        for (int i = 0; i < 8; i++)
        {
            DrawCard(playerHand, playerHandArea, CardPrefab1);
        }
        for (int i = 0; i < 7; i++)
        {
            DrawCard(playerHand2, playerHandArea2, CardPrefab2);
        }
        for (int i = 0; i < 7; i++)
        {
            DrawCard(playerHand3, playerHandArea3, CardPrefab3);
        }
        for (int i = 0; i < 7; i++)
        {
            DrawCard(playerHand4, playerHandArea4, CardPrefab4);
        }
    }

    /// <summary>
    /// Acts only on the player's turn and while UI_1.Button1 allows it. The next seat's coroutine
    /// starts first, and its code up to the first wait runs at once, so Turn already reads 2 or 4
    /// when the player's card is drawn.
    /// </summary>
    public void Draw()
    {
        if (Turn == 1)
        {
            if (!UI_1.Button1) return;
            UI_1.Button1 = false;
            SE_1.PlaySE(9);
            if (!Reverse0)
            {
                StartCoroutine(Turn2());
            }
            else
            {
                StartCoroutine(Turn4());
            }
            DrawCard(playerHand, playerHandArea, CardPrefab1);
            UI_1.Button1 = true;
        }
    }

    public void DrawCard(List<Sprite> hand, Transform handArea, GameObject cardPrefab)
    {
        // An empty pile is rebuilt from every sprite again, two copies each, and reshuffled.
        if (deck.Count <= 0)
        {
            InitializeDeck();
        }
        Sprite drawnCard = deck[0];
        deck.RemoveAt(0);
        hand.Add(drawnCard);
        // With a null area the card is still added to the list and counted, but nothing is shown.
        if (handArea != null)
        {
            GameObject card = Instantiate(cardPrefab, handArea);
            Image cardImage = card.GetComponent<Image>();
            if (cardImage != null)
            {
                cardImage.sprite = drawnCard;
            }
        }
        if (hand == playerHand)
        {
         HandCount1++;
        }
        else if(hand == playerHand2)
        {
            HandCount2++;
        }
        else if (hand == playerHand3)
        {
            HandCount3++;
        }
        else if (hand == playerHand4)
        {
            HandCount4++;
        }
    }

    /// <summary>
    /// Shows the card last parsed by Card_1's static markName and numberPart: its suit sprite, plus
    /// a label where １０ reads 10, １１ S, １２ R, １３ D1, a joker CC, and any other number as written.
    /// </summary>
    public static void SelectedColor()
    {
        if (Card_1.markName == "ハート")
        {
            SelectedColor10.GetComponent<Image>().sprite = Play_2.Color10[0];
        }
        else if (Card_1.markName == "ダイヤ")
        {
            SelectedColor10.GetComponent<Image>().sprite = Play_2.Color10[1];
        }
        else if (Card_1.markName == "スペード")
        {
            SelectedColor10.GetComponent<Image>().sprite = Play_2.Color10[2];
        }
        else if (Card_1.markName == "クローバー")
        {
            SelectedColor10.GetComponent<Image>().sprite = Play_2.Color10[3];
        }
        else if (Card_1.markName == "ジョーカー")
        {
            SelectedColor10.GetComponent<Image>().sprite = Play_2.Color10[4];
        }
        if (Card_1.numberPart == "１０")
        {
            Text10.text = "10";
        }
        else if (Card_1.numberPart == "１１")
        {
            Text10.text = "S";
        }
        else if (Card_1.numberPart == "１２")
        {
            Text10.text = "R";
        }
        else if (Card_1.numberPart == "１３")
        {
            Text10.text = "D1";
        }
        else if (Card_1.markName == "ジョーカー")
        {
            Text10.text = "CC";
        }
        else
        {
            Text10.text = Card_1.numberPart;
        }
    }

    public static void ColorChange()
    {
        ColorChange10.SetActive(true);
    }

    /// <summary>
    /// Each suit handler records the chosen suit as the last mark, hides the picker, and continues
    /// through MyTurn, which applies the last card's effects and hands the turn to the next seat.
    /// </summary>
    public static void Heart()
    {
        SE_1.PlaySE(14);
        lastPlayedCardMark = "ハート";
        ColorChange10.SetActive(false);
        MyTurn();
    }
    public static void Diamond()
    {
        SE_1.PlaySE(14);
        lastPlayedCardMark = "ダイヤ";
        ColorChange10.SetActive(false);
        MyTurn();
    }
    public static void Spade()
    {
        SE_1.PlaySE(14);
        lastPlayedCardMark = "スペード";
        ColorChange10.SetActive(false);
        MyTurn();
    }
    public static void Clover()
    {
        SE_1.PlaySE(14);
        lastPlayedCardMark = "クローバー";
        ColorChange10.SetActive(false);
        MyTurn();
    }

    /// <summary>
    /// The player's turn only applies pending effects: it draws a Draw1 penalty card, or with Skip0
    /// it clears the flag and starts the following seat at once. Otherwise the chain stops here
    /// until the player plays or draws.
    /// </summary>
    private IEnumerator Turn1()
    {
        Turn = 1;
        if (FirstCard)
        {
            if (!Skip0)
            {
                if (Draw1)
                {
                    DrawCard(playerHand, playerHandArea, CardPrefab1);
                    Draw1 = false;
                }
            }
            else
            {
                Skip0 = false;
                if (!Reverse0)
                {
                    StartCoroutine(Turn2());
                }
                else
                {
                    StartCoroutine(Turn4());
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Computer seat 2 draws a pending Draw1 card before the pause, then acts after 0.9 to 1.1
    /// seconds.
    /// </summary>
    private IEnumerator Turn2()
    {
        Turn = 2;
        if (FirstCard)
        {
            // A seat with no cards is passed over without consuming Skip0 or Draw1, so both carry
            // to the next seat.
            if (HandCount2 > 0)
            {
                if (Skip0 == false)
                {
                    if (Draw1)
                    {
                        DrawCard(playerHand2, playerHandArea2, CardPrefab2);
                        Draw1 = false;
                    }

                    float turnDelay = Random.Range(0f, 0.2f);
                    yield return new WaitForSeconds(TurnTime + turnDelay);
                    int initialHandCount = HandCount2;
                    // FindObjectsOfType returns cards in no defined order, so the first card that
                    // passes its own PlayCard check is the one played; the count drop stops the
                    // loop after that one play.
                    Card_2[] cardsInScene = GameObject.FindObjectsOfType<Card_2>();
                    foreach (Card_2 card in cardsInScene)
                    {
                        if (card != null)
                        {
                            card.PlayCard();
                        }
                        if (HandCount2 < initialHandCount)
                        {
                            break;
                        }
                    }
                    // No drop means every card was rejected, so the seat draws one instead.
                    if (HandCount2 == initialHandCount)
                    {
                        SE_1.PlaySE(9);
                        DrawCard(playerHand2, playerHandArea2, CardPrefab2);
                    }
                }
                else
                {
                    Skip0 = false;
                }
            }
            // Reverse0 is read after the seat acts, so a reverse set during this turn already
            // changes the direction.
            if (!Reverse0)
            {
                StartCoroutine(Turn3());
            }
            else
            {
                StartCoroutine(Turn1());
            }
            yield return null;
        }
    }
    /// <summary>
    /// Same steps as Turn2 for seat 3, passing to seat 4 or, when reversed, to seat 2.
    /// </summary>
    private IEnumerator Turn3()
    {
        Turn = 3;
        if (FirstCard)
        {
            if (HandCount3 > 0)
            {
                if (!Skip0)
                {
                    if (Draw1)
                    {
                        DrawCard(playerHand3, playerHandArea3, CardPrefab3);
                        Draw1 = false;
                    }

                    float turnDelay = Random.Range(0f, 0.2f);
                    yield return new WaitForSeconds(TurnTime + turnDelay);
                    int initialHandCount = HandCount3;
                    Card_3[] cardsInScene = GameObject.FindObjectsOfType<Card_3>();
                    foreach (Card_3 card in cardsInScene)
                    {
                        if (card != null)
                        {
                            card.PlayCard();
                        }
                        if (HandCount3 < initialHandCount)
                        {
                            break;
                        }
                    }
                    if (HandCount3 == initialHandCount)
                    {
                        SE_1.PlaySE(9);
                        DrawCard(playerHand3, playerHandArea3, CardPrefab3);
                    }
                }
                else
                {
                    Skip0 = false;
                }
            }
            if (!Reverse0)
            {
                StartCoroutine(Turn4());
            }
            else
            {
                StartCoroutine(Turn2());
            }
            yield return null;
        }
    }
    /// <summary>
    /// Same steps for seat 4, passing to the player or, when reversed, to seat 3; Card_4.PlayCard
    /// decrements HandCount4, which ends the loop.
    /// </summary>
    private IEnumerator Turn4()
    {
        Turn = 4;
        if (FirstCard)
        {
            if (HandCount4 > 0)
            {
                if (!Skip0)
                {
                    if (Draw1)
                    {
                        DrawCard(playerHand4, playerHandArea4, CardPrefab4);
                        Draw1 = false;
                    }

                    float turnDelay = Random.Range(0f, 0.2f);
                    yield return new WaitForSeconds(TurnTime + turnDelay);
                    int initialHandCount = HandCount4;
                    Card_4[] cardsInScene = GameObject.FindObjectsOfType<Card_4>();
                    foreach (Card_4 card in cardsInScene)
                    {
                        if (card != null)
                        {
                            card.PlayCard();
                        }
                        if (HandCount4 < initialHandCount)
                        {
                            break;
                        }
                    }
                    if (HandCount4 == initialHandCount)
                    {
                        SE_1.PlaySE(9);
                        DrawCard(playerHand4, playerHandArea4, CardPrefab4);
                    }
                }
                else
                {
                    Skip0 = false;
                }
            }
            if (!Reverse0)
            {
                StartCoroutine(Turn1());
            }
            else
            {
                StartCoroutine(Turn3());
            }
            yield return null;
        }
    }


    void PlayCard(Card_2 card)
    {
        card.PlayCard();
    }
    /// <summary>
    /// Reads the static last mark and number to set the field indicator sprite and the Text20
    /// label. Effects fire only once FirstCard is set: １１ sets Skip0, １２ flips Reverse0 and runs
    /// the flip animation, and １３ sets Draw1. A and B clear the label.
    /// </summary>
    public static void MyTurnActions()
    {
        if (Play_2.lastPlayedCardMark == "ハート")
        {
            Play_2.ColorsPlace10.GetComponent<Image>().sprite = Play_2.Color10[0];
        }
        else if (Play_2.lastPlayedCardMark == "ダイヤ")
        {
            Play_2.ColorsPlace10.GetComponent<Image>().sprite = Play_2.Color10[1];
        }
        else if (Play_2.lastPlayedCardMark == "スペード")
        {
            Play_2.ColorsPlace10.GetComponent<Image>().sprite = Play_2.Color10[2];
        }
        else if (Play_2.lastPlayedCardMark == "クローバー")
        {
            Play_2.ColorsPlace10.GetComponent<Image>().sprite = Play_2.Color10[3];
        }
        else if (Play_2.lastPlayedCardMark == "ジョーカー")
        {
            Play_2.ColorsPlace10.GetComponent<Image>().sprite = Play_2.Color10[4];
        }
        if (Play_2.lastPlayedCardNumber == "１０")
        {
            Play_2.Text20.text = "10";
        }
        else if (Play_2.lastPlayedCardNumber == "１１")
        {
            Play_2.Text20.text = "S";
            if (Play_2.FirstCard)
            {
                Play_2.Skip0 = true;
            }
        }
        else if (Play_2.lastPlayedCardNumber == "１２")
        {
            Play_2.Text20.text = "R";
            if (Play_2.FirstCard)
            {
                Play_2.Reverse0 = !Play_2.Reverse0;
                ReverseFlipAnimator reverseAnimator = Play_2.Reverse10.GetComponent<ReverseFlipAnimator>();
                if (reverseAnimator != null)
                {
                    // A zero fade time skips both fades, so only the 0.25 s flip is seen.
                    reverseAnimator.StartFlipAnimation(0f, 0.25f);
                }
            }
        }
        else if (Play_2.lastPlayedCardNumber == "１３")
        {
            Play_2.Text20.text = "D1";
            if (Play_2.FirstCard)
            {
                Play_2.Draw1 = true;
            }
        }
        else if (Play_2.lastPlayedCardNumber == "A" || Play_2.lastPlayedCardNumber == "B")
        {
            Play_2.Text20.text = "";
        }
        else
        {
            Play_2.Text20.text = Play_2.lastPlayedCardNumber;
        }
        // Recounted from scratch on each call, so the value always matches the current HandCount2
        // to HandCount4.
        Play_2.zeroCount = 0;
        if (Play_2.HandCount2 == 0)
            Play_2.zeroCount++;
        if (Play_2.HandCount3 == 0)
            Play_2.zeroCount++;
        if (Play_2.HandCount4 == 0)
            Play_2.zeroCount++;
    }
    /// <summary>
    /// Called after the player's play. An empty player hand ends the game with rank zeroCount + 1:
    /// no emptied computer seat gives first place and 1000 points, one gives second and 500, and
    /// two or more give third and 300.
    /// </summary>
    public static void MyTurn()
    {
        MyTurnActions();
        if (Play_2.HandCount1 <= 0)
        {
            UI_1 ui = GameObject.FindObjectOfType<UI_1>();
            ui.ClearText1.text = "あなたの順位";
            if (Play_2.zeroCount == 0)
            {
                UI_1.ClearAnimationON1();
                ui.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[0];
                ui.ClearText2.text = "１位";
                ui.Point(1000);
                // Counts first-place wins in a float preference; on the third or a later win,
                // Mission2 is set to 1 if it is not 1 already.
                float ClearPoint1 = PlayerPrefs.GetFloat("BestTime2", 0f);
                ClearPoint1 = ClearPoint1 + 1;
                PlayerPrefs.SetFloat("BestTime2", ClearPoint1);
                PlayerPrefs.Save();
                if (ClearPoint1 >= 3 && PlayerPrefs.GetInt("Mission2",0) != 1)
                {
                    PlayerPrefs.SetInt("Mission2" , 1);
                    PlayerPrefs.Save();
                }

            }
            else if (Play_2.zeroCount == 1)
            {
                UI_1.ClearAnimationON1();
                ui.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[0];
                ui.ClearText2.text = "２位";
                ui.Point(500);
            }
            else
            {
                UI_1.ClearAnimationON2();
                ui.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[1];
                ui.ClearText2.text = "３位";
                ui.Point(300);
            }
        }
        else
        {
            // The very first call only sets FirstCard and starts no coroutine. From the second
            // call on, each play passes to seat 2, or to seat 4 when reversed.
            if (FirstCard)
            {
                if (!Reverse0)
                {
                    instance.StartCoroutine(instance.Turn2());
                }
                else
                {
                    instance.StartCoroutine(instance.Turn4());
                }
            }
            if (!FirstCard)
            {
                FirstCard = true;
            }
        }
    }

    /// <summary>
    /// Called by Card_4 after it plays. When all three computer seats are empty, the player is
    /// ranked fourth with 100 points.
    /// </summary>
    public static void CPUTurn()
    {
        MyTurnActions();
        if (Play_2.zeroCount == 3)
        {
            UI_1 ui = GameObject.FindObjectOfType<UI_1>();
            ui.ClearText1.text = "あなたの順位";
            UI_1.ClearAnimationON3();
            ui.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[1];
            ui.ClearText2.text = "４位";
            ui.Point(100);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isDragging = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isDragging = false;
        }

        // While the left button is held, the hand panel follows horizontal mouse movement scaled
        // by moveSpeed, which Start sets to 10.
        if (isDragging && handMovePanel != null)
        {
            float mouseX = Input.GetAxis("Mouse X");
            handMovePanel.anchoredPosition += new Vector2(mouseX * moveSpeed, 0);
        }
        // Pressing C logs the three suit lists to the console.
        if (Input.GetKeyDown(KeyCode.C)) 
        {
            CheckCardStartTypesContents();
        }
    }
    private void CheckCardStartTypesContents()
    {
        Debug.Log("cardStartTypes2: " + string.Join(", ", cardStartTypes2));
        Debug.Log("cardStartTypes3: " + string.Join(", ", cardStartTypes3));
        Debug.Log("cardStartTypes4: " + string.Join(", ", cardStartTypes4));
    }
}

/// <summary>
/// Fades a UI object out, mirrors it vertically, then fades it back in, all on its own coroutine.
/// </summary>
public class ReverseFlipAnimator : MonoBehaviour
{
    private CanvasGroup canvasGroup;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        // Adds a CanvasGroup when none exists so the fades have an alpha to drive.
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
            canvasGroup.alpha = 1f;
        }
    }

    public void StartFlipAnimation(float fadeDuration, float flipDuration)
    {
        StartCoroutine(FadeAndFlip(fadeDuration, flipDuration));
    }

    private IEnumerator FadeAndFlip(float fadeDuration, float flipDuration)
    {
        float elapsed = 0f;
        while (elapsed < fadeDuration)
        {
            elapsed += Time.deltaTime;
            canvasGroup.alpha = Mathf.Lerp(1f, 0f, elapsed / fadeDuration);
            yield return null;
        }
        canvasGroup.alpha = 0f;
        Vector3 startScale = transform.localScale;
        // Negating y mirrors the object; the Lerp passes through zero height halfway, which reads
        // as a flip.
        Vector3 targetScale = new Vector3(startScale.x, -startScale.y, startScale.z);
        elapsed = 0f;
        while (elapsed < flipDuration)
        {
            elapsed += Time.deltaTime;
            transform.localScale = Vector3.Lerp(startScale, targetScale, elapsed / flipDuration);
            yield return null;
        }
        transform.localScale = targetScale;
        elapsed = 0f;
        while (elapsed < fadeDuration)
        {
            elapsed += Time.deltaTime;
            canvasGroup.alpha = Mathf.Lerp(0f, 1f, elapsed / fadeDuration);
            yield return null;
        }
        canvasGroup.alpha = 1f;
    }
}
