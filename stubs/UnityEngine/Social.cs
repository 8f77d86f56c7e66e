// Stand-in for the engine's Social API (sign-in and leaderboard service): a local service whose
// scores are kept in a file in Application.persistentDataPath (the "cloud copy"), answering next frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>Entry point of the sign-in and leaderboard service.</summary>
    public static class Social
    {
        private static LocalSocialPlatform platform;
        private static string platformDataPath;

        /// <summary>The service in use; a new one (signed out) when the data folder changed.</summary>
        public static ISocialPlatform Active
        {
            get
            {
                string dataPath = Application.persistentDataPath;
                if (platform == null || platformDataPath != dataPath)
                {
                    platform = new LocalSocialPlatform();
                    platformDataPath = dataPath;
                }
                return platform;
            }
        }

        public static ILocalUser localUser => Active.localUser;

        public static ILeaderboard CreateLeaderboard()
        {
            return Active.CreateLeaderboard();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        /// <summary>Signed out, nothing pending; called by EngineHost.Reset. Scores stay in their file.</summary>
        internal static void Reset()
        {
            platform = null;
            platformDataPath = null;
        }

        /// <summary>True while <paramref name="service"/> is still the one in use (not reset since).</summary>
        internal static bool IsCurrent(LocalSocialPlatform service)
        {
            return ReferenceEquals(platform, service);
        }
    }
}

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

        ILeaderboard CreateLeaderboard();

        void ShowLeaderboardUI();
    }

    public interface ILeaderboard
    {
        string id { get; set; }

        IScore localUserScore { get; }

        void LoadScores(Action<bool> callback);
    }

    public interface IScore
    {
        string leaderboardID { get; set; }

        long value { get; set; }
    }

    /// <summary>The local service behind Social: best scores per leaderboard id, kept in a file.</summary>
    internal sealed class LocalSocialPlatform : ISocialPlatform
    {
        private const string FileName = "leaderboard.txt";

        private readonly LocalUser user;

        public LocalSocialPlatform()
        {
            user = new LocalUser(this);
        }

        public ILocalUser localUser => user;

        public ILeaderboard CreateLeaderboard()
        {
            return new LocalLeaderboard(this);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Dictionary<string, long> scores = ReadScores();
            if (!scores.TryGetValue(board, out long best) || score > best)
            {
                scores[board] = score;
                WriteScores(scores);
            }
            Answer(callback, true);
        }

        public void ShowLeaderboardUI()
        {
            Dictionary<string, long> scores = ReadScores();
            if (scores.Count == 0)
            {
                EngineHost.Print("leaderboard: empty");
                return;
            }
            foreach (KeyValuePair<string, long> entry in scores)
            {
                EngineHost.Print("leaderboard: " + entry.Key + " " + entry.Value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>The kept best for <paramref name="board"/>, 0 when none.</summary>
        internal long BestScore(string board)
        {
            return board != null && ReadScores().TryGetValue(board, out long best) ? best : 0;
        }

        /// <summary>Calls back on the next frame, as a remote service would, unless the service was reset.</summary>
        internal void Answer(Action<bool> callback, bool success, Action before = null)
        {
            EngineHost.NextFrame(() =>
            {
                if (!Social.IsCurrent(this))
                {
                    return;
                }
                before?.Invoke();
                callback?.Invoke(success);
            });
        }

        private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        /// <summary>Read each time, so the file is the only copy. Keeps the file's order.</summary>
        private Dictionary<string, long> ReadScores()
        {
            string path = FilePath;
            var scores = new Dictionary<string, long>();
            if (!File.Exists(path))
            {
                return scores;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                // "id value"; the value is after the last space.
                int space = line.LastIndexOf(' ');
                if (space <= 0)
                {
                    continue;
                }
                if (long.TryParse(line.Substring(space + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out long value))
                {
                    scores[line.Substring(0, space)] = value;
                }
            }
            return scores;
        }

        private void WriteScores(Dictionary<string, long> scores)
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, long> entry in scores)
            {
                lines.Add(entry.Key + " " + entry.Value.ToString(CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    internal sealed class LocalUser : ILocalUser
    {
        private readonly LocalSocialPlatform service;

        public LocalUser(LocalSocialPlatform service)
        {
            this.service = service;
        }

        public bool authenticated { get; private set; }

        /// <summary>Sign-in always succeeds; answered on the next frame.</summary>
        public void Authenticate(Action<bool> callback)
        {
            service.Answer(callback, true, () => authenticated = true);
        }
    }

    internal sealed class LocalLeaderboard : ILeaderboard
    {
        private readonly LocalSocialPlatform service;

        public LocalLeaderboard(LocalSocialPlatform service)
        {
            this.service = service;
        }

        public string id { get; set; }

        public IScore localUserScore { get; private set; } = new LocalScore();

        /// <summary>Reads the kept best for <see cref="id"/>; answered on the next frame.</summary>
        public void LoadScores(Action<bool> callback)
        {
            service.Answer(callback, true, () =>
            {
                localUserScore = new LocalScore { leaderboardID = id, value = service.BestScore(id) };
            });
        }
    }

    internal sealed class LocalScore : IScore
    {
        public string leaderboardID { get; set; }

        public long value { get; set; }
    }
}
