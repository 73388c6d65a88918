// Stand-in for the Google Play Games plugin (a sign-in service): a local player signs in with the
// name the player program sets (not while offline), the avatar URL points at the stub server, and
// achievements, increments and scores are recorded and logged; the Show*UI calls log them. Also the
// plugin's types that the plugin fragments in src/ name.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public static string signInName = "Player One";

        public string userName { get; private set; }
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = Application.internetReachability != NetworkReachability.NotReachable;
            userName = authenticated ? signInName : string.Empty;
            Debug.Log(authenticated ? "[PlayGames] signed in as " + userName : "[PlayGames] sign-in failed: no connection");
            callback(authenticated);
        }

        public void GetStats(Action<CommonStatusCodes, PlayerStats> callback)
        {
            callback(authenticated ? CommonStatusCodes.Success : CommonStatusCodes.SignInRequired, new PlayerStats());
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;
        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, int> increments = new Dictionary<string, int>();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration is ignored, whereas the real call sets up the platform's client
            // from it.
            instance = Instance;
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public string GetUserImageUrl()
        {
            return user.authenticated ? "http://lh3.googleusercontent.com/-player/s96-ns/" + Uri.EscapeDataString(user.userName) + ".png" : null;
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            // The progress is stored as given, even when nobody is signed in, and the callback
            // then answers false; the real platform reveals an achievement at 0, unlocks it at 100
            // and converts a percentage to steps for incremental achievements.
            achievements[achievementID] = progress;
            Debug.Log("[PlayGames] achievement " + achievementID + " " + progress + "%");
            callback(user.authenticated);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            int total;
            increments.TryGetValue(achievementID, out total);
            increments[achievementID] = total + steps;
            Debug.Log("[PlayGames] achievement " + achievementID + " +" + steps + " = " + (total + steps));
            callback(user.authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            Debug.Log("[PlayGames] score " + score + " on " + board);
            callback(user.authenticated);
        }

        public void ShowAchievementsUI()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, double> a in achievements)
                lines.Add(a.Key + " " + a.Value + "%");
            foreach (KeyValuePair<string, int> a in increments)
                lines.Add(a.Key + " +" + a.Value);
            Debug.Log("[PlayGames] achievements: " + (lines.Count == 0 ? "none" : string.Join(", ", lines)));
        }

        public void ShowLeaderboardUI()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, long> s in scores)
                lines.Add(s.Key + " " + s.Value);
            Debug.Log("[PlayGames] leaderboards: " + (lines.Count == 0 ? "none" : string.Join(", ", lines)));
        }

        public void SignOut()
        {
            user.authenticated = false;
            Debug.Log("[PlayGames] signed out");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
        SuccessCached = -1,
        Success = 0,
        SignInRequired = 4
    }

    public enum ResponseStatus
    {
        Success = 1
    }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }

    // No play history is kept by the stand-in, so there is no last-played day.
    public class PlayerStats
    {
        public int DaysSinceLastPlayed
        {
            get { return -1; }
        }

        public bool HasDaysSinceLastPlayed()
        {
            return false;
        }
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    public class TurnBasedMatch
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    internal class PlatformConfiguration
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class GoogleApiClient
    {
    }

    public class PendingResult<R>
    {
    }

    public class Status
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
