/*
 * Clicking or tapping this object opens the Google Play leaderboards or achievements screen,
 * chosen by Action, through SbSocial, which signs the player in first when needed.
 */
using UnityEngine;

public class SocialButton : MonoBehaviour
{
    public ActionType Action;

    public enum ActionType
    {
        ShowLeaderboards,
        ShowAchievements,
    };

    void Start()
    {
    }

    void Update()
    {
        if (MouseUtils.CheckClick(gameObject))
        {
            switch(Action)
            {
                case ActionType.ShowLeaderboards:
                    SbSocial.ShowLeaderboards();
                    break;

                case ActionType.ShowAchievements:
                    SbSocial.ShowAchievements();
                    break;
            }
        }
    }
}
