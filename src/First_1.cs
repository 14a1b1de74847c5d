/*
 * Runs the main menu. On start it deals the Character2 sprites at random onto the Character1
 * objects, picks a fade length and music from UI_1.Scene1, and sets up hover scaling for each
 * Button. Update pans panelTransform sideways while the mouse is held and eases each button toward
 * its target scale. FadeOutTitle fades the title once from the -1 state, and each menu action
 * writes a scene code to UI_1.Scene1 and starts the scene change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class First_1 : MonoBehaviour
{
    public GameObject Title1;
    public GameObject[] Character1;
    public Sprite[] Character2;
    private float fadeDuration1 = 0f;
    public RectTransform panelTransform;
    private float moveSpeed1;
    private Vector3 dragOrigin;
    public Button[] Button;
    /// <summary>
    /// Hovered buttons grow to 1.05 times their starting scale; at moveSpeed2 of 3 units per
    /// second, that 0.05 step takes about 0.017 s.
    /// </summary>
    private float scaleFactor = 1.05f;
    private float moveSpeed2 = 3.0f;
    /// <summary>
    /// Parallel to Button by index; Update moves each scale toward targetScales, and the pointer
    /// handlers only rewrite the target.
    /// </summary>
    private Vector3[] originalScales;
    private Vector3[] targetScales;
    public GameObject Button5;

    void Start()
    {
        // Sprites are drawn without replacement from a copy of Character2, so no two characters
        // share one. Character2 needs at least as many entries as Character1, or a draw indexes an
        // empty list.
        List<Sprite> sprites = new List<Sprite>(Character2);
        UI_1.Button1 = true;

        for (int i = 0; i < Character1.Length; i++)
        {
            int randomIndex = Random.Range(0, sprites.Count);
            Sprite chosenSprite = sprites[randomIndex];
            
            Character1[i].GetComponent<SpriteRenderer>().sprite = chosenSprite;
            sprites.RemoveAt(randomIndex);
        }

        moveSpeed1 = 200f;

        // A Scene1 of 0 hides the title at once with a normal fade-in; any other value keeps the
        // title up, fades in five times slower and starts BGM 0.
        if (UI_1.Scene1 == 0)
        {
            UI_1.ToggleSceneChange(false, UI_1.SceneChangeTime1);
            Title1.SetActive(false);
        }
        else
        {
            UI_1.ToggleSceneChange(false, UI_1.SceneChangeTime1 * 5);
            BGM_1.PlayBGM(0);
        }

        originalScales = new Vector3[Button.Length];
        targetScales = new Vector3[Button.Length];

        for (int i = 0; i < Button.Length; i++)
        {
            originalScales[i] = Button[i].transform.localScale;
            targetScales[i] = originalScales[i];
            AddEventHandlers(Button[i], i);
        }
    }

    public void FadeOutTitle()
    {
        // Runs only from the -1 state and moves it to 0 at once, so repeated clicks start a single
        // fade.
        if (UI_1.Scene1 == -1)
        {
            UI_1.Scene1 = 0;
            SE_1.PlaySE(0);
            fadeDuration1 = 0.3f;
            StartCoroutine(FadeOutTitle(Title1, fadeDuration1));
        }
    }

    private IEnumerator FadeOutTitle(GameObject target, float duration)
    {
        Renderer[] renderers = target.GetComponentsInChildren<Renderer>();
        List<Material> materials = new List<Material>();
        List<Color> originalColors = new List<Color>();

        foreach (Renderer renderer in renderers)
        {
            // Reading renderer.material gives each renderer its own material instance, so fading
            // it leaves other objects that share the material untouched.
            Material material = renderer.material;
            materials.Add(material);
            originalColors.Add(material.color);
        }

        float elapsedTime = 0f;
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / duration;

            for (int i = 0; i < materials.Count; i++)
            {
                Color originalColor = originalColors[i];
                // Mathf.Lerp clamps t to 1, so a last frame past duration still gives alpha 0;
                // with duration 0.3, an elapsed time of 0.15 gives half the original alpha.
                float newAlpha = Mathf.Lerp(originalColor.a, 0f, t);
                materials[i].color = new Color(originalColor.r, originalColor.g, originalColor.b, newAlpha);
            }
            yield return null;
        }

        foreach (Renderer renderer in renderers)
        {
            Material material = renderer.material;
            Color color = material.color;
            material.color = new Color(color.r, color.g, color.b, 0f);
        }
        
        target.SetActive(false);
        UI_1.Timer1 = 0f;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The press frame only records the start point and returns, so the button scales also
            // skip their update that frame.
            dragOrigin = Input.mousePosition;
            return;
        }

        if (Input.GetMouseButton(0))
        {
            Vector3 currentMousePosition = Input.mousePosition;
            Vector3 difference = dragOrigin - currentMousePosition;

            // difference is the last frame's mouse position minus this one. Dragging right by 5 px
            // at 60 fps moves the panel 5 × 200 / 60 ≈ 16.7 units right.
            float newXPosition = panelTransform.anchoredPosition.x - difference.x * moveSpeed1 * Time.deltaTime;
            // A step that would put x at or past ±1000 is dropped whole rather than clamped, so
            // the panel can stop a little short of the bound.
            if (newXPosition > -1000 && newXPosition < 1000)
            {
                panelTransform.anchoredPosition += new Vector2(-difference.x * moveSpeed1 * Time.deltaTime, 0);
            }

            dragOrigin = currentMousePosition;
        }

        for (int i = 0; i < Button.Length; i++)
        {
            Button[i].transform.localScale = Vector3.MoveTowards(Button[i].transform.localScale, targetScales[i], moveSpeed2 * Time.deltaTime);
        }
    }

    public void Play1()
    {
        UI_1.Move1 = true;
        SE_1.PlaySE(2);
        BGM_1.StopAllBGM();
        // Game-mode scenes use codes 1 to 9, the shop 100, the gallery 200, records 300 and
        // missions 400.
        UI_1.Scene1 = 1;
        UI_1.ToggleSceneChange(true, UI_1.SceneChangeTime1);
    }

    public void Play2()
    {
        UI_1.Move1 = true;
        SE_1.PlaySE(2);
        BGM_1.StopAllBGM();
        UI_1.Scene1 = 2;
        UI_1.ToggleSceneChange(true, UI_1.SceneChangeTime1);
    }

    public void Play3()
    {
        UI_1.Move1 = true;
        SE_1.PlaySE(2);
        BGM_1.StopAllBGM();
        UI_1.Scene1 = 3;
        UI_1.ToggleSceneChange(true, UI_1.SceneChangeTime1);
    }

    public void Play4()
    {
        UI_1.Move1 = true;
        SE_1.PlaySE(2);
        BGM_1.StopAllBGM();
        UI_1.Scene1 = 4;
        UI_1.ToggleSceneChange(true, UI_1.SceneChangeTime1);
    }

    public void Play5()
    {
        UI_1.Move1 = true;
        SE_1.PlaySE(2);
        BGM_1.StopAllBGM();
        UI_1.Scene1 = 5;
        UI_1.ToggleSceneChange(true, UI_1.SceneChangeTime1);
    }

    public void Play6()
    {
        UI_1.Move1 = true;
        SE_1.PlaySE(2);
        BGM_1.StopAllBGM();
        UI_1.Scene1 = 6;
        UI_1.ToggleSceneChange(true, UI_1.SceneChangeTime1);
    }

    public void Play7()
    {
        UI_1.Move1 = true;
        SE_1.PlaySE(2);
        BGM_1.StopAllBGM();
        UI_1.Scene1 = 7;
        UI_1.ToggleSceneChange(true, UI_1.SceneChangeTime1);
    }

    public void Play8()
    {
        UI_1.Move1 = true;
        SE_1.PlaySE(2);
        BGM_1.StopAllBGM();
        UI_1.Scene1 = 8;
        UI_1.ToggleSceneChange(true, UI_1.SceneChangeTime1);
    }

    public void Play9()
    {
        UI_1.Move1 = true;
        SE_1.PlaySE(2);
        BGM_1.StopAllBGM();
        UI_1.Scene1 = 9;
        UI_1.ToggleSceneChange(true, UI_1.SceneChangeTime1);
    }

    /// <summary>
    /// Unlike the Play methods, the shop, collection, record and mission entries leave the
    /// background music playing.
    /// </summary>
    public void Shop()
    {
        UI_1.Move1 = true;
        SE_1.PlaySE(2);
        UI_1.Scene1 = 100;
        UI_1.ToggleSceneChange(true, UI_1.SceneChangeTime1);
    }

    public void Collection()
    {
        UI_1.Move1 = true;
        SE_1.PlaySE(2);
        UI_1.Scene1 = 200;
        UI_1.ToggleSceneChange(true, UI_1.SceneChangeTime1);
    }

    public void Record()
    {
        UI_1.Move1 = true;
        SE_1.PlaySE(2);
        UI_1.Scene1 = 300;
        UI_1.ToggleSceneChange(true, UI_1.SceneChangeTime1);
    }

    public void Mission()
    {
        UI_1.Move1 = true;
        SE_1.PlaySE(2);
        UI_1.Scene1 = 400;
        UI_1.ToggleSceneChange(true, UI_1.SceneChangeTime1);
    }

    private void AddEventHandlers(Button button, int index)
    {
        EventTrigger trigger = button.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry onPointerEnter = new EventTrigger.Entry();
        onPointerEnter.eventID = EventTriggerType.PointerEnter;
        onPointerEnter.callback.AddListener((eventData) => OnPointerEnter(index));
        trigger.triggers.Add(onPointerEnter);
        EventTrigger.Entry onPointerExit = new EventTrigger.Entry();
        onPointerExit.eventID = EventTriggerType.PointerExit;
        onPointerExit.callback.AddListener((eventData) => ResetScale(index));
        trigger.triggers.Add(onPointerExit);
    }

    private void OnPointerEnter(int index)
    {
        targetScales[index] = originalScales[index] * scaleFactor;
    }

    private void ResetScale(int index)
    {
        // The hover size is undone only while Scene1 is 0; once a menu action sets another code, a
        // button the pointer leaves stays enlarged.
        if (UI_1.Scene1 == 0 && index >= 0 && index < Button.Length)
        {
            targetScales[index] = originalScales[index];
        }
    }
}
