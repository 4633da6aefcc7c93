/*
 * Keeps one instance, set in Awake, and exposes its managers through static properties. Setting
 * the powered state swaps two groups of objects and components and updates the mode label and
 * pause sprites. It then tells the chopper manager and every PowerModeSwitcher under this object.
 * Public instance methods flip that state or forward pause, vibrate, mute and advert requests to
 * the chopper manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class WoodGuyJrMainController : MonoBehaviour
{

	/// <summary>
	/// Set in Awake; every static accessor dereferences it, so none of them can be used before this
	/// object wakes.
	/// </summary>
	static WoodGuyJrMainController m_instance;
	public static TamagotchiTreeChopperManager chopperManager
	{
		get
		{
			return m_instance.m_chopperManager;
		}
	}

	public static MobileSaveDataManager saveDataManager
	{
		get
		{
			return m_instance.m_SaveDataManager;
		}
	}

	public static MultipleAdvertisingManager adManager
	{
		get
		{
			return m_instance.m_AdManager;
		}
	}

	public static ChopperLeaderboard leaderboard
	{
		get
		{
			return m_instance.m_leaderboard;
		}
	}

	public static InfinitePlay infinitePlay
	{
		get
		{
			return m_instance.m_infinitePlay;
		}
	}
	
	[Header("Powered mode visuals")]
	[SerializeField]
	GameObject[] m_EnableGameObject_Powered;

	[SerializeField]
	MonoBehaviour[] m_EnableComponent_Powered;
	
	[Header("Unpowered mode visuals")]
	[SerializeField]
	GameObject[] m_EnableGameObject_Unpowered;
	
	[SerializeField]
	MonoBehaviour[] m_EnableComponent_Unpowered;
	
	[Header("Controllers")]
	[SerializeField]
	TamagotchiTreeChopperManager m_chopperManager;

	[SerializeField]
	MobileSaveDataManager m_SaveDataManager;

	[SerializeField]
	MultipleAdvertisingManager m_AdManager;
	
	[SerializeField]
	ChopperLeaderboard m_leaderboard;

	[SerializeField]
	InfinitePlay m_infinitePlay;

	[Header("Other")]
	[SerializeField]
	UILabel m_PowerLabel;
	[SerializeField]
	SpriteRenderer m_PlaysMenuSprite;
	[SerializeField]
	SpriteRenderer m_OptionsMenuSprite;
	[SerializeField]
	Sprite m_PauseSpriteHigh;
	[SerializeField]
	Sprite m_PauseSpriteLow;
	
	/// <summary>
	/// The setter acts only on a change, so this serialized starting value is never applied to the
	/// visuals here.
	/// </summary>
	[SerializeField]
	bool m_currentPoweredState;
	public static bool currentPoweredStat
	{
		get
		{
			return m_instance.m_currentPoweredState;
		}
		set
		{
			if(m_instance.m_currentPoweredState != value)
			{
				m_instance.m_currentPoweredState = value;
				// Powered groups get value and unpowered groups get its negation, so the two sets
				// always end up in opposite states.
				for(int i=0;i<m_instance.m_EnableGameObject_Powered.Length;i++)
				{
					m_instance.m_EnableGameObject_Powered[i].SetActive(value);
				}
				for(int i=0;i<m_instance.m_EnableComponent_Powered.Length;i++)
				{
					m_instance.m_EnableComponent_Powered[i].enabled = value;
				}
				
				for(int i=0;i<m_instance.m_EnableGameObject_Unpowered.Length;i++)
				{
					m_instance.m_EnableGameObject_Unpowered[i].SetActive(!value);
				}
				for(int i=0;i<m_instance.m_EnableComponent_Unpowered.Length;i++)
				{
					m_instance.m_EnableComponent_Unpowered[i].enabled = !value;
				}

                m_instance.m_PowerLabel.text = value ? "Night Mode" : "Day Mode";
				m_instance.m_PlaysMenuSprite.sprite = value ? m_instance.m_PauseSpriteLow : m_instance.m_PauseSpriteHigh;
				m_instance.m_OptionsMenuSprite.sprite = value ? m_instance.m_PauseSpriteLow : m_instance.m_PauseSpriteHigh;
				chopperManager.SwitchPowerMode();
				// Each switcher found in Awake, including inactive ones, is told after the chopper
				// manager has switched.
				for(int j = 0;j <m_powerSwitches.Count;j++)
				{
					m_powerSwitches[j].Switch();
				}
			}
		}
	}

	static List<PowerModeSwitcher> m_powerSwitches = new List<PowerModeSwitcher>();
	
	// Use this for initialization
	void Awake()
	{
		m_instance = this;
        UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
		// Passing true includes inactive children; this replaces the empty list created at
		// declaration.
		m_powerSwitches = new List<PowerModeSwitcher>(GetComponentsInChildren<PowerModeSwitcher>(true));
    }

	public static bool facebookLiked = false;
	public static bool twitterTweeted = false;

	public void SwapState()
	{
		// Goes through the property so the full swap runs, not just a change to the field.
		currentPoweredStat = !m_currentPoweredState;
	}


    /// <summary>
    /// These forward through the static chopperManager accessor.
    /// </summary>
    public void PauseGame()
    {
        chopperManager.PauseGame();
    }

    public void VibrateSwitch()
    {
        chopperManager.ToggleVibrate();
    }

	public void MuteSwitch()
    {
        chopperManager.MuteAudio();
    }
	
	public void ShowAdvert()
	{
		chopperManager.ShowAdvert();
	}
}
