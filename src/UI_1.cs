/*
 * Runs the persistent interface object. It seeds saved records, fades a full-screen cover in and
 * out around scene loads, and shows the menu, the manual and the result overlay. It also toggles
 * full screen and adds up points. Scene1 and Move1 are set before a fade starts, and together they
 * decide where FadeIn goes once the cover is opaque. When Move1 is true it loads the scene for
 * Scene1. When it is false it returns to First_1 and sets Scene1 to 0. Timer1 counts the first
 * second after startup, and SE_1 reads it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class UI_1 : MonoBehaviour
{
    // シングルトン用の静的プロパティ
    public static UI_1 Instance { get; private set; }
    public GameObject Experience1;
    /// <summary>
    /// Destination code read by FadeIn: 1 to 9, 100, 200, 300 and 400 each pick a scene. A value of
    /// 0 or below makes RETURN do nothing, and Awake starts it at -1.
    /// </summary>
    public static int Scene1;
    public Image FullButton1;
    public Sprite[] FullImage1;
    public GameObject Menu1;
    public GameObject SceneChange1;
    /// <summary>
    /// Added to SceneChange1 in Awake; FadeIn and FadeOut animate its alpha.
    /// </summary>
    CanvasGroup sceneChangeCanvasGroup1;
    /// <summary>
    /// Length in seconds of every fade started here; Awake sets it to 0.15.
    /// </summary>
    public static float SceneChangeTime1;
    public static bool Move1;
    public GameObject Clear1;
    public GameObject ClearAnimation1;
    public GameObject ClearObject1;
    public TextMeshProUGUI ClearText1;
    public TextMeshProUGUI ClearText2;
    /// <summary>
    /// Lock for the manual toggles. It is false while a toggle's delay is pending, and it must be
    /// true for ManualON1 or ManualOFF1 to start anything.
    /// </summary>
    public static bool Button1;
    public TextMeshProUGUI ScreenText1;
    public GameObject Manual1;
    /// <summary>
    /// Seconds since the first Awake; Update stops adding once the value reaches 1.
    /// </summary>
    public static float Timer1;
    
    private void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject); // シーン遷移してもオブジェクトを破棄しない
            Instance = this;

            // 初回実行時のみ設定
            if (!PlayerPrefs.HasKey("BestTime1")) PlayerPrefs.SetFloat("BestTime1", 99.99f);
            // A key is written only when it is absent, so saved records survive restarts. Keys 2
            // and 7 to 9 start at 0, and the rest start at 99.99.
            if (!PlayerPrefs.HasKey("BestTime2")) PlayerPrefs.SetFloat("BestTime2", 0.00f);
            if (!PlayerPrefs.HasKey("BestTime3")) PlayerPrefs.SetFloat("BestTime3", 99.99f);
            if (!PlayerPrefs.HasKey("BestTime4")) PlayerPrefs.SetFloat("BestTime4", 99.99f);
            if (!PlayerPrefs.HasKey("BestTime5")) PlayerPrefs.SetFloat("BestTime5", 99.99f);
            if (!PlayerPrefs.HasKey("BestTime6")) PlayerPrefs.SetFloat("BestTime6", 99.99f);
            if (!PlayerPrefs.HasKey("BestTime7")) PlayerPrefs.SetFloat("BestTime7", 0f);
            if (!PlayerPrefs.HasKey("BestTime8")) PlayerPrefs.SetFloat("BestTime8", 0f);
            if (!PlayerPrefs.HasKey("BestTime9")) PlayerPrefs.SetFloat("BestTime9", 0f);

            PlayerPrefs.Save(); // PlayerPrefs を保存

            // With -1, RETURN does nothing until other code picks a destination.
            Scene1 = -1;
            if (sceneChangeCanvasGroup1 == null)
            {
                sceneChangeCanvasGroup1 = SceneChange1.AddComponent<CanvasGroup>();
            }
            SceneChangeTime1 = 0.15f;
            Timer1 = 0f;
            ScreenText1.text = "全画面表示";
            Manual1.SetActive(false);
            ClearAnimationOFF(); // クリア演出OFF
            MenuOFF(); // メニューOFF
        }
        else
        {
            Destroy(gameObject); // 重複するインスタンスを破棄
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // At 60 frames per second Timer1 passes 0.1 after about 6 frames, and from then on SE_1
        // plays sounds.
        if (Timer1<1)
        {
            Timer1 += Time.deltaTime;
        }
        else
        {
            return;
        }
        

    }

    public void Cursor()
    {
        SE_1.PlaySE(1);
    }

    /// <summary>
    /// When showing, SceneChange1 is activated first so the fade can be seen. When hiding, it stays
    /// active until FadeOut reaches alpha 0.
    /// </summary>
    public static void ToggleSceneChange(bool visible, float duration)
    {
        if (visible)
        {
            Instance.SceneChange1.SetActive(true);
            Instance.StartCoroutine(Instance.FadeIn(duration));
        }
        else
        {
            Instance.StartCoroutine(Instance.FadeOut(duration));
        }
    }
    
    IEnumerator FadeIn(float duration)
    {
        // The fade starts from the current alpha, so a cover that is already partly visible does
        // not jump. From 0, with duration 0.15 and frames of 0.05 seconds, alpha goes about 0.33,
        // 0.67 and 1.0. Mathf.Lerp clamps time/duration once it passes 1.
        float startAlpha = sceneChangeCanvasGroup1.alpha;
        float endAlpha = 1f;

        float time=0f;
        while (time < duration)
        {
            time += Time.deltaTime;
            sceneChangeCanvasGroup1.alpha = Mathf.Lerp(startAlpha, endAlpha, time / duration);
            yield return null;
        }
        // フェード完全完了した時点でシーンを移行
        sceneChangeCanvasGroup1.alpha = endAlpha;
        // The cover is still active and opaque when the new scene loads. It stays that way until
        // ToggleSceneChange(false, ...) fades it out.
        if (Move1)
        {
            // Codes 4 and 6 load the same scenes as 3 and 5. A code outside the list loads
            // nothing, but the result overlay is still hidden below.
            if (Scene1 == 1)
            {
                SceneManager.LoadScene("Play_1");
            }
            else if (Scene1 == 2)
            {
                SceneManager.LoadScene("Play_2");
            }
            else if (Scene1 == 3)
            {
                SceneManager.LoadScene("Play_3");
            }
            else if(Scene1 == 4)
            {
                SceneManager.LoadScene("Play_3");
            }
            else if (Scene1 == 5)
            {
                SceneManager.LoadScene("Play_5");
            }
            else if (Scene1 == 6)
            {
                SceneManager.LoadScene("Play_5");
            }
            else if (Scene1 == 7)
            {
                SceneManager.LoadScene("Play_7");
            }
            else if (Scene1 == 8)
            {
                SceneManager.LoadScene("Play_8");
            }
            else if (Scene1 == 9)
            {
                SceneManager.LoadScene("Play_9");
            }
            else if (Scene1 == 100)
            {
                SceneManager.LoadScene("Shop_1");
            }
            else if (Scene1 == 200)
            {
                SceneManager.LoadScene("Collection_1");
            }
            else if (Scene1 == 300)
            {
                SceneManager.LoadScene("Record_1");
            }
            else if (Scene1 == 400)
            {
                SceneManager.LoadScene("Mission_1");
            }
            
            // 演出を消す
            ClearAnimationOFF();
        }
        else
        {
            // Every listed code plays effect 4, resets Scene1 to 0 and loads First_1. All except
            // 300 and 400 also request BGM track 0, which keeps playing if it was never stopped.
            if (Scene1 == 1)
            {
                BGM_1.PlayBGM(0);
                SE_1.PlaySE(4);
                Scene1 = 0;
                SceneManager.LoadScene("First_1");
            }
            else if(Scene1 == 2)
            {
                BGM_1.PlayBGM(0);
                SE_1.PlaySE(4);
                Scene1 = 0;
                SceneManager.LoadScene("First_1");
            }
            else if(Scene1 == 3)
            {
                BGM_1.PlayBGM(0);
                SE_1.PlaySE(4);
                Scene1 = 0;
                SceneManager.LoadScene("First_1");
            }
            else if (Scene1 == 4)
            {
                BGM_1.PlayBGM(0);
                SE_1.PlaySE(4);
                Scene1 = 0;
                SceneManager.LoadScene("First_1");
            }
            else if (Scene1 == 5)
            {
                BGM_1.PlayBGM(0);
                SE_1.PlaySE(4);
                Scene1 = 0;
                SceneManager.LoadScene("First_1");
            }
            else if (Scene1 == 6)
            {
                BGM_1.PlayBGM(0);
                SE_1.PlaySE(4);
                Scene1 = 0;
                SceneManager.LoadScene("First_1");
            }
            else if (Scene1 == 7)
            {
                BGM_1.PlayBGM(0);
                SE_1.PlaySE(4);
                Scene1 = 0;
                SceneManager.LoadScene("First_1");
            }
            else if (Scene1 == 8)
            {
                BGM_1.PlayBGM(0);
                SE_1.PlaySE(4);
                Scene1 = 0;
                SceneManager.LoadScene("First_1");
            }
            else if (Scene1 == 9)
            {
                BGM_1.PlayBGM(0);
                SE_1.PlaySE(4);
                Scene1 = 0;
                SceneManager.LoadScene("First_1");
            }
            else if (Scene1 == 100)
            {
                BGM_1.PlayBGM(0);
                SE_1.PlaySE(4);
                Scene1 = 0;
                SceneManager.LoadScene("First_1");
            }
            else if (Scene1 == 200)
            {
                BGM_1.PlayBGM(0);
                SE_1.PlaySE(4);
                Scene1 = 0;
                SceneManager.LoadScene("First_1");
            }
            else if (Scene1 == 300)
            {
                SE_1.PlaySE(4);
                Scene1 = 0;
                SceneManager.LoadScene("First_1");
            }
            else if (Scene1 == 400)
            {
                SE_1.PlaySE(4);
                Scene1 = 0;
                SceneManager.LoadScene("First_1");
            }

            // 演出を消す
            ClearAnimationOFF();
        }
       
    }

    IEnumerator FadeOut(float duration)
    {
        // Mirrors FadeIn toward 0. SceneChange1 is deactivated only after the loop finishes.
        float startAlpha = sceneChangeCanvasGroup1.alpha;
        float endAlpha = 0f;

        float time = 0f;
        while (time < duration)
        {
            time += Time.deltaTime;
            sceneChangeCanvasGroup1.alpha = Mathf.Lerp(startAlpha, endAlpha, time / duration);
            yield return null;
        }
        sceneChangeCanvasGroup1.alpha = endAlpha;
        SceneChange1.SetActive(false); // フェードアウト完了後に非表示
    }

    /// <summary>
    /// Both menu methods act on Instance.Menu1, so calling them on any UI_1 changes the persistent
    /// object.
    /// </summary>
    public void MenuON()/////メニューON
    {
        Instance.Menu1.SetActive(true);
    }
    public void MenuOFF()/////メニューOFF
    {
        Instance.Menu1.SetActive(false);
    }

    /// <summary>
    /// Button1 is set to false before the coroutine starts and back to true after the 0.06-second
    /// wait, so presses made during that wait return early.
    /// </summary>
    public void ManualON1()/////マニュアル画像ON
    {
        if (!Button1)
        {
            return;
        }
        Button1 = false;
        StartCoroutine(ManualON2());
    }
    IEnumerator ManualON2()
    {
        SE_1.PlaySE(10);
        yield return new WaitForSeconds(0.06f);
        Instance.Manual1.SetActive(true);
        Button1 = true;
    }
    public void ManualOFF1()/////マニュアル画像OFF
    {
        if (!Button1)
        {
            return;
        }
        Button1 = false;
        StartCoroutine(ManualOFF2());
    }
    /// <summary>
    /// Same sequence as ManualON2, but with effect 9 and the manual hidden.
    /// </summary>
    IEnumerator ManualOFF2()
    {
        SE_1.PlaySE(9);
        yield return new WaitForSeconds(0.06f);
        Instance.Manual1.SetActive(false);
        Button1 = true;
    }

    /////戻る
    public static void RETURN()
    {
        // Scene1 is 0 after a return to First_1 and -1 before any choice, so in both cases nothing
        // happens.
        if (Scene1 <= 0)
        {
            return; // 条件を満たさない場合は処理を終了
        }

        // False sends FadeIn down the branch that loads First_1.
        Move1 = false; // 移動フラグを設定

        // 操作できないようにする演出（例: フェード演出）
        ToggleSceneChange(true, SceneChangeTime1);
    }

    /////演出(成功)
    public static void ClearAnimationON1()
    {
        // Plays effect 3, shows ClearAnimation1 and fades Clear1 in over SceneChangeTime1.
        SE_1.PlaySE(3); // クリア成功音
        Instance.ClearAnimation1.SetActive(true);
        Instance.StartCoroutine(Instance.FadeInClear(Instance.Clear1, SceneChangeTime1));
    }

    /////演出(失敗)
    public static void ClearAnimationON2()
    {
        // Differs from ClearAnimationON1 only in playing effect 7 and hiding ClearAnimation1.
        SE_1.PlaySE(7); // クリア失敗音
        Instance.ClearAnimation1.SetActive(false);
        Instance.StartCoroutine(Instance.FadeInClear(Instance.Clear1, SceneChangeTime1));
    }

    /////演出(カードなし)
    public static void ClearAnimationON3()
    {
        
        // Plays no sound; otherwise it matches ClearAnimationON2.
        Instance.ClearAnimation1.SetActive(false);
        Instance.StartCoroutine(Instance.FadeInClear(Instance.Clear1, SceneChangeTime1));
    }

    private IEnumerator FadeInClear(GameObject targetObject, float duration)
    {
        // The CanvasGroup is added on first use and reused by later calls.
        var canvasGroup = targetObject.GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = targetObject.AddComponent<CanvasGroup>();
        }

        // Alpha is set to 0 before activation, so the object never shows at its earlier opacity.
        canvasGroup.alpha = 0f; // 初期化（透明状態に設定）
        targetObject.SetActive(true);

        float time = 0f;
        while (time < duration)
        {
            time += Time.deltaTime;
            canvasGroup.alpha = Mathf.Lerp(0f, 1f, time / duration);
            yield return null;
        }
        canvasGroup.alpha = 1f; // フェード完了時に不透明度を確実に設定
    }

    /////演出OFF
    public static void ClearAnimationOFF()
    {
        // Only Clear1 is hidden; ClearAnimation1 keeps the state set by the last ClearAnimationON
        // call.
        Instance.Clear1.SetActive(false);
    }

    /////リプレイ
    public static void Replay()
    {
        // Move1 is left as it is, so FadeIn follows the value set before this call. If it is true
        // the scene for Scene1 loads again, and if it is false the game returns to First_1.
        SE_1.PlaySE(2);
        ToggleSceneChange(true, SceneChangeTime1);
    }

    ///// フルスクリーン
    public void FullScreen()
    {
        StartCoroutine(DelayedFullScreen());
    }

    private IEnumerator DelayedFullScreen()
    {
        // 先に効果音を鳴らす
        SE_1.PlaySE(5);
        yield return new WaitForSeconds(0.1f); // 少し待って音が途中で切れないようにする

        // Only Windowed switches to FullScreenWindow; every other mode goes to Windowed. The label
        // names what the next press will do.
        if (Screen.fullScreenMode == FullScreenMode.Windowed)
        {
            Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
            ScreenText1.text = "画面縮小";
        }
        else
        {
            Screen.fullScreenMode = FullScreenMode.Windowed;
            ScreenText1.text = "全画面表示";
        }
    }

    /////Mission600
    public void Point(int amount)
    {
        // Points add up under the PlayerPrefs key Point1, so a negative amount lowers the total.
        // Each call saves at once.
        int currentPoints = PlayerPrefs.GetInt("Point1", 0);
        currentPoints += amount;
        PlayerPrefs.SetInt("Point1", currentPoints);
        PlayerPrefs.Save();

        // Mission600の達成を確認
        CheckMission600(currentPoints);
    }

    /// <summary>
    /// Sets Mission600 to 1 once the total reaches 10000. For example, 9950 plus 100 gives 10050,
    /// which sets the flag. Nothing here resets the flag, so it stays set even if the total later
    /// falls.
    /// </summary>
    private void CheckMission600(int currentPoints)
    {
        // ポイントが10000以上で、Mission600が未達成の場合
        if (currentPoints >= 10000 && PlayerPrefs.GetInt("Mission600", 0) != 1)
        {
            PlayerPrefs.SetInt("Mission600", 1);
            PlayerPrefs.Save();
        }
    }

}
