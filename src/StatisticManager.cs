/*
 * Stats live in a static double array sized by the StatType count and indexed by member value;
 * SetStat overwrites and logs only real changes, while IncrementStat adds and logs every call.
 */
using UnityEngine;

/// <summary>
/// The game's statistics, kept for the whole run; each change is logged.
/// </summary>
public class StatisticManager
{
    public enum StatType
    {
        STAT_NumOfHappyExecutives,
        STAT_NumOfAngryExecutives,
        STAT_NumExecutivesEver,
        STAT_RaceCompleted,
        STAT_NumExecutiveItemsCollectedEver,
    }

    static double[] m_stats = new double[System.Enum.GetValues(typeof(StatType)).Length];

    public static void SetStat(StatType type, int value)
    {
        // Comparing first skips the log for an unchanged value, so setting 3 twice logs once.
        if (m_stats[(int)type] != value)
        {
            m_stats[(int)type] = value;
            Debug.Log("Stat " + type + ": " + value);
        }
    }

    public static void IncrementStat(StatType type, double amount)
    {
        m_stats[(int)type] += amount;
        Debug.Log("Stat " + type + ": " + m_stats[(int)type]);
    }
}
