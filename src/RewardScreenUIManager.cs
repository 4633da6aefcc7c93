using UnityEngine;

/// <summary>
/// The screen shown after an event such as a race: a title, rows of stats and the rewards.
/// </summary>
public class RewardScreenUIManager : MonoBehaviour
{
    public struct RewardStruct
    {
        public string statName;
        public string statValue;
    }

    static RewardScreenUIManager m_instance;

    [SerializeField]
    GameObject m_root;
    [SerializeField]
    UILabel m_titleLabel;
    [SerializeField]
    UILabel[] m_statLabels;
    [SerializeField]
    UILabel m_moolahLabel;
    [SerializeField]
    UILabel m_bonusMoolahLabel;
    [SerializeField]
    UILabel m_experienceLabel;

    void Awake()
    {
        m_instance = this;
    }

    /// <summary>
    /// Shows one stat row for each entry; the rows past them are hidden.
    /// </summary>
    public static void Show(string title, RewardStruct[] stats, float moolah, float bonusMoolah, int experience)
    {
        m_instance.m_root.SetActive(true);
        m_instance.m_titleLabel.text = title;
        for (int i = 0; i < m_instance.m_statLabels.Length; i++)
        {
            m_instance.m_statLabels[i].gameObject.SetActive(i < stats.Length);
            if (i < stats.Length)
            {
                m_instance.m_statLabels[i].text = stats[i].statName + ": " + stats[i].statValue;
            }
        }
        m_instance.m_moolahLabel.text = moolah.ToString("F0");
        m_instance.m_bonusMoolahLabel.text = bonusMoolah.ToString("F0");
        m_instance.m_experienceLabel.text = experience.ToString();
    }
}
