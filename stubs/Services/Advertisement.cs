// Stand-in for Unity Ads (UnityEngine.Advertisements): Initialize records the game id, an ad is ready
// once initialized, Show "plays" the ad (it prints) and calls back Finished, or the result a test set
// for the next ad.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static string s_gameId;

        /// <summary>The result the next ad reports; a test may set Skipped or Failed.</summary>
        public static ShowResult nextResult = ShowResult.Finished;

        public static void Initialize(string gameId)
        {
            s_gameId = gameId;
        }

        public static bool IsReady(string placementId)
        {
            return s_gameId != null;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = IsReady(placementId) ? nextResult : ShowResult.Failed;
            nextResult = ShowResult.Finished;
            Console.WriteLine("[ads] " + placementId + " ad for game " + s_gameId + ": " + result);
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
