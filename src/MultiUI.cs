using System;
using UnityEngine;

/// <summary>
/// A menu made of several screens, such as the pause menu. Its screens register in resetCallback to
/// be returned to their start whenever the menu opens.
/// </summary>
public class MultiUI : MonoBehaviour
{
    public Action resetCallback;
}
