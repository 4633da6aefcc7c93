using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pooled button of the settings screen. Init gives it a function, its name and description keys
/// and what a click runs; when it gets focus the settings screen shows its description or panel.
/// </summary>
public class SettingsMenuButton : MonoBehaviour
{
    [SerializeField]
    UILabel m_label;
    [SerializeField]
    SettingsMenuUIManager m_settingsMenu;

    SettingsMenuUIManager.ESettingFunction m_function;
    string m_descriptionLoc;
    List<EventDelegate> m_onClick = new List<EventDelegate>();

    public SettingsMenuUIManager.ESettingFunction Function
    {
        get { return m_function; }
    }

    public void Init(SettingsMenuUIManager.ESettingFunction function, string nameLoc, string descLoc, List<EventDelegate> onClick)
    {
        m_function = function;
        m_descriptionLoc = descLoc;
        m_onClick = onClick;
        m_label.text = Localization.Get(nameLoc);
    }

    public void UpdateButtonName(string buttonName)
    {
        m_label.text = buttonName;
    }

    void OnClick()
    {
        EventDelegate.Execute(m_onClick);
    }

    void OnSelect(bool selected)
    {
        if (selected)
        {
            m_settingsMenu.ShowDescription(m_function, m_descriptionLoc);
        }
    }
}
