using UnityEngine;

/// <summary>
/// Screen and pad feedback effects; here the pad's rumble.
/// </summary>
public class PostProcessingManager : MonoBehaviour
{
    public void DoControllerRumble(float scale, float time)
    {
        GamePadRumble.Rumble(scale, time);
    }
}
