// Stand-in for Google Play Games (service not rebuilt): sign-in on this machine always succeeds; the achievement and leaderboard screens are only logged.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { Success = 0 }

    public class PlayerStats
    {
        public int DaysSinceLastPlayed { get; internal set; }
    }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() { return this; }

            public Builder RequestServerAuthCode(bool forceRefresh) { return this; }

            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }

        public void GetStats(Action<CommonStatusCodes, PlayerStats> callback)
        {
            callback(CommonStatusCodes.Success, new PlayerStats());
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        string defaultLeaderboard;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) instance = new PlayGamesPlatform();
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null) instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        public void Authenticate(Action<bool, string> callback, bool silent)
        {
            user.authenticated = true;
            if (DebugLogEnabled) Debug.Log("Play Games: signed in");
            callback(true, "");
        }

        public void SignOut() { user.authenticated = false; }

        public void SetDefaultLeaderboardForUI(string leaderboardId) { defaultLeaderboard = leaderboardId; }

        public void ShowAchievementsUI() { Debug.Log("Play Games: would open the achievements screen"); }

        public void ShowLeaderboardUI() { Debug.Log("Play Games: would open the leaderboard screen " + defaultLeaderboard); }
    }
}
