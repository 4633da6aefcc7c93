using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Uploads the save file to the Play Games saved-game store, or downloads it and applies it, and
/// shows how that went; its close control hands back to the opener.
/// </summary>
public class CloudSyncUIManager : MonoBehaviour
{
    const string m_cloudSaveName = "SaveData";

    [SerializeField]
    UILabel m_statusLabel;

    public Action onCloseUICallback;

    public void Show(bool save)
    {
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.localUser.Authenticate((bool success) => { });
        }

        if (save)
        {
            SaveDataManager.Save();
            PlayGamesPlatform.Instance.SavedGame.Save(m_cloudSaveName, File.ReadAllBytes(SaveDataManager.SaveFilePath), (bool success) =>
            {
                m_statusLabel.text = Localization.Get(success ? "_CLOUD_SAVE_DONE" : "_CLOUD_SYNC_FAILED");
            });
        }
        else
        {
            PlayGamesPlatform.Instance.SavedGame.Load(m_cloudSaveName, (bool success, byte[] data) =>
            {
                if (success)
                {
                    File.WriteAllBytes(SaveDataManager.SaveFilePath, data);
                    SaveDataManager.Load();
                }
                m_statusLabel.text = Localization.Get(success ? "_CLOUD_LOAD_DONE" : "_CLOUD_SYNC_FAILED");
            });
        }
    }

    public void CloseUI()
    {
        if (onCloseUICallback != null)
        {
            onCloseUICallback();
        }
    }
}
