// Stand-in for the Google Play Games plugin, not the plugin itself: a local sign-in that answers at
// once, and requests that are printed instead of shown or sent. Only the members SbSocial calls.
using System;

public static class GPGManager
{
    public static event Action<string> authenticationSucceededEvent;
    public static event Action<string> authenticationFailedEvent;

    internal static void Raise(bool succeeded, string playerId)
    {
        Action<string> handler = succeeded ? authenticationSucceededEvent : authenticationFailedEvent;
        if (handler != null)
        {
            handler(playerId);
        }
    }

    internal static void Clear()
    {
        authenticationSucceededEvent = null;
        authenticationFailedEvent = null;
    }
}

public static class PlayGameServices
{
    /// <summary>
    /// Set by tests only: while true, authenticate refuses the sign-in.
    /// </summary>
    public static bool RefuseSignIn;

    static bool msSignedIn;

    /// <summary>
    /// Set by tests only: signs out and drops the event handlers of earlier scenes.
    /// </summary>
    public static void Reset()
    {
        msSignedIn = false;
        RefuseSignIn = false;
        GPGManager.Clear();
    }

    public static void enableDebugLog(bool enabled)
    {
    }

    public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
    {
    }

    public static void authenticate()
    {
        msSignedIn = !RefuseSignIn;
        Console.WriteLine(msSignedIn ? "PlayGames: signed in local player" : "PlayGames: sign-in refused");
        GPGManager.Raise(msSignedIn, "local");
    }

    public static bool isSignedIn()
    {
        return msSignedIn;
    }

    public static void showLeaderboards()
    {
        Console.WriteLine("PlayGames: showLeaderboards");
    }

    public static void showAchievements()
    {
        Console.WriteLine("PlayGames: showAchievements");
    }

    public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
    {
        Console.WriteLine("PlayGames: unlockAchievement " + achievementId);
    }

    public static void submitScore(string leaderboardId, long score)
    {
        Console.WriteLine("PlayGames: submitScore " + leaderboardId + " " + score);
    }
}
