using UnityEngine;

/// <summary>
/// Chooses between a Unity video ad (caller plays it) and one of the preferred house ads, which
/// this class activates directly.
/// </summary>
public class MultipleAdvertisingManager : MonoBehaviour {

	[SerializeField] Adverts[] m_PreferredAdvertisementList;
	[SerializeField] bool m_EqualChanceForAllPreferredAds = true;
	[SerializeField] bool m_AlternateUnityAndPreferred;
	bool m_AlternateUnity;

	/// <summary>
	/// Probability in 0..1 that a roll picks Unity; 0.66 gives roughly two Unity picks for every
	/// preferred pick.
	/// </summary>
	[SerializeField] float m_UnityAdChance = 0.66f; //Gives one in three times randomly selecting the preferred list and twice for Unity
	[SerializeField] public int m_AdViewThreshold = 4;

	float m_TotalRange;

	/// <summary>
	/// Count of preferred ads shown in a row; once it exceeds m_AdViewThreshold, Unity is forced
	/// when online.
	/// </summary>
	int m_PreferredViews = 0; //# of views in a row
	int m_UnityViews = 0;

	[System.Serializable]
	struct Adverts
	{
		public GameObject m_Advertisement;
		public float m_ChanceOfShowing;
	}
		
	/// <summary>
	/// Precomputes the sum of weights for weighted picks, or the list length for equal picks;
	/// weights must not change after Awake.
	/// </summary>
	void Awake()
	{

		if( !m_EqualChanceForAllPreferredAds )
		{
			for( int i = 0; i < m_PreferredAdvertisementList.Length; i++)
			{
				m_TotalRange += m_PreferredAdvertisementList[i].m_ChanceOfShowing;
			}
		}
		else
		{
			m_TotalRange = m_PreferredAdvertisementList.Length;
		}
	}

	//Returns True for Unity Ads and False for other advertisement
	public bool PlayRandomAd( bool Online )
	{
		// With no preferred ads, the answer depends only on connectivity, so the threshold
		// counters are left untouched.
		if( !Online && m_PreferredAdvertisementList.Length == 0 )
		{
			return false;
		}

		if( Online && m_PreferredAdvertisementList.Length == 0 )
		{
			return true;
		}
		
	// The same roll decides Unity versus preferred and then, scaled, which preferred ad to show.
	float range = Random.value;

		// Unity is chosen on a low roll until it has run m_AdViewThreshold times in a row, or when
		// preferred ads have run past the threshold.
		bool adChoiceResult = (range < m_UnityAdChance && m_UnityViews < m_AdViewThreshold)
		|| m_PreferredViews > m_AdViewThreshold || m_PreferredAdvertisementList.Length == 0;

		if(!m_AlternateUnityAndPreferred && Online && (adChoiceResult))
		{
				m_AlternateUnity = !m_AlternateUnity;
				m_PreferredViews = 0;
				m_UnityViews++;

				return true;
		}

		// In alternate mode the roll is ignored and the result flips every call while online.
		if( m_AlternateUnityAndPreferred && Online && m_AlternateUnity ) //If A/B Ads are set to on and it's ready to display Unity Ads
		{
			m_AlternateUnity = !m_AlternateUnity;
			m_PreferredViews = 0;
			m_UnityViews ++;

			return true;
		}
		else //Display the other Ad Network
		{
			WoodGuyJrMainController.chopperManager.AdvertisementInProgress( false );
			m_AlternateUnity = !m_AlternateUnity;
			m_PreferredViews++;
			// A preferred view ends the Unity streak, so roll-based Unity picks open up again.
			m_UnityViews = 0;


			if( m_EqualChanceForAllPreferredAds ) //When ad chances are euqally shared
			{
				// Scales the roll to an index, e.g. 0.7 with 3 ads gives 2.1, which is ad 2.
				range *= m_PreferredAdvertisementList.Length;

				if( range < 0 ) { range = 0; } // this should rarely happen
					else if( range == m_PreferredAdvertisementList.Length) {range--;}

				m_PreferredAdvertisementList[(int)range].m_Advertisement.SetActive(true);

				return false;
			}
			else //When there is a distinctive preference for each ad
			{

				// Weighted pick: with weights 1, 3 and a roll of 0.5, 0.5 * 4 = 2 passes 1 and
				// falls under 4, so ad 1 shows.
				range *= m_TotalRange;
				if( range < 0 ) { range = 0; } // this should rarely happen		

				float counter = 0;

				for(int i = 0; i < m_PreferredAdvertisementList.Length; i++)
				{			
					counter += m_PreferredAdvertisementList[i].m_ChanceOfShowing;
					if( range < counter)
					{
						m_PreferredAdvertisementList[i].m_Advertisement.SetActive(true);
						return false;
					}
				}

				// Reached only when float rounding leaves the scaled roll at or above the last
				// running total.
				m_PreferredAdvertisementList[m_PreferredAdvertisementList.Length - 1].m_Advertisement.SetActive(true);

				return false;
			}
		}
	}

	public void CompletedAdvertisingCallback()
	{
		WoodGuyJrMainController.chopperManager.AdvertisementInProgress( true );
	}

	public void ShowAdvert()
	{
		WoodGuyJrMainController.chopperManager.ShowAdvert();
	}

}
