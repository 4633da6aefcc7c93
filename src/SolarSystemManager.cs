using UnityEngine;

/// <summary>
/// The solar systems and which one the player is in (-1 when none).
/// </summary>
public class SolarSystemManager : MonoBehaviour
{
    static SolarSystemManager m_instance;

    [SerializeField]
    SolarSystem[] m_solarSystems;
    [SerializeField]
    int m_currentSolarSystemIndex = -1;

    public static SolarSystem CurrentSolarSystem
    {
        get { return m_instance.m_solarSystems[m_instance.m_currentSolarSystemIndex]; }
    }

    public static int CurrentSolarSystemIndex
    {
        get { return m_instance.m_currentSolarSystemIndex; }
    }

    void Awake()
    {
        m_instance = this;
    }
}
