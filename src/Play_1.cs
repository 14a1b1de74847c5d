/*
 * Runs a pair-matching round on the button1 grid: nine random sprites are dealt twice each, and
 * clicks reveal two cards at a time. A match strips both cards' click listeners; a mismatch shows
 * CardReset1 until the pair is flipped back. The two selected indices carry the state: both −1
 * means nothing chosen, one set means awaiting a second pick, and both set means waiting for a
 * reset. UI_1.Button1 is shared as a lock with the other click handlers. GameStart starts the
 * timer, and the ninth match stops it, stores the best time and awards points.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using System;

public class Play_1 : MonoBehaviour
{
  public GameObject StartButton1;
  public GameObject CardReset1;
  public GameObject[] button1 ;
  private Sprite[] assignedSprites1;
  private bool[] buttonFlipped1;
  private int firstSelectedIndex1 = -1;
  private int secondSelectedIndex1 = -1;
  private int matchedPairsCount1;
  public TextMeshProUGUI TimerText1;
  private float ElapsedTime1;
  private bool StartTime1;
  
void Start()
  {
    UI_1.Button1 = true;
    CardReset1.SetActive(false);
    StartTime1 = false;
    ElapsedTime1 = 0f;
    UI_1.Timer1 = 0f;
    AssignBackCardToButtons();
    SetupCards();
    UI_1.ToggleSceneChange(false, UI_1.SceneChangeTime1);
  }
  public void GameStart()
  {
    StartTime1 = true;
    BGM_1.PlayBGM(1);
    RectTransform rectTransform = StartButton1.GetComponent<RectTransform>();
    if (rectTransform != null)
    {
      StartCoroutine(MoveButtonSmoothly(rectTransform, 1500f, 0.3f));
    }
  }
  IEnumerator MoveButtonSmoothly(RectTransform rectTransform, float distanceY, float duration)
  {
    Vector2 startPosition = rectTransform.anchoredPosition;
    Vector2 targetPosition = new Vector2(startPosition.x, startPosition.y + distanceY);
    
    float elapsedTime = 0f;

    while (elapsedTime < duration)
    {
      // Each step counts at most 1/60 second, so a slow frame cannot skip ahead: at 30 fps the
      // 0.3-second slide takes 18 frames, about 0.6 seconds.
      elapsedTime += Mathf.Min(Time.deltaTime, 0.016666668f);
      rectTransform.anchoredPosition = Vector2.Lerp(startPosition, targetPosition, elapsedTime / duration);
      yield return null;
    }

    rectTransform.anchoredPosition = targetPosition;
  }
  void AssignBackCardToButtons()
  {
    for (int i = 0; i < button1.Length; i++)
    {
      if (button1[i] != null)
      {
        button1[i].GetComponent<Image>().sprite = Image_1.Back10[0];

        // A fresh copy per iteration is needed because the lambda captures the variable; capturing
        // i would give every listener its final value, button1.Length.
        int index = i;
        button1[i].GetComponent<Button>().onClick.AddListener(() => OnButtonClick(index));
      }
    }
  }
  void SetupCards()
 {
  List<Sprite> shuffledCards = new List<Sprite>();
  shuffledCards.AddRange(Image_1.Clover10);
  shuffledCards.AddRange(Image_1.Spade10);
  shuffledCards.AddRange(Image_1.Diamond10);
  shuffledCards.AddRange(Image_1.Heart10);
  shuffledCards.AddRange(Image_1.Joker10);
  shuffledCards = Shuffle(shuffledCards);
  List<Sprite> selectedCards = new List<Sprite>();
  // Nine distinct sprites from the shuffled pool are added twice each, giving 18 cards. This
  // requires at least nine pooled sprites and at most 18 buttons, and the nine pairs match the
  // clear check in CheckMatch.
  for (int i = 0; i < 9; i++)
  {
    selectedCards.Add(shuffledCards[i]);
    selectedCards.Add(shuffledCards[i]);
  }
  selectedCards = Shuffle(selectedCards);
  assignedSprites1 = new Sprite[button1.Length];
  buttonFlipped1 = new bool[button1.Length];
  for (int i = 0; i < button1.Length; i++)
    {
      assignedSprites1[i] = selectedCards[i];
      buttonFlipped1[i] = false;
    }
  }
  /// <summary>
  /// This is an in-place Fisher–Yates shuffle that returns the list it was given. Position i swaps
  /// with a random index from 0 to i, because Next excludes its upper bound.
  /// </summary>
  List<Sprite> Shuffle(List<Sprite> cards)
  {
    System.Random rand = new System.Random();
    for (int i = cards.Count - 1; i > 0; i--)
    {
      int randomIndex = rand.Next(0, i + 1);
      Sprite temp = cards[i];
      cards[i] = cards[randomIndex];
      cards[randomIndex] = temp;
    }
    return cards;
  }
  void Update()
  {
    if (StartTime1)
    {
      ElapsedTime1 += Time.deltaTime;
      if (ElapsedTime1 > 99.99f)
      {
        ElapsedTime1 = 99.99f;
      }
      // An elapsed time of 12.3456 shows as 12.35 below TIME, and the clamp holds the display at
      // 99.99.
      TimerText1.text = "TIME\n" + ElapsedTime1.ToString("F2");
    }
  }
  void OnButtonClick(int index)
  {
    // Face-up cards, matched cards and any card while two are chosen ignore clicks.
    if (buttonFlipped1[index] || secondSelectedIndex1 != -1) return;
    if (!UI_1.Button1) return;

    UI_1.Button1 = false;
    // The second pick starts CheckMatch, which contains no wait, so it runs to completion inside
    // StartCoroutine.
    if (firstSelectedIndex1 == -1)
    {
      SE_1.PlaySE(10);
      firstSelectedIndex1 = index;
    }
    else if (secondSelectedIndex1 == -1)
    {
      secondSelectedIndex1 = index;
      StartCoroutine(CheckMatch());
    }
    // The sprite appears 0.05 seconds later, while buttonFlipped1 is set at once.
    StartCoroutine(ShowCardAfterDelay(index));
    buttonFlipped1[index] = true;
    UI_1.Button1 = true;
  }
  IEnumerator ShowCardAfterDelay(int index)
  {
    yield return new WaitForSeconds(0.05f);
    button1[index].GetComponent<Image>().sprite = assignedSprites1[index];
  }
  IEnumerator CheckMatch()
  {
    // Sprites are compared by reference, which works because both cards of a pair hold the same
    // Sprite object from SetupCards.
    if (assignedSprites1[firstSelectedIndex1] == assignedSprites1[secondSelectedIndex1])
    {
      button1[firstSelectedIndex1].GetComponent<Button>().onClick.RemoveAllListeners();
      button1[secondSelectedIndex1].GetComponent<Button>().onClick.RemoveAllListeners();

      matchedPairsCount1++;
      
      // After the ninth pair the indices stay set, so every later click is rejected.
      if(matchedPairsCount1 == 9)
      {
        HandleGameClear();
      }
      else
      {
        SE_1.PlaySE(11);
        firstSelectedIndex1 = -1;
        secondSelectedIndex1 = -1;
      }
    }
    else
    {
      SE_1.PlaySE(10);
      // Both indices stay set, so all cards ignore clicks until CardReset flips this pair back.
      CardReset1.SetActive(true);
    }
    yield break;
  }
  public void CardReset()
  {
    if (!UI_1.Button1) return;
    UI_1.Button1 = false;

    SE_1.PlaySE(9);
    StartCoroutine(ResetCardsAfterDelay());
  }
  IEnumerator ResetCardsAfterDelay()
  {
    yield return new WaitForSeconds(0.05f);

    // Both indices are set here, because CardReset1 is shown only after a mismatch.
    button1[firstSelectedIndex1].GetComponent<Image>().sprite = Image_1.Back10[0];
    button1[secondSelectedIndex1].GetComponent<Image>().sprite = Image_1.Back10[0];
    buttonFlipped1[firstSelectedIndex1] = false;
    buttonFlipped1[secondSelectedIndex1] = false;
    firstSelectedIndex1 = -1;
    secondSelectedIndex1 = -1;
    CardReset1.SetActive(false);
    UI_1.Button1 = true;
  }
  void HandleGameClear()
  {
    StartTime1 = false;
    
    if (ElapsedTime1 > 99.99f)
    {
      ElapsedTime1 = 99.99f;
    }
    UI_1 UI_1_instance = FindObjectOfType<UI_1>();
    UI_1.ClearAnimationON1();
    // UI_1 seeds BestTime1 with 99.99 on the first run, so the first clear below it is stored.
    if(ElapsedTime1 < PlayerPrefs.GetFloat("BestTime1"))
    {
      PlayerPrefs.SetFloat("BestTime1", ElapsedTime1);
    }
    // Clears under 30 seconds earn 200 points and set Mission1 to 1, saving it once; slower clears
    // earn 100.
    if(ElapsedTime1 < 30f)
    {
      UI_1_instance.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[0];
      UI_1_instance.Point(200);
      if(PlayerPrefs.GetInt("Mission1",0) != 1)
      {
        PlayerPrefs.SetInt("Mission1",1);
        PlayerPrefs.Save();
      }
    }
    else
    {
      UI_1_instance.ClearObject1.GetComponent<Image>().sprite = Image_1.ClearTime10[1];
      UI_1_instance.Point(100);
    }
    UI_1_instance.ClearText1.text = "CLEAR TIME";
    // The 00.00 format pads to two integer digits, so 7.5 seconds shows as 07.50.
    UI_1_instance.ClearText2.text = string.Format("{0:00.00}", ElapsedTime1);    
  }
}
