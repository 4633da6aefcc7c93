/*
 * Opens a configured link when clicked. The first time the Facebook or Twiter link is used, it
 * also sets the matching flag on WoodGuyJrMainController, reloads the chopper manager's state and
 * saves; other links only open the browser URL.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour {
	
	[SerializeField]
	private UrlType m_type;

	[SerializeField]
	private string m_url_inApp;

	[SerializeField]
	private string m_url_inBrowser;

	private bool m_isWorking;
	
	public void OnClick()
	{
		float time1 = Time.timeSinceLevelLoad;

		if (m_type == UrlType.Facebook || m_type == UrlType.Twiter) {
				// The in-app URL is tried first, and the browser URL follows when the level clock
				// shows at most one second passed since the click began.
				Application.OpenURL (m_url_inApp);
				if (Time.timeSinceLevelLoad - time1 <= 1.0f) {
						Application.OpenURL (m_url_inBrowser);
				}
		} else {
				Application.OpenURL (m_url_inBrowser);
		}

		switch(m_type)
		{
			case UrlType.Facebook:
					if( ! WoodGuyJrMainController.facebookLiked )
					{
					WoodGuyJrMainController.facebookLiked = true;
					WoodGuyJrMainController.chopperManager.LoadedStateFromSave();
					WoodGuyJrMainController.saveDataManager.ExecuteAndroidSave();
					}
			break;
			
			case UrlType.Twiter:
					if(! WoodGuyJrMainController.twitterTweeted )
					{
					WoodGuyJrMainController.twitterTweeted = true;
					WoodGuyJrMainController.chopperManager.LoadedStateFromSave();
					WoodGuyJrMainController.saveDataManager.ExecuteAndroidSave();
					}
			break;
		}
	}
	
	public enum UrlType {
		Facebook,
		Twiter,
		Other
	}
}
