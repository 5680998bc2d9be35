/*
 * Game state for one run. BeginGs records itself as Instance and spawns the hero, the bonus
 * spawner, the HUD and a start cover screen from their prefabs. UpdateGs removes the cover once
 * its timer runs out and pushes social updates every five seconds. GameWin and EndGs tear
 * everything down. The Kill methods check for null first, so calling them again after the objects
 * are gone does nothing.
 */
using UnityEngine;

public class PlayGs : GameState
{
    public static PlayGs Instance;

    public Texture BackgroundTex;
    public Rect BackgroundRc = new Rect(0, 0, 64, 64);

    public Rect KilledEnnemiesRc = new Rect(0, 0, 64, 64);
    public Rect ComboHitRc = new Rect(0, 0, 64, 64);
    public Rect DistanceRc = new Rect(0, 0, 64, 64);

    public GameObject Hero;
    public GameObject HUD;
    public GameObject BonusSpawner;
    public GameObject GameStartHideScreen;
    public float GameStartHideScreenDuration = 1.0f;

    GameObject mHero;
    GameObject mHUD;
    GameObject mBonusSpawner;
    GameObject mGameStartHideScreen;
    float mGameStartHideScreenDuration = 0;
    float mSendAcchievements = 0f;

    /// <summary>
    /// Sends social data first, then clears the hero, the HUD, the spawner and every enemy; it does
    /// not change the game state itself.
    /// </summary>
    public void GameWin()
    {
        DarkSocial.UpdateSocialIfConnected();
        
        KillHud();
        KillHero();
        KillBonusSpawner();
        
        Ennemy.KillAll();
        EnnemyBoss.DestroyAllNow();
    }

    public void KillHud()
    {
        if (mHUD != null)
        {
            // Paired with Stats.OnHudCreated in BeginGs and called before the HUD is destroyed.
            Stats.OnHudDestroying();
            Destroy(mHUD);
            mHUD = null;
        }
    }

    public void KillHero()
    {
        if (mHero != null)
        {
            Destroy(mHero);
            mHero = null;
        }
    }

    public void KillBonusSpawner()
    {
        if (mBonusSpawner != null)
        {
            Destroy(mBonusSpawner);
            mBonusSpawner = null;
        }
    }

    //this is where we can do some initialisations
    override public void BeginGs()
    {
        Instance = this;

        if (Hero != null)
        {
            mHero = Instantiate(Hero) as GameObject;
        }

        if (BonusSpawner != null)
        {
            mBonusSpawner = Instantiate(BonusSpawner) as GameObject;
        }

        if (HUD != null)
        {
            mHUD = Instantiate(HUD) as GameObject;
            Stats.OnHudCreated();
        }

        if (GameStartHideScreen != null)
        {
            mGameStartHideScreen = Instantiate(GameStartHideScreen) as GameObject;
            // Copying the duration starts the countdown that UpdateGs runs down.
            mGameStartHideScreenDuration = GameStartHideScreenDuration;
        }

        mSendAcchievements = 0;
    }

    override public void UpdateGs()
    {
        if (mGameStartHideScreenDuration > 0)
        {
            mGameStartHideScreenDuration -= Time.deltaTime;
            // Destroy runs on the frame the timer drops below zero; after that the outer check
            // stops the countdown.
            if (mGameStartHideScreenDuration < 0)
            {
                Destroy(mGameStartHideScreen);
                mGameStartHideScreen = null;
            }
        }

        mSendAcchievements += Time.deltaTime;
        // Counts scaled game time, so DarkSocial is updated about every five seconds; the counter
        // restarts from 0 and drops the overshoot.
        if (mSendAcchievements > 5.0f)
        {
            DarkSocial.UpdateSocialIfConnected();
            mSendAcchievements = 0;
        }
    }

    override public void DrawGs()
    {
    }

    //this is where we can do some clean operations before leaving the state
    override public void EndGs()
    {
        KillHero();
        KillHud();
        KillBonusSpawner();

        if (mGameStartHideScreen != null)
        {
            Destroy(mGameStartHideScreen);
            mGameStartHideScreen = null;
        }
    }
}
