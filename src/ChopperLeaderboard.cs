/*
 * Sets up Google Play Games sign-in in Awake. After the sign-in callback has run, it posts scores
 * to a leaderboard, and a click opens the leaderboard UI.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class ChopperLeaderboard : MonoBehaviour
{
    private bool m_signedIn = false;

    void Awake()
    {
        PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(configuration);

        PlayGamesPlatform.DebugLogEnabled = true;

        // Activating
        PlayGamesPlatform.Activate();

		// Sign in to Google
		PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
		{
			m_signedIn = true;
		});
    }

    public void PostToLeaderboard( float _score )
    {
		if( m_signedIn )
		{
			// The cast to long drops the fraction, so a score of 12.9 is posted as 12.
			Social.ReportScore( (long)_score, "YOUR_LEADERBOARD_ID", (bool success) => {});
		}
    }

	void OnClick()
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
	}
}
