using System;
using UnityEngine;

/// <summary>
/// The store screen opened from the pause menu; its close control hands back to the opener.
/// </summary>
public class StoreUIManager : MonoBehaviour
{
    public Action onCloseUICallback;

    public void CloseUI()
    {
        if (onCloseUICallback != null)
        {
            onCloseUICallback();
        }
    }
}
