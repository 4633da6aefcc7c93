using UnityEngine;

/// <summary>
/// The radar's upgrade levels; a level above zero means that upgrade is owned.
/// </summary>
public class RadarManager : MonoBehaviour
{
    static RadarManager m_instance;

    [SerializeField]
    float[] m_radarUpgrades;

    public static float[] RadarUpgrades
    {
        get { return m_instance.m_radarUpgrades; }
    }

    void Awake()
    {
        m_instance = this;
    }
}
