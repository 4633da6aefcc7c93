/*
 * Each music event maps to a clip in the serialized track list; TriggerMusic loads that clip onto
 * the one AudioSource and loops it, and UnTriggerMusic stops the source only while that event's
 * clip is still loaded, so a later event's track keeps playing. MusicMaxVolume is static, so it
 * keeps its value without an instance and is pushed to the source when one exists.
 */
using UnityEngine;

/// <summary>
/// Plays the track of a music event on its AudioSource at MusicMaxVolume.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public enum EventType
    {
        UI_Generic,
    }

    [System.Serializable]
    public struct MusicTrack
    {
        public EventType eventType;
        public AudioClip clip;
    }

    static MusicManager m_instance;
    static float m_musicMaxVolume = 1.0f;

    [SerializeField]
    MusicTrack[] m_tracks;
    [SerializeField]
    AudioSource m_audioSource;

    public static float MusicMaxVolume
    {
        get { return m_musicMaxVolume; }
        set
        {
            m_musicMaxVolume = value;
            if (m_instance != null)
            {
                m_instance.m_audioSource.volume = value;
            }
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    public static void TriggerMusic(EventType eventType)
    {
        AudioClip clip = FindTrack(eventType);
        if (clip != null)
        {
            m_instance.m_audioSource.clip = clip;
            m_instance.m_audioSource.loop = true;
            m_instance.m_audioSource.volume = m_musicMaxVolume;
            m_instance.m_audioSource.Play();
        }
    }

    public static void UnTriggerMusic(EventType eventType)
    {
        AudioClip clip = FindTrack(eventType);
        if (clip != null && m_instance.m_audioSource.clip == clip)
        {
            m_instance.m_audioSource.Stop();
        }
    }

    /// <summary>
    /// Linear search returning the first matching track's clip; it gives null when there is no
    /// instance or no match, and both callers then do nothing.
    /// </summary>
    static AudioClip FindTrack(EventType eventType)
    {
        if (m_instance == null)
        {
            return null;
        }
        for (int i = 0; i < m_instance.m_tracks.Length; i++)
        {
            if (m_instance.m_tracks[i].eventType == eventType)
            {
                return m_instance.m_tracks[i].clip;
            }
        }
        return null;
    }
}
