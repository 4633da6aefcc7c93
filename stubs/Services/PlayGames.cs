// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): the client configuration,
// the platform that Activate makes UnityEngine's Social.Active, sign-in of the stand-in's one local
// player, the leaderboards (the best score per board id, in memory, printed when reported and shown)
// and the saved-game store (each saved game a file in a folder under persistentDataPath).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            /// <summary>
            /// EnableSavedGames records nothing and Build returns an empty configuration, and
            /// InitializeInstance ignores the configuration it gets. The plugin keeps these
            /// settings.
            /// </summary>
            public Builder EnableSavedGames()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds here, at once, with no sign-in UI or network call, and the
            // callback runs before Authenticate returns. The plugin's sign-in can fail.
            authenticated = true;
            Console.WriteLine("[play games] signed in as the local player");
            callback(true);
        }
    }

    /// <summary>The saved-game store: each saved game is a file under persistentDataPath/SavedGames.</summary>
    public class SavedGameClient
    {
        static string Folder
        {
            get { return Path.Combine(Application.persistentDataPath, "SavedGames"); }
        }

        public void Save(string filename, byte[] data, Action<bool> callback)
        {
            bool ok = PlayGamesPlatform.Instance.localUser.authenticated;
            if (ok)
            {
                Directory.CreateDirectory(Folder);
                File.WriteAllBytes(Path.Combine(Folder, filename), data);
            }
            Console.WriteLine("[play games] save " + filename + ": " + (ok ? "done" : "not signed in"));
            callback(ok);
        }

        public void Load(string filename, Action<bool, byte[]> callback)
        {
            string path = Path.Combine(Folder, filename);
            bool ok = PlayGamesPlatform.Instance.localUser.authenticated && File.Exists(path);
            Console.WriteLine("[play games] load " + filename + ": " + (ok ? "done" : "nothing saved or not signed in"));
            callback(ok, ok ? File.ReadAllBytes(path) : null);
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform s_instance;

        readonly PlayGamesLocalUser m_localUser = new PlayGamesLocalUser();
        readonly Dictionary<string, long> m_bestScores = new Dictionary<string, long>();
        readonly SavedGameClient m_savedGame = new SavedGameClient();

        /// <summary>
        /// Nothing here reads this flag, so it has no effect, unlike the plugin, where it turns on
        /// debug logging.
        /// </summary>
        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new PlayGamesPlatform();
                }
                return s_instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return m_localUser; }
        }

        public SavedGameClient SavedGame
        {
            get { return m_savedGame; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = m_localUser.authenticated;
            if (ok && (!m_bestScores.TryGetValue(board, out long best) || score > best))
            {
                m_bestScores[board] = score;
            }
            Console.WriteLine("[play games] score " + score + " to " + board + (ok ? "" : ": not signed in"));
            callback(ok);
        }

        public void ShowLeaderboardUI(string board)
        {
            string best = m_bestScores.TryGetValue(board, out long score) ? score.ToString() : "no score";
            Console.WriteLine("[play games] leaderboard " + board + ": local player " + best);
        }
    }
}
