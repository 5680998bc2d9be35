using UnityEngine;

/// <summary>
/// Pushes the player's progress to Google Play when already signed in.
/// </summary>
public static class DarkSocial
{
    static SbSocial.CrossId msDistanceLeaderboard = new SbSocial.CrossId("leaderboard_distance", "leaderboard_distance");

    public static void UpdateSocialIfConnected()
    {
        if (SbSocial.IsSignedIn())
        {
            SbSocial.SubmitScore(msDistanceLeaderboard, (int)Stats.MaxDistance);
        }
    }
}
