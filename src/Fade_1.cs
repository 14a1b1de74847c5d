/*
 * Fades a GameObject out through its CanvasGroup and then deactivates it. The static entry point
 * finds the CanvasGroup and runs the fade coroutine on a MonoBehaviour of the target itself, so
 * the fade stops early if that object is disabled or destroyed first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Fade_1 : MonoBehaviour
{
    // フェードアウトを開始する静的メソッド
    public static void FadeOutGameObject(GameObject targetObject, float fadeDuration = 1.0f)
    {
        // CanvasGroupコンポーネントを取得
        CanvasGroup canvasGroup = targetObject.GetComponent<CanvasGroup>();
        if (canvasGroup != null)
        {
            // FadeOutCoroutineを実行して、アルファ値を徐々に下げる
            targetObject.GetComponent<MonoBehaviour>().StartCoroutine(FadeOutCoroutine(canvasGroup, targetObject, fadeDuration));
        }
        else
        {
            Debug.LogError("CanvasGroupが対象オブジェクト(" + targetObject.name + ")にアタッチされていません。");
        }
    }

    // フェードアウト処理を行うコルーチン
    private static IEnumerator FadeOutCoroutine(CanvasGroup canvasGroup, GameObject targetObject, float fadeDuration)
    {
        float elapsedTime = 0f;

        // フェードアウトが完了するまでアルファ値を減少させる
        while (elapsedTime < fadeDuration)
        {
            // アルファ値を線形補間で減少させる
            canvasGroup.alpha = Mathf.Lerp(1f, 0f, elapsedTime / fadeDuration);
            // Time is added after alpha is set, so the first frame shows alpha 1 even if it was
            // lower. A fadeDuration of zero or less skips the loop and hides the object at once.
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // フェードアウトが完了したら、アルファ値を0に設定
        canvasGroup.alpha = 0f;

        // フェードアウト後にオブジェクトを非アクティブ化
        targetObject.SetActive(false);
    }
}
