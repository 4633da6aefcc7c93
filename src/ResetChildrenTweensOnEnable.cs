using UnityEngine;

/// <summary>
/// Restarts the press tweens of its children each time it is enabled.
/// </summary>
public class ResetChildrenTweensOnEnable : MonoBehaviour
{
    void OnEnable()
    {
        UIPlayTween[] tweens = GetComponentsInChildren<UIPlayTween>(true);
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].Play(true);
        }
    }
}
