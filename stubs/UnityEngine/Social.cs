// Stand-in for the Unity engine's Social API: the active social platform (Google Play Games' stand-in
// once activated) that reports scores, and its local user.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The active platform; none until a platform activates itself.</summary>
        public static SocialPlatforms.ISocialPlatform Active { get; set; }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Active == null)
            {
                Debug.Log("No social platform active: score " + score + " not reported");
                callback(false);
                return;
            }
            Active.ReportScore(score, board, callback);
        }
    }
}
