using UnityEngine;

/// <summary>
/// Plays the game's sound effects on its AudioSource, scaled by MaxSFXVol. While its object is
/// inactive it plays nothing, which is how the tree chopper mutes its beeps.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public enum EImportantLevel
    {
        Low,
        High,
    }

    static SoundManager m_instance;
    static float m_maxSFXVol = 1.0f;

    [SerializeField]
    AudioData[] m_audioList;
    [SerializeField]
    AudioSource m_audioSource;

    public static float MaxSFXVol
    {
        get { return m_maxSFXVol; }
        set { m_maxSFXVol = value; }
    }

    void Awake()
    {
        m_instance = this;
    }

    public static AudioData GetAudioByName(string audioName)
    {
        for (int i = 0; i < m_instance.m_audioList.Length; i++)
        {
            if (m_instance.m_audioList[i].name == audioName)
            {
                return m_instance.m_audioList[i];
            }
        }
        Debug.LogError("SoundManager has no sound named " + audioName);
        return null;
    }

    /// <summary>
    /// A looping sound replaces the source's clip; any other plays once over it.
    /// </summary>
    public static void Play2DSound(AudioClip clip, float volume, bool loop, float pitch, float delay, float fadeTime, EImportantLevel importantLevel)
    {
        if (m_instance == null || !m_instance.gameObject.activeInHierarchy)
        {
            return;
        }

        m_instance.m_audioSource.pitch = pitch;
        if (loop)
        {
            m_instance.m_audioSource.clip = clip;
            m_instance.m_audioSource.loop = true;
            m_instance.m_audioSource.volume = volume * m_maxSFXVol;
            m_instance.m_audioSource.Play();
        }
        else
        {
            m_instance.m_audioSource.PlayOneShot(clip, volume * m_maxSFXVol);
        }
    }
}
