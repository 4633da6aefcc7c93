using UnityEngine;

/// <summary>
/// Scene settings of the scrolling background.
/// </summary>
public class UbhManager : MonoBehaviour
{
    public bool _ScaleToFit = false;
}
