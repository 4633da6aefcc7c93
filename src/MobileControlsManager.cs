using UnityEngine;

/// <summary>
/// The touch control scheme in use and the name and description keys of each scheme. The two
/// merged schemes sit between the others, so one step from a neighbour passes over them.
/// </summary>
public class MobileControlsManager : MonoBehaviour
{
    public enum EControlType
    {
        Joystick,
        Merged,
        TouchToMove,
        Merged_2,
        Swipe,
        Tilt,
    }

    [System.Serializable]
    public struct ControlTypeSetting
    {
        public string name;
        public string description;
    }

    static MobileControlsManager m_instance;
    static EControlType m_controlType = EControlType.Joystick;

    [SerializeField]
    ControlTypeSetting[] m_controlTypeSettings;

    public static EControlType ControlType
    {
        get { return m_controlType; }
        set { m_controlType = value; }
    }

    public static ControlTypeSetting[] ControlTypeSettings
    {
        get { return m_instance.m_controlTypeSettings; }
    }

    void Awake()
    {
        m_instance = this;
    }
}
