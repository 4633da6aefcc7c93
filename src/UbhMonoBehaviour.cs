using UnityEngine;

/// <summary>
/// Base of the scrolling background's scripts, with the renderer shortcut they use.
/// </summary>
public class UbhMonoBehaviour : MonoBehaviour
{
    public Renderer renderer
    {
        get { return GetComponent<Renderer>(); }
    }
}
