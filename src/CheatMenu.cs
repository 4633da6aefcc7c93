using UnityEngine;

/// <summary>
/// The cheat menu panel.
/// </summary>
public class CheatMenu : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }
}
