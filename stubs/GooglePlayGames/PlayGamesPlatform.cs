// Stands in for the Play Games plug-in (GooglePlayGames.PlayGamesPlatform), a sign-in and cloud service
// not rebuilt here: a local player always signs in; achievements and scores are kept and printed.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        readonly PlayGamesClientConfiguration config;
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly SavedGameClient savedGames;
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            config = configuration;
            savedGames = new SavedGameClient(user);
        }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform(new PlayGamesClientConfiguration())); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform(configuration);
        }

        public static void Activate()
        {
            Social.Active = Instance;
        }

        public ILocalUser localUser { get { return user; } }

        public ISavedGameClient SavedGame
        {
            get
            {
                if (!config.savedGames) throw new InvalidOperationException("Saved games are not enabled");
                return savedGames;
            }
        }

        /// <summary>
        /// Steps add up with no ceiling here, whereas Play Games stops an incremental achievement
        /// at its total steps and unlocks it there.
        /// </summary>
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (user.authenticated)
            {
                achievements.TryGetValue(achievementID, out double total);
                achievements[achievementID] = total + steps;
                Debug.Log("Play Games: achievement " + achievementID + " +" + steps + " = " + (total + steps) + " steps");
            }
            callback(user.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated)
            {
                achievements.TryGetValue(achievementID, out double best);
                achievements[achievementID] = Math.Max(best, progress);
                Debug.Log("Play Games: achievement " + achievementID + " at " + achievements[achievementID] + "%");
            }
            callback(user.authenticated);
        }

        /// <summary>
        /// The higher score is always kept as best here, whereas a Play Games leaderboard can be
        /// set so that smaller scores rank better.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                scores.TryGetValue(board, out long best);
                scores[board] = Math.Max(best, score);
                Debug.Log("Play Games: leaderboard " + board + " score " + score + " (best " + scores[board] + ")");
            }
            callback(user.authenticated);
        }
    }

    class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Play Games: signed in as the local player");
            callback(true);
        }
    }
}
