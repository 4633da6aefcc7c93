/*
 * Exposes the scene instance's serialized level through a static getter, which needs Awake to have
 * stored the instance first.
 */
using UnityEngine;

/// <summary>
/// The player's experience level.
/// </summary>
public class ExperienceManager : MonoBehaviour
{
    static ExperienceManager m_instance;

    [SerializeField]
    int m_currentLevel;

    public static int CurrentLevel
    {
        get { return m_instance.m_currentLevel; }
    }

    void Awake()
    {
        m_instance = this;
    }
}
