/*
 * Holds the music tracks as the AudioSource components on one persistent object. The first
 * instance registers itself as Instance and survives scene loads, and later copies destroy
 * themselves.
 */
using UnityEngine;

public class BGM_1 : MonoBehaviour
{
    [SerializeField] private AudioSource[] audioSources; // 再生するAudioSourceを配列で管理
    public static BGM_1 Instance { get; private set; }

    private void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            // The serialized array is replaced here, so a track index means the position of that
            // AudioSource among this object's components.
            audioSources = GetComponents<AudioSource>(); // 再生するAudioSourceを配列で管理
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static void PlayBGM(int index)
    {
        // Asking for the track that is already playing returns here, so the music continues
        // instead of restarting.
        if (Instance.audioSources[index].isPlaying) return;

        // 他のBGMを止めてから再生する
        StopAllBGM();

        Instance.audioSources[index].Play();
    }
    public static void StopBGM(int index)
    {
        Instance.audioSources[index].Stop();
    }
    public static void StopAllBGM()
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
