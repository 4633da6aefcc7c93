using System.IO;
using UnityEngine;

/// <summary>
/// The larger game's save file in Application.persistentDataPath. It holds the music and sound
/// effect volumes and is read back at start.
/// </summary>
public class SaveDataManager : MonoBehaviour
{
    public enum ESaveLoadState
    {
        Deleting_Normal,
    }

    const int m_saveDataVersion = 1;
    const float m_defaultVolume = 1.0f;
    static string m_saveFilename = "SaveData.dat";

    public static string SaveFilePath
    {
        get { return Path.Combine(Application.persistentDataPath, m_saveFilename); }
    }

    void Awake()
    {
        Load();
    }

    public static void Save()
    {
        using (BinaryWriter writer = new BinaryWriter(File.Create(SaveFilePath)))
        {
            writer.Write(m_saveDataVersion);
            writer.Write(MusicManager.MusicMaxVolume);
            writer.Write(SoundManager.MaxSFXVol);
        }
        Debug.Log("Saved " + SaveFilePath);
    }

    /// <summary>
    /// Applies the save file, if there is one of this version.
    /// </summary>
    public static void Load()
    {
        if (!File.Exists(SaveFilePath))
        {
            Debug.Log("No save data");
            return;
        }
        using (BinaryReader reader = new BinaryReader(File.OpenRead(SaveFilePath)))
        {
            if (reader.ReadInt32() != m_saveDataVersion)
            {
                Debug.Log("Save data version mismatch");
                return;
            }
            MusicManager.MusicMaxVolume = reader.ReadSingle();
            SoundManager.MaxSFXVol = reader.ReadSingle();
        }
        Debug.Log("Loaded " + SaveFilePath);
    }

    public static void DeleteData(ESaveLoadState state)
    {
        File.Delete(SaveFilePath);
        MusicManager.MusicMaxVolume = m_defaultVolume;
        SoundManager.MaxSFXVol = m_defaultVolume;
        Debug.Log("Deleted " + SaveFilePath + " (" + state + ")");
    }
}
