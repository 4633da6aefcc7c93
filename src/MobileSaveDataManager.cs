using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

#if PC_PLATFORM
using UnityEngine.SocialPlatforms;
#endif

public class MobileSaveDataManager : MonoBehaviour 
{
    private const int s_saveDataVersion = 2;
    private byte[] m_loadBuffer;

	//the callback on sync finished
	public delegate void CloudSyncCallback(bool success);		
	public static CloudSyncCallback oncloudSyncFinishedCallback;	

	//local save filename on android/pc
	static string m_saveFilename = "//WoodGuyJrSaveData.dat";

	//the filename of cloud save for google play game
	static string m_googleSaveFilename = "WoodGuyJrSaveData";	

	public bool isLoaded = false;

    //#------------------------------------------------------------
    // Global static variables
    //#------------------------------------------------------------
    public static ESaveLoadState m_state = ESaveLoadState.None;
    //#------------------------------------------------------------
    // ESaveLoadState
    //#------------------------------------------------------------
    public enum ESaveLoadState
    {
        None                        = 0,
        Initing                     = 1,
        Loading                     = 2,
        ApplyingInformation         = 3,
        Saving                      = 4,
        GatheringInformation        = 5,
        Deleting_Corrupted          = 6,
        WaitingForNextCommand       = 7,
    }
    //#------------------------------------------------------------
    // State
    //#------------------------------------------------------------
	public static ESaveLoadState State
	{
		get
		{
			return m_state;
		}
		set
		{
			if(value != m_state)
			{
				Debug.LogError("SaveLoad: State changed from " + m_state.ToString() + " to " + value.ToString());
			}
			
			m_state = value;
		}
	}

    void Start() {
        if (!isLoaded) {
            loadPCAndroidData();
        }
    }

    //#------------------------------------------------------------
    // ExecuteAndroidSave
    //#------------------------------------------------------------

    /// <summary>
    /// Save locally.
    /// </summary>
    public void ExecuteAndroidSave()
    {
        try
        {
            writePCAndroidData(GatherInformation());        
        }
        catch (System.Exception e)
        {
            Debug.LogError("Failed to save data locally: " + e.ToString());
        }
    }

    void writePCAndroidData(byte[] _data)
    {
        FileStream file;

        string saveFileLocation = Application.persistentDataPath + m_saveFilename;
        file = new FileStream(saveFileLocation, FileMode.Create);
        print("WritePCData: " + saveFileLocation);

        BinaryWriter writer = new BinaryWriter(file);
        writer.Write(_data);
        writer.Close();
        State = ESaveLoadState.None;
    }

    void loadPCAndroidData()
    {
        string saveFileLocation = Application.persistentDataPath + m_saveFilename;
        print("LoadPCData: " + saveFileLocation);
        if (File.Exists(saveFileLocation))
        {
            Debug.Log("Save Data!");
            m_loadBuffer = File.ReadAllBytes(saveFileLocation);

            StartCoroutine(ApplyInformation());
        }
        else
        {
            Debug.Log("No Save Data!");
            StartCoroutine(NoSaveData());     
        }        
    }

    IEnumerator ApplyInformation()
    {
        if (State == ESaveLoadState.ApplyingInformation)
        {
            yield break;
        }

        State = ESaveLoadState.ApplyingInformation;

        MemoryStream memory_stream = new MemoryStream(m_loadBuffer);
        BinaryReader reader = new BinaryReader(memory_stream);

        // A file too short to hold the version is passed over like one of another version.
        int save_data_version = m_loadBuffer.Length < sizeof(int) ? -1 : reader.ReadInt32();
        if (save_data_version != s_saveDataVersion)
        {
            Debug.Log("Save Data Version Missmatch!");
            // Nothing is applied, so the game goes on as with no save data.
            State = ESaveLoadState.WaitingForNextCommand;
            StartCoroutine(NoSaveData());

            reader.Close();
            yield break;
        }
        else
        {
            try
            {
                WoodGuyJrMainController.chopperManager.UnpaidVersion = reader.ReadBoolean();
                WoodGuyJrMainController.chopperManager.m_NumPlays = reader.ReadInt32();
                WoodGuyJrMainController.chopperManager.m_LastUpdateDate = new System.DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                WoodGuyJrMainController.chopperManager.m_HighScore = reader.ReadInt32();

                WoodGuyJrMainController.facebookLiked = reader.ReadBoolean();
                WoodGuyJrMainController.twitterTweeted = reader.ReadBoolean();
                WoodGuyJrMainController.chopperManager.m_VibrateOn = reader.ReadBoolean();
                WoodGuyJrMainController.chopperManager.m_SoundOn = reader.ReadBoolean();
                WoodGuyJrMainController.currentPoweredStat = reader.ReadBoolean();

                WoodGuyJrMainController.chopperManager.LoadedStateFromSave();
            }
            catch (System.Exception e)
            {
                Debug.LogError("ApplyingInformation failed: " + e.ToString());
                State = ESaveLoadState.WaitingForNextCommand;
                StartCoroutine(NoSaveData());

                reader.Close();
                yield break;
            }
        }
        reader.Close();

        State = ESaveLoadState.None;

        //finish call back
        if (oncloudSyncFinishedCallback != null)
        {
            oncloudSyncFinishedCallback(true);
            oncloudSyncFinishedCallback = null;
        }

        isLoaded = true;
        yield break;
    }

    IEnumerator NoSaveData()
    {
        // Scan for current purchased IAP items
        WoodGuyJrMainController.infinitePlay.RestorePurchases();
        
        isLoaded = true;
        yield break;
    }

	//#------------------------------------------------------------
	// GatherInformation
	//#------------------------------------------------------------
	byte[] GatherInformation()
	{
        State = ESaveLoadState.GatheringInformation;

		// Turn the information we need to save into a byte array
		MemoryStream memory_stream = new MemoryStream(16);
		BinaryWriter writer = new BinaryWriter(memory_stream);
		
        // Add version info
        writer.Write(s_saveDataVersion);

        // Add date and time info
        writer.Write(WoodGuyJrMainController.chopperManager.UnpaidVersion);
        writer.Write(WoodGuyJrMainController.chopperManager.m_NumPlays);
        writer.Write(WoodGuyJrMainController.chopperManager.m_LastUpdateDate.Year);
        writer.Write(WoodGuyJrMainController.chopperManager.m_LastUpdateDate.Month);
        writer.Write(WoodGuyJrMainController.chopperManager.m_LastUpdateDate.Day);
        writer.Write((int)WoodGuyJrMainController.chopperManager.m_HighScore);

        writer.Write(WoodGuyJrMainController.facebookLiked);
        writer.Write(WoodGuyJrMainController.twitterTweeted);
        writer.Write(WoodGuyJrMainController.chopperManager.m_VibrateOn);
        writer.Write(WoodGuyJrMainController.chopperManager.m_SoundOn);
        writer.Write(WoodGuyJrMainController.currentPoweredStat);        

        writer.Close();

        return memory_stream.GetBuffer();
	}
}
