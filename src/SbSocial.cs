/*
 * Static front end to PlayGameServices for sign-in, leaderboards and achievements. Each public
 * call wraps its request in a CallItem whose Function runs at once when the player is signed in.
 * Otherwise the item is queued in mCallList, a connecting indicator is shown and authentication
 * starts. The GPGManager authentication events then hide the indicator. On success they replay and
 * clear the queue; on failure the queue is kept for the next success.
 */
using UnityEngine;
using System.Collections.Generic;

public class SbSocial : MonoBehaviour
{
    public GameObject ActivateWhenConnecting;
    public Texture ConnectingTexGooglePlay;
    public Texture ConnectingTexGameCenter;
    public bool TryToConnectOnStart = true;

    bool mConnectingIcon = false;

    #region Cross Id
    /// <summary>
    /// Holds the Google Play and Game Center ids of one leaderboard or achievement; the handlers
    /// here read only GooglePlayId.
    /// </summary>
    public class CrossId
    {
        public CrossId(string googleId, string appleId)
        {
            mGooglePlayId = googleId;
            mGameCenterId = appleId;
        }

        private string mGooglePlayId;
        private string mGameCenterId;

        public string GooglePlayId { get { return mGooglePlayId; } }
        public string GameCenterId { get { return mGameCenterId; } }
    }
    #endregion Cross Id


    #region CallItem
    /// <summary>
    /// One request: Function is called with the item itself and reads whichever fields the public
    /// call filled in.
    /// </summary>
    class CallItem
    {
        public SocialCallbackFx Function;
        public int Score;
        public int Progress;
        public CrossId Leaderboard;
        public CrossId Achievement;

        public CallItem()
        {

        }
        public CallItem(SocialCallbackFx fx)
        {
            Function = fx;
        }
    }
    #endregion CallItem


    private List<CallItem> mCallList = new List<CallItem>();
    /// <summary>
    /// Set in Start and cleared in OnDestroy; every public call except IsSignedIn goes through it,
    /// so they work only in between.
    /// </summary>
    private static SbSocial Instance;

    void Start()
    {
        Instance = this;

        PlayGameServices.enableDebugLog(Debug.isDebugBuild);
        PlayGameServices.init("com.example.darkguardian", true, true, true);

        GPGManager.authenticationSucceededEvent += _AuthOkAndroid;
        GPGManager.authenticationFailedEvent += _AuthKoAndroid;

        _IconConnecting(false);

        // msAutoConnectDone is static, so the automatic sign-in on start happens once per run even
        // if this component is created again.
        if (TryToConnectOnStart && !msAutoConnectDone)
        {
                msAutoConnectDone = true;
                _ForceAuth();
        }
    }
    static bool msAutoConnectDone = false;

    void OnDestroy()
    {
        // Queued requests are dropped without running.
        foreach (CallItem call in mCallList)
        {
            call.Function = null;
        }
        mCallList.Clear();
        // Unsubscribing keeps the static GPGManager events from calling into this destroyed
        // component.
        GPGManager.authenticationSucceededEvent -= _AuthOkAndroid;
        GPGManager.authenticationFailedEvent -= _AuthKoAndroid;
        Instance = null;
        mConnectingIcon = false;
    }

    #region Public calls //////////////////////////////
    public static bool IsSignedIn()
    {
        return PlayGameServices.isSignedIn();
    }

    public static void ShowLeaderboards()
    {
        Instance._AuthAndDoSomething(new CallItem(_ShowLb));
    }

    public static void ShowAchievements()
    {
        Instance._AuthAndDoSomething(new CallItem(_ShowAch));
    }

    public static void ProgressAchievement(CrossId achievement, int number, int max)
    {
        // Integer math rounds down: 7 of 9 gives 700 / 9 = 77 percent; max must not be 0.
        ProgressAchievement(achievement, number * 100 / max);
    }

    public static void ProgressAchievement(CrossId achievement, int percent)
    {
        CallItem call = new CallItem(_ProgressAch);
        call.Achievement = achievement;
        call.Progress = percent;
        Instance._AuthAndDoSomething(call);
    }

    public static void UnlockAchievement(CrossId achievement)
    {
        CallItem call = new CallItem(_UnlockAch);
        call.Achievement = achievement;
        Instance._AuthAndDoSomething(call);
    }

    public static void SubmitScore(CrossId leaderBoard, int score)
    {
        CallItem call = new CallItem(_SubScore);
        call.Score = score;
        call.Leaderboard = leaderBoard;
        Instance._AuthAndDoSomething(call);
    }
    #endregion Public calls ///////////////////////////


    #region Unity tools ///////////////////////////////
    void _IconConnecting(bool on)
    {
        mConnectingIcon = on;
        if (ActivateWhenConnecting != null)
        {
            ActivateWhenConnecting.SetActive(on);
        }
    }

    void OnGUI()
    {
        Texture tex = ConnectingTexGooglePlay;
        if (mConnectingIcon && tex != null)
        {
            // A square one tenth of the screen height, at the top-left; only the Google Play
            // texture is drawn.
            GUI.DrawTexture(new Rect(0, 0, Screen.height / 10, Screen.height / 10), tex);
        }
    }
    #endregion // Unity tools /////////////////////////


    #region Private inner stuff ///////////////////////
    void _ForceAuth()
    {
        PlayGameServices.authenticate();
    }

    delegate void SocialCallbackFx(CallItem call);

    void _AuthAndDoSomething(CallItem call)
    {
        if (IsSignedIn())
        {
            call.Function(call);
        }
        else
        {
            // Each call made while signed out adds to the queue and asks for authentication again.
            _IconConnecting(true);
            mCallList.Add(call);
            _ForceAuth();
        }
    }

    static void _ShowLb(CallItem call)
    {
        Debug.Log("showLeaderboards");

        PlayGameServices.showLeaderboards();
    }

    static void _ShowAch(CallItem call)
    {
        Debug.Log("showAchievements");

        PlayGameServices.showAchievements();
    }

    static void _ProgressAch(CallItem call)
    {
        // Google Play takes no percentage: 100 unlocks, anything below is only logged.
        if (call.Progress >= 100)
        {
            _UnlockAch(call);
        }
        else
        {
            Debug.Log(string.Format("Progress achievement {0}: {1}%", call.Achievement.GooglePlayId, call.Progress));
        }
    }

    static void _UnlockAch(CallItem call)
    {
        PlayGameServices.unlockAchievement(call.Achievement.GooglePlayId, true);
        Debug.Log(string.Format("Unlock achievement {0}", call.Achievement.GooglePlayId));
    }

    static void _SubScore(CallItem call)
    {
        Debug.Log(string.Format("Submit {0}: {1}", call.Leaderboard.GooglePlayId, call.Score));
        PlayGameServices.submitScore(call.Leaderboard.GooglePlayId, call.Score);
    }

    void _AuthKoAndroid(string playerid)
    {
        _IconConnecting(false);
    }

    void _AuthOkAndroid(string playerid)
    {
        _IconConnecting(false);
        // Replays the queued requests in the order they were made.
        foreach (CallItem call in mCallList)
        {
            call.Function(call);
        }
        mCallList.Clear();
    }
    #endregion // Private inner stuff ////////////////
}
