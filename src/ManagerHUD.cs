/*
 * Mirrors the executive item counts into three labels: Start fills them once, and the static
 * UpdateExecutiveItem refreshes them when called, which needs Awake to have stored the instance.
 */
using UnityEngine;

/// <summary>
/// Shows the executives' item stock: food, drink and entertainment.
/// </summary>
public class ManagerHUD : MonoBehaviour
{
    static ManagerHUD m_instance;

    [SerializeField]
    UILabel m_foodLabel;
    [SerializeField]
    UILabel m_drinkLabel;
    [SerializeField]
    UILabel m_entertainmentLabel;

    void Awake()
    {
        m_instance = this;
    }

    void Start()
    {
        UpdateExecutiveItem();
    }

    public static void UpdateExecutiveItem()
    {
        // ItemQuantity is indexed by the NeedsItemType value cast to int, so its order must match
        // that enum.
        m_instance.m_foodLabel.text = ExecutiveManager.ItemQuantity[(int)ExecutiveManager.NeedsItemType.Food].ToString();
        m_instance.m_drinkLabel.text = ExecutiveManager.ItemQuantity[(int)ExecutiveManager.NeedsItemType.Drink].ToString();
        m_instance.m_entertainmentLabel.text = ExecutiveManager.ItemQuantity[(int)ExecutiveManager.NeedsItemType.Entertainment].ToString();
    }
}
