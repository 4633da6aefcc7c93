using UnityEngine;

/// <summary>
/// Reads the pad for the component beside it. Each button and axis is read from the input under its
/// enum member's name.
/// </summary>
public class NBInput : MonoBehaviour
{
    public bool GetButtonDown(NBInputManager.EButton button)
    {
        return Input.GetButtonDown(button.ToString());
    }

    public bool GetButton(NBInputManager.EButton button)
    {
        return Input.GetButton(button.ToString());
    }

    public float GetAxis(NBInputManager.EAxis axis)
    {
        return Input.GetAxis(axis.ToString());
    }
}
