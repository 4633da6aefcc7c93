using UnityEngine;

/// <summary>
/// A named sound in the SoundManager's list: its clip and the volume it plays at.
/// </summary>
[System.Serializable]
public class AudioData
{
    public string name;
    public AudioClip audioClip;
    public float volumn = 1.0f;
}
