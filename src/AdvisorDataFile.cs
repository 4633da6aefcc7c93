using UnityEngine;

/// <summary>
/// The advisor's tutorials: one localization key for each tutorial type.
/// </summary>
public class AdvisorDataFile : MonoBehaviour
{
    public enum ETutorialType
    {
        CollectExecutive,
        RacingTutorial,
    }

    static AdvisorDataFile m_instance;

    [SerializeField]
    string[] m_tutorialLocs;

    public static AdvisorDataFile Data
    {
        get { return m_instance; }
    }

    void Awake()
    {
        m_instance = this;
    }

    public string GetTutorial(ETutorialType type)
    {
        return Localization.Get(m_tutorialLocs[(int)type]);
    }
}
