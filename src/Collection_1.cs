/*
 * Shows the card collection. Each of five button rows takes its sprites from the matching Image_1
 * array. A card is clickable only if its saved flag (key like "Heart3") is at least 1; otherwise
 * it is disabled and darkened. Clicking an unlocked card plays a sound, fades ZoomCard1 in over
 * fadeDuration and puts that card's sprite on ZoomCard2, and OFF fades the zoom view out and hides
 * it. Start must run first, since it sets up the CanvasGroup that both fades drive.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Collection_1 : MonoBehaviour
{
    public static AudioSource[] audioSources;
    public Button[] Card1;
    public Button[] Card2;
    public Button[] Card3;
    public Button[] Card4;
    public Button[] Card5;
    public GameObject ZoomCard1;
    public GameObject ZoomCard2;
    public float fadeDuration = 0.2f;
    private CanvasGroup zoomCanvasGroup;

    void Start()
    {
        audioSources = GetComponents<AudioSource>();
        AssignSprites(Card1, Image_1.Heart10);
        AssignSprites(Card2, Image_1.Diamond10);
        AssignSprites(Card3, Image_1.Spade10);
        AssignSprites(Card4, Image_1.Clover10);
        AssignSprites(Card5, Image_1.Joker10);
        AssignClickEvents(Card1, Image_1.Heart10, "Heart");
        AssignClickEvents(Card2, Image_1.Diamond10, "Diamond");
        AssignClickEvents(Card3, Image_1.Spade10, "Spade");
        AssignClickEvents(Card4, Image_1.Clover10, "Clover");
        AssignClickEvents(Card5, Image_1.Joker10, "Joker");
        // The zoom view fades through a CanvasGroup, which is added if ZoomCard1 has none.
        // Starting it at alpha 0 and inactive makes the first click fade in from fully
        // transparent.
        zoomCanvasGroup = ZoomCard1.GetComponent<CanvasGroup>();
        if (zoomCanvasGroup == null)
        {
            zoomCanvasGroup = ZoomCard1.AddComponent<CanvasGroup>();
        }
        zoomCanvasGroup.alpha = 0f;
        ZoomCard1.SetActive(false);
        UI_1.ToggleSceneChange(false, UI_1.SceneChangeTime1);
    }

    private void AssignSprites(Button[] cards, Sprite[] sprites)
    {
        if (cards == null || sprites == null) return;

        // Buttons past the sprite array's length and null slots keep their current sprite; 13
        // buttons with 10 sprites leave the last 3 unchanged.
        for (int i = 0; i < cards.Length; i++)
        {
            if (i < sprites.Length && cards[i] != null)
            {
                cards[i].image.sprite = sprites[i];
            }
        }
    }

    private void AssignClickEvents(Button[] cards, Sprite[] sprites, string saveKeyPrefix)
    {
        if (cards == null || sprites == null) return;

        for (int i = 0; i < cards.Length; i++)
        {
            // A per-iteration copy for the lambda; capturing i directly would hand every listener
            // the loop's final value, cards.Length.
            int index = i;
            if (PlayerPrefs.GetInt(saveKeyPrefix + i.ToString(), 0) >= 1)
            {
                cards[i].onClick.AddListener(() => OnButtonClick(index, sprites));
            }
            else
            {
                cards[i].interactable = false;
                // Locked cards are tinted near black (0.1 per channel) at full opacity.
                cards[i].GetComponent<Image>().color = new Color(0.1f, 0.1f, 0.1f, 1f);
            }
        }
    }

    private void OnButtonClick(int index, Sprite[] sprites)
    {
        SE_1.PlaySE(11);
        ZoomCard1.SetActive(true);
        StartCoroutine(FadeIn());
        // A sprites array shorter than the button row leaves ZoomCard2 unchanged instead of
        // indexing past its end.
        if (index >= 0 && index < sprites.Length)
        {
            Image displayCard = ZoomCard2.GetComponent<Image>();
            if (displayCard != null)
            {
                displayCard.sprite = sprites[index];
            }
        }
    }

    public void OFF()
    {
        SE_1.PlaySE(9);
        StartCoroutine(FadeOut());
    }

    private IEnumerator FadeIn()
    {
        float elapsedTime = 0f;
        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            // With fadeDuration 0.2, alpha is 0.25 after 0.05 s; the assignment after the loop
            // lands exactly on 1 even if the last frame stopped short.
            zoomCanvasGroup.alpha = Mathf.Clamp01(elapsedTime / fadeDuration);
            yield return null;
        }
        zoomCanvasGroup.alpha = 1f;
    }

    private IEnumerator FadeOut()
    {
        float elapsedTime = 0f;
        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            zoomCanvasGroup.alpha = Mathf.Clamp01(1f - (elapsedTime / fadeDuration));
            yield return null;
        }
        zoomCanvasGroup.alpha = 0f;
        // ZoomCard1 is deactivated only after alpha reaches 0, so it stays visible through the
        // whole fade.
        ZoomCard1.SetActive(false);
    }

    private void PlaySE(int index)
    {
        if (audioSources != null && index >= 0 && index < audioSources.Length)
        {
            audioSources[index].Play();
        }
    }
}
