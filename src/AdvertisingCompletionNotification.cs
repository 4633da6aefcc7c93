using UnityEngine;

/// <summary>
/// Counts down m_TimeTillCompletion seconds while enabled, then grants plays and shows the
/// call-to-action page.
/// </summary>
public class AdvertisingCompletionNotification : MonoBehaviour 
{

    [SerializeField]
    MultipleAdvertisingManager m_AdvertClass;
    [SerializeField]
    GameObject m_RootAdvertismentObject;
    float m_ResetTime;
    bool m_SetTime;

    #region CALLTOACTION

    [Header("CallToAction")]
    [SerializeField]
    GameObject m_pageRoot;
    [SerializeField]
    UIEventTrigger m_closeButton;
    [SerializeField]
    EventDelegate m_onFinishFunction;

    #endregion






    [SerializeField]
    float m_TimeTillCompletion = 10f;
	// Update is called once per frame
	void Update () 
    {
	    // The deadline is set on the first frame after it was cleared, so each cycle measures from
	    // that frame.
	    if(!m_SetTime)
        {
            m_ResetTime = Time.time + m_TimeTillCompletion;
            m_SetTime = true;
        }

        //Example function, calls the advertisement manager to tell it that it's completed an advertisement
        if (Time.time > m_ResetTime)
        {
            Debug.Log("Completed Ad!");
            m_SetTime = false;
            m_RootAdvertismentObject.SetActive(false);
            WoodGuyJrMainController.chopperManager.AddPlays(WoodGuyJrMainController.chopperManager.m_PlaysPerAd);
            m_pageRoot.SetActive(true);
            // The close handler is added once, so one close click completes the ad once.
            if (!m_closeButton.onClick.Contains(m_onFinishFunction))
                m_closeButton.onClick.Add(m_onFinishFunction);
            
        }
	}

    /// <summary>
    /// Only here is the advertising manager told the ad finished, so that happens when the page is
    /// closed rather than when the timer expires.
    /// </summary>
    public void OnFinishFunction()
    {
        m_AdvertClass.CompletedAdvertisingCallback();
        m_pageRoot.SetActive(false);
    }


   
}
