// Stands in for Google Play Games (GooglePlayGames): the Social.Active platform signing in the local account, keeping scores and achievement steps.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform
    {
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public static readonly Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();
        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get; private set; }
        readonly LocalUser user = new LocalUser();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance ??= new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            InitializeInstance(null);
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => user;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated) Scores[board] = score;
            callback?.Invoke(user.authenticated);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (user.authenticated) AchievementSteps[achievementID] = AchievementSteps.GetValueOrDefault(achievementID) + steps;
            callback?.Invoke(user.authenticated);
        }

        public void ShowLeaderboardUI(string leaderboardId) => Debug.Log("[PlayGames] leaderboard " + leaderboardId + ": " + Scores.GetValueOrDefault(leaderboardId));

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                // Sign-in always succeeds here with no dialog; Play Games sign-in can fail.
                authenticated = true;
                callback?.Invoke(true);
            }
        }
    }
}
