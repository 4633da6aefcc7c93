using UnityEngine;
using System;

/// <summary>
/// Scene singleton that owns the executive settings array, the shared needs-item stock and the
/// summed production boost. The static members all read m_instance, so they need an Awake to have
/// run first.
/// </summary>
public class ExecutiveManager : MonoBehaviour
{
    /// <summary>
    /// Per-executive data, held as a value type. Edits must be made through the array element or
    /// written back to it, because a copied local changes nothing.
    /// </summary>
    [Serializable]
    public struct ExecutiveSettings
    {
        // Editor Values 
        public BusinessmanManager.EBusinessmanType type;
        public float HungerNeedsDecay;
        public float ThirstNeedsDecay;
        public float HappynessNeedsDecay;
        public float MaxPositiveProductionBoost;
        public float MaxNegativeProductionBoost;

        // non Editor values
        [NonSerialized]
        public float currentHungerStat;
        [NonSerialized]
        public float currentThirstStat;
        [NonSerialized]
        public float currentHappynessStat;
        [NonSerialized]
        public int currentLevel;
        [NonSerialized]
        public float currentProductionBoost;
    };

    /// <summary>
    /// Max is not an item. It sizes m_itemQuantity and also serves as the count of needs (3) in the
    /// averaging maths.
    /// </summary>
    public enum NeedsItemType
    {
        Food,
        Drink,
        Entertainment,
        Max
    };

    // Execuive Manager is only one at a time object in the scene
    private static ExecutiveManager m_instance;

    // Serializable Vars Setting Up Executives
    [SerializeField]
    private ExecutiveSettings[] executives = new ExecutiveSettings[12];
    [SerializeField]
    private float m_timeBetweenStatDecay = 1.0f;

    /// <summary>
    /// Indexed by (int)NeedsItemType, so it holds one counter each for Food, Drink and
    /// Entertainment.
    /// </summary>
    private int[] m_itemQuantity = new int[(int)NeedsItemType.Max];

    // Constants
    public const int StatMaxValue = 100;
    public const int StatInitValue = 75;
    public const int StatAlertValue = 50;
    public const float NeedsItemIncreasedValue = 20.0f;

    private float m_totalProductionBoost = 0.0f;
    private int m_numOfExecutives = 0;
    private float m_decayTimer = 0.0f;

    public static int[] ItemQuantity
    {
        get { return m_instance.m_itemQuantity; }
        set { m_instance.m_itemQuantity = value; }
    }

    public static float TotalProductionBoost { get { return m_instance.m_totalProductionBoost; } }

    public static int NumOfExecutives
    {
        get { return m_instance.m_numOfExecutives; }
        set { m_instance.m_numOfExecutives = value; }
    }

    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;

            // Add This New object to the master game controllers children
            if( MainGameController.Exists )
                MainGameController.MakeChildOf(gameObject);
        }

        // Setting up Deleting objects and warning the user
        else if (m_instance != this)
        {
            // A duplicate still falls through to the size check and stat reset below on its own
            // array before it is destroyed at end of frame.
            Destroy(gameObject);
            Debug.LogError("Duplicate " + name + " has been deleted!");
        }

        // Error check all of our types match up. 
        if ((int)BusinessmanManager.EBusinessmanType.ExecutiveMax - (int)BusinessmanManager.EBusinessmanType.ExecutiveOne != executives.Length)
        {
            Debug.LogError("The amount of executive settings doesn't match the amount of executive types, please fix that!!!!!!");
        }

        // Every executive starts at 75 in all three needs with level 0. Level 0 means not owned,
        // and it is skipped by decay and by the boost sum.
        for (int count = 0; count < executives.Length; ++count)
        {
            executives[count].currentHungerStat = StatInitValue;
            executives[count].currentThirstStat = StatInitValue;
            executives[count].currentHappynessStat = StatInitValue;
            executives[count].currentLevel = 0;
            executives[count].currentProductionBoost = 0.0f;
        }
    }

    void Update()
    {
        // If we have executives and it's been enough time since our last decay time
        if (m_numOfExecutives > 0)
        {
            // check the timer
            m_decayTimer += Time.deltaTime;
            // The timer subtracts the interval instead of zeroing it, so leftover time carries
            // over. At most one decay step runs per frame even after a long frame.
            if (m_decayTimer >= m_timeBetweenStatDecay)
            {
                // Decay the timer
                m_decayTimer -= m_timeBetweenStatDecay;

                int happyCount = 0;
                int angryCount = 0;
                // Iterate through all executives ( else if because we're evaluating state here )
                for (int count = 0; count < m_instance.executives.Length; ++count)
                {
                    // Only owned executives (level above 0) decay or count toward the happy and
                    // angry stats.
                    if (m_instance.executives[count].currentLevel > 0)
                    {
                        m_instance.executives[count].currentHungerStat -= m_instance.executives[count].HungerNeedsDecay;
                        m_instance.executives[count].currentThirstStat -= m_instance.executives[count].ThirstNeedsDecay;
                        m_instance.executives[count].currentHappynessStat -= m_instance.executives[count].HappynessNeedsDecay;

                        // Needs are clamped at 0 after decay. Items clamp them at StatMaxValue, so
                        // stats stay within 0 to 100.
                        if (m_instance.executives[count].currentHungerStat < 0.0f)
                        {
                            m_instance.executives[count].currentHungerStat = 0.0f;
                        }
                        if (m_instance.executives[count].currentThirstStat < 0.0f)
                        {
                            m_instance.executives[count].currentThirstStat = 0.0f;
                        }
                        if (m_instance.executives[count].currentHappynessStat < 0.0f)
                        {
                            m_instance.executives[count].currentHappynessStat = 0.0f;
                        }

                        // If all of the executives needs are above alert value, then we are in a happy state
                        if (m_instance.executives[count].currentHungerStat >= StatAlertValue
                            && m_instance.executives[count].currentThirstStat >= StatAlertValue
                            && m_instance.executives[count].currentHappynessStat >= StatAlertValue)
                        {
                            // Happy State
                            happyCount++;
                        }
                        // Else any of the executives needs are below alert value, then it's possible to go into a bad stage
                        else if (m_instance.executives[count].currentHungerStat <= 0.0f ||
                                m_instance.executives[count].currentThirstStat <= 0.0f ||
                                m_instance.executives[count].currentHappynessStat <= 0.0f)
                        {
                            // Bad State, Ready to leave
                            angryCount++;
                        }
                        else
                        {
                            // Pissed Off State, but not leaving
                            angryCount++;
                        }
                    }
                }

                // Update stats
                StatisticManager.SetStat(StatisticManager.StatType.STAT_NumOfHappyExecutives, happyCount);
                StatisticManager.SetStat(StatisticManager.StatType.STAT_NumOfAngryExecutives, angryCount);
                UpdateProductionBoost();
            }
        }
    }

    #region Real Function Calls
    /// <summary>
    /// Rebuilds the total from scratch each call: it is the sum over owned executives of a linear
    /// blend from MaxNegative to MaxPositive by the mean need fraction. For example, needs of
    /// 75/75/75 with a max of -10 and +20 give -10 + 0.75*30 = 12.5.
    /// </summary>
    public static void UpdateProductionBoost()
    {
        // reset the production boost
        m_instance.m_totalProductionBoost = 0;

        for (int count = 0; count < m_instance.executives.Length; ++count)
        {
            // Iterate through all executives, we only check above 0 because we only want to know the executives that we currently have.
            if (m_instance.executives[count].currentLevel > 0)
            {
                // The claac equation is  Negative MaxBoost + ( CurrentHappyness State: Min = 0, Max = 100, Divide By 100 * 3 for Decimal   * Positive MaxBoost - Negative MaxBoost)
                m_instance.executives[count].currentProductionBoost = m_instance.executives[count].MaxNegativeProductionBoost +
                    ( ( m_instance.executives[count].currentHappynessStat + m_instance.executives[count].currentHungerStat +
                        m_instance.executives[count].currentThirstStat ) / StatMaxValue / (int)NeedsItemType.Max * 
                    ( m_instance.executives[count].MaxPositiveProductionBoost - m_instance.executives[count].MaxNegativeProductionBoost ) );

                m_instance.m_totalProductionBoost += m_instance.executives[count].currentProductionBoost;
            }
        }
    }

    /// <summary>
    /// Types outside the open range (ExecutiveMin, ExecutiveMax) are silently ignored.
    /// </summary>
    public static void CollectedExecutive(BusinessmanManager.EBusinessmanType type)
    {
        if (type > BusinessmanManager.EBusinessmanType.ExecutiveMin && type < BusinessmanManager.EBusinessmanType.ExecutiveMax)
        {
            // Offset to send it to 0 ~ Max - 1;
            ExecutiveSettings settings = m_instance.executives[ExecutiveTypeToIndex(type)];

            // Increase the level of the executive player has
            ++settings.currentLevel;

            // Increase our quantity of Executives
            ++NumOfExecutives;

            StatisticManager.IncrementStat(StatisticManager.StatType.STAT_NumExecutivesEver, 1);

            // Figure out the production boost
            settings.currentProductionBoost = settings.currentLevel * settings.MaxPositiveProductionBoost;
            // Save executive level data
            m_instance.executives[ExecutiveTypeToIndex(type)] = settings;

            // Query The Total Production
            UpdateProductionBoost();

            // Trigger advisor tutorial
            Advisor advisor = Utility.Singleton<Advisor>.Instance;
            advisor.QueueDialog(AdvisorDataFile.Data.GetTutorial(AdvisorDataFile.ETutorialType.CollectExecutive));
        }
    }

    /// <summary>
    /// Uses one item and adds 20 to the matching need, capped at 100. It returns false, using
    /// nothing, when the stock is empty or the need is already full. executiveIndex is not
    /// range-checked.
    /// </summary>
    public static bool GiveItem(int executiveIndex, ExecutiveManager.NeedsItemType itemType)
    {
        switch (itemType)
        {
            case (NeedsItemType.Food):
                {
                    if (ItemQuantity[(int)itemType] > 0)
                    {
                        if (m_instance.executives[executiveIndex].currentHungerStat < StatMaxValue)
                        {
                            --ItemQuantity[(int)itemType];
                            m_instance.executives[executiveIndex].currentHungerStat += NeedsItemIncreasedValue;

                            if(m_instance.executives[executiveIndex].currentHungerStat > StatMaxValue)
                            {
                                m_instance.executives[executiveIndex].currentHungerStat = StatMaxValue;
                            }

                            ManagerHUD.UpdateExecutiveItem();
                            return true;
                        }
                    }
                }
                break;
            case (NeedsItemType.Drink):
                {
                    if (ItemQuantity[(int)itemType] > 0)
                    {
                        if (m_instance.executives[executiveIndex].currentThirstStat < StatMaxValue)
                        {
                            --ItemQuantity[(int)itemType];
                            m_instance.executives[executiveIndex].currentThirstStat += NeedsItemIncreasedValue;

                            if (m_instance.executives[executiveIndex].currentThirstStat > StatMaxValue)
                            {
                                m_instance.executives[executiveIndex].currentThirstStat = StatMaxValue;
                            }

                            ManagerHUD.UpdateExecutiveItem();
                            return true;
                        }
                    }
                }
                break;
            case (NeedsItemType.Entertainment):
                {
                    if (ItemQuantity[(int)itemType] > 0)
                    {
                        if (m_instance.executives[executiveIndex].currentHappynessStat < StatMaxValue)
                        {
                            {
                                --ItemQuantity[(int)itemType];
                                m_instance.executives[executiveIndex].currentHappynessStat += NeedsItemIncreasedValue;

                                if (m_instance.executives[executiveIndex].currentHappynessStat > StatMaxValue)
                                {
                                    m_instance.executives[executiveIndex].currentHappynessStat = StatMaxValue;
                                }

                                ManagerHUD.UpdateExecutiveItem();
                                return true;
                            }
                        }
                    }
                }
                break;
        }

        // default return
        return false;
    }
    #endregion

    #region Retrieving Info
    /// <summary>
    /// Each owned executive adds its mean need as a 0 to 1 fraction. The sum is divided by the
    /// number of owned executives, so a repeat hire of a type already owned counts once.
    /// </summary>
    public static float GetExecutivesAverageHappiness()
    {
        // Iterate through all executives, we only check above 0 because we only want to know the executives that we currently have.
        float avgHappyness = 0.0f;
        int ownedCount = 0;
        for (int count = 0; count < m_instance.executives.Length; ++count)
        {
            if (m_instance.executives[count].currentLevel > 0)
            {
                // /StatMaxValue * NeedsItemType.Max as there are 3 number of needs for an executive. So averaging needs to be done.
                avgHappyness += ( m_instance.executives[count].currentHappynessStat + m_instance.executives[count].currentHungerStat +
                    m_instance.executives[count].currentThirstStat ) / StatMaxValue / (int)NeedsItemType.Max;
                ++ownedCount;
            }
        }

        // Return proper average
        return ( ownedCount == 0 ? 0.0f : avgHappyness / ownedCount );
    }

    public static ExecutiveSettings[] GetExecutiveInfomations()
    {
        // Pretty straightforward, we just want to send this, not set it there 
        return m_instance.executives;
    }
    #endregion

    #region Static Helper Functions
    /// <summary>
    /// Maps ExecutiveMin+1 to 0. For example, if ExecutiveMin is 5, type 6 gives index 0.
    /// </summary>
    public static int ExecutiveTypeToIndex(BusinessmanManager.EBusinessmanType type)
    {
        // Offset them through the ints
        return (int)type - (int)BusinessmanManager.EBusinessmanType.ExecutiveMin - 1;
    }
    #endregion
}
