/*
 * Plays sound effects from the AudioSource components on one persistent object, addressed by their
 * component order. The first instance keeps itself across scenes as Instance, and later copies
 * destroy themselves.
 */
using UnityEngine;

public class SE_1 : MonoBehaviour
{
    [SerializeField] private AudioSource[] audioSources; // 再生するAudioSourceを配列で管理
    public static SE_1 Instance { get; private set; }
    private void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            audioSources = GetComponents<AudioSource>(); // 再生するAudioSourceを配列で管理
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// UI_1.Timer1 starts at 0 in UI_1's first Awake and grows every frame, so any request made in
    /// roughly the first 0.1 seconds is dropped without a sound.
    /// </summary>
    public static void PlaySE(int index)
    {
        // 起動直後（0.1秒以下）の場合はSEを鳴らさない
        if (UI_1.Timer1 > 0.1f)
        {
            Instance.audioSources[index].Play();
        }
    }
    public static void StopSE(int index)
    {
        Instance.audioSources[index].Stop();
    }
    /// <summary>
    /// Stops every effect source on the object.
    /// </summary>
    public static void StopAllSE()
    {
        foreach (var audioSource in Instance.audioSources)
        {
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }
    }
}
