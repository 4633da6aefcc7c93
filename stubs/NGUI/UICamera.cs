// Stand-in for NGUI's UICamera: the object with pad focus (moving it sends OnSelect(false) to the old
// one and OnSelect(true) to the new one) and the current control scheme.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
        Mouse,
        Touch,
        Controller,
    }

    static GameObject s_selectedObject;

    public static ControlScheme currentScheme = ControlScheme.Touch;

    public static GameObject selectedObject
    {
        get { return s_selectedObject; }
        set
        {
            if (s_selectedObject == value)
            {
                return;
            }
            GameObject previous = s_selectedObject;
            s_selectedObject = value;
            if (previous != null)
            {
                previous.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            }
            if (value != null)
            {
                value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
