// Plain stand-in for Google Play Games, a sign-in service: PlayGamesPlatform is the local platform
// of the Social stand-in (its user signs in without credentials). The BasicApi, PInvoke and Gms
// types are names only, for the interfaces in src/ that name them; nothing calls them.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        public static bool DebugLogEnabled;

        public string DefaultLeaderboardForUI { get; private set; }

        public static PlayGamesPlatform Activate()
        {
            var platform = new PlayGamesPlatform();
            Social.Active = platform;
            return platform;
        }

        public void SetDefaultLeaderboardForUI(string leaderboardId)
        {
            DefaultLeaderboardForUI = leaderboardId;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
    }

    public enum CommonStatusCodes
    {
        Success,
    }

    public class PlayerStats
    {
    }

    public enum Gravity
    {
        TOP,
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
