using UnityEngine;

/// <summary>
/// The per-level data table. Levels past the table's end use its last row.
/// </summary>
public class LevelDataFile : MonoBehaviour
{
    [System.Serializable]
    public struct LevelData
    {
        public float enemyAwardAddedMultiplier;
    }

    static LevelDataFile m_instance;

    [SerializeField]
    LevelData[] m_levelData;

    void Awake()
    {
        m_instance = this;
    }

    public static LevelData GetTargetLevelData(int level)
    {
        return m_instance.m_levelData[Mathf.Clamp(level, 0, m_instance.m_levelData.Length - 1)];
    }
}
