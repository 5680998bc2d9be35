/*
 * Drives the game's scripts through a scripted engine. Each test starts the level, steps frames or
 * seconds, injects clicks and touches, and then checks scene objects, component state,
 * PlayerPrefs-driven values and console lines. The scene, input, PlayerPrefs, static Stats flags
 * and Console are process-wide, so the constructor resets all of them before every test. Parallel
 * runs are switched off so that no two tests share that state at once.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the scripts on the stand-in engine, mostly in the start's level "Game". The engine's scene,
/// input and PlayerPrefs are global: each test starts from an empty scene, cleared PlayerPrefs, a
/// signed-out service and a captured console.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Receives everything the scripts write to Console. xUnit builds a new instance for each test,
    /// so each test reads only its own output.
    /// </summary>
    StringWriter mOutput = new StringWriter();

    /// <summary>
    /// Runs before every test. Stats.Paused and Stats.MusicSeek are static, so a test that changes
    /// them would otherwise leak its values into the next one.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        PlayGameServices.Reset();
        Stats.Paused = false;
        Stats.MusicSeek = 0;
        // Redirects the process-wide Console to this test's writer so that Printed and the
        // Contains checks can read script output.
        Console.SetOut(mOutput);
    }

    /// <summary>
    /// The program's beginning: the level loads in frame 2 and its scripts start in frame 3.
    /// </summary>
    static void Load(int frames = 3)
    {
        GameLevel.Start();
        Frames(frames);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; ++i)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// One frame follows the click so the scripts' update for that frame sees it; a second Tap then
    /// lands in a later frame.
    /// </summary>
    static void Tap(float x, float y)
    {
        Input.Click(x, y);
        Engine.Frame();
    }

    static int Count(string name)
    {
        // Matches the full name exactly. Objects made from a prefab carry the "(Clone)" suffix, so
        // "Hero" alone would not match them.
        return Engine.Scene.Count(go => go.name == name);
    }

    int Printed(string line)
    {
        // Counts whole lines equal to the argument, so a line that only contains the text is not
        // counted.
        return mOutput.ToString().Split(Environment.NewLine).Count(l => l == line);
    }

    [Fact]
    public void TitleShowsRunesAndSeeksMusic()
    {
        PlayerPrefs.SetInt("RuneCount", 42);
        Stats.MusicSeek = 12;
        Load();

        Assert.Equal(1, Count("IntroHUD(Clone)"));
        Assert.Equal("42", GameObject.Find("IntroRuneText").GetComponent<TextMesh>().text);
        // The title state must start the music at the stored seek position, 12 seconds in this
        // case.
        Assert.Equal(12, GameObject.Find("AUDIO/Music_DarkG").GetComponent<AudioSource>().time);
    }

    [Fact]
    public void TitleTapsShowTutorialThenStartPlay()
    {
        Load();
        Renderer tuto = GameObject.Find("TutoScreen").GetComponent<Renderer>();

        // The first tap at (700, 500) opens the tutorial. The next tap only closes it, and only a
        // third tap starts play and removes the title HUD.
        Tap(700, 500);
        Assert.True(tuto.enabled);
        Tap(400, 300);
        Assert.False(tuto.enabled);
        Assert.Equal(0, Count("Hero(Clone)"));
        Tap(400, 300);
        Assert.Equal(1, Count("Hero(Clone)"));
        Assert.Equal(0, Count("IntroHUD(Clone)"));
    }

    [Fact]
    public void PlayStateSpawnsHidesCoverAndEnds()
    {
        Load();
        Tap(400, 300);
        string[] spawned = { "Hero(Clone)", "HUD(Clone)", "BonusSpawner(Clone)" };
        Assert.All(spawned, name => Assert.Equal(1, Count(name)));
        // The start cover is spawned together with the play objects, and Frames(61) must be enough
        // for it to remove itself.
        Assert.Equal(1, Count("GameStartHideScreen(Clone)"));

        Frames(61);
        Assert.Equal(0, Count("GameStartHideScreen(Clone)"));

        // Leaving play for the intro state must destroy each object that play spawned.
        GameLoop.Instance.ChangeState(GameLoop.Instance.GetComponent<IntroGs>());
        Assert.All(spawned, name => Assert.Equal(0, Count(name)));
    }

    [Fact]
    public void GameWinClearsTheRunAndEveryEnnemy()
    {
        Load();
        Tap(400, 300);
        // Enemies are made directly, not by the spawner, so GameWin has to find them through their
        // Ennemy and EnnemyBoss components.
        new GameObject("Ennemy").AddComponent<Ennemy>();
        new GameObject("Boss").AddComponent<EnnemyBoss>();

        PlayGs.Instance.GameWin();

        Assert.Equal(0, Count("Hero(Clone)") + Count("HUD(Clone)") + Count("BonusSpawner(Clone)"));
        // Clearing the run must also unregister the hero's sprite from the HeroSprites manager.
        Assert.Empty(GameObject.Find("HeroSprites").GetComponent<SpriteManager>().Sprites);
        Assert.Equal(0, Count("Ennemy") + Count("Boss"));
    }

    [Fact]
    public void PlaySubmitsBestDistanceEveryFiveSecondsOnlyWhenSignedIn()
    {
        PlayerPrefs.SetFloat("MaxDistance", 321);
        PlayGameServices.RefuseSignIn = true;
        Load();
        Tap(400, 300);
        // Running just past 5 seconds while sign-in is refused gives the five-second submit one
        // chance, and nothing may be printed.
        Engine.Run(5.1f);
        Assert.Equal(0, Printed("PlayGames: submitScore leaderboard_distance 321"));

        PlayGameServices.RefuseSignIn = false;
        PlayGameServices.authenticate();
        // After sign-in, the next 5 seconds must give exactly one submission of the stored best
        // distance.
        Engine.Run(5);
        Assert.Equal(1, Printed("PlayGames: submitScore leaderboard_distance 321"));
    }

    [Fact]
    public void HeroWeaponSheetsFollowTheLevel()
    {
        Load();
        Tap(400, 300);
        HeroWeaponDef hero = HeroWeaponDef.Instance;
        Assert.Equal("Hero(Clone)", hero.name);

        // Each row holds the level followed by four sheet names joined by spaces. An empty name
        // leaves an extra space, so level 1, with only a hero sheet, ends in three spaces.
        string[] expected =
        {
            "1 Hero_Sword   ",
            "2 Hero_Sword Weapon_Sword  ",
            "3 Hero_Sword Weapon_Sword Element_Sword_Fire ",
            "4 Hero_Sword Weapon_Sword Element_Sword_Fire Particle_Fire_Glow",
            "7 Hero_Sword Weapon_Sword Element_Sword_Ice ",
            "15 Hero_Axe   ",
        };
        foreach (string row in expected)
        {
            // The level is taken from the row itself so that a row and the level it checks cannot
            // drift apart.
            int level = int.Parse(row.Split(' ')[0]);
            Assert.Equal(row, string.Join(" ", level, hero.GetHeroSpriteSheet(level), hero.GetWeaponSpriteSheet(level), hero.GetElementSpriteSheet(level), hero.GetParticleEffect(level)));
        }
        Assert.Equal(42, hero.GetMaxLevel());
    }

    [Fact]
    public void LookCameraSpriteFollowsMovesAndIsFreed()
    {
        Load();
        Tap(400, 300);
        GameObject hero = GameObject.Find("Hero(Clone)");
        LookCamera look = hero.GetComponent<LookCamera>();
        SpriteManager heroSprites = GameObject.Find("HeroSprites").GetComponent<SpriteManager>();
        SpriteManager other = new GameObject("OtherSprites").AddComponent<SpriteManager>();
        Assert.Equal(new[] { look.Sprite }, heroSprites.Sprites);
        Assert.Equal(3, look.Sprite.Animations.Count);
        // The second frame of the first animation is expected at UV (0.25, 1 - 1/3), which is
        // about (0.25, 0.667).
        Assert.Equal(new Vector2(0.25f, 1 - 1f / 3), look.Sprite.Animations[0][1]);

        hero.transform.position = new Vector3(10, 20, 0);
        Engine.Frame();
        // After one frame the first corner follows the hero with a fixed offset of -32 on both
        // axes: 10 - 32 = -22 and 20 - 32 = -12.
        Assert.Equal(new Vector3(-22, -12, 0), look.Sprite.Corners[0]);

        // Reloading moves the sprite's registration: the old manager must end up empty and the new
        // one must hold only the returned sprite.
        Sprite moved = look.ReloadSprite("OtherSprites");
        Assert.Empty(heroSprites.Sprites);
        Assert.Equal(new[] { moved }, other.Sprites);
        // Deactivating the hero unregisters the sprite, and reactivating it registers the sprite
        // once. The same must hold when a parent is toggled instead of the hero.
        hero.SetActive(false);
        Assert.Empty(other.Sprites);
        hero.SetActive(true);
        Assert.Single(other.Sprites);
        GameObject parent = new GameObject("Parent");
        hero.transform.SetParent(parent.transform);
        parent.SetActive(false);
        parent.SetActive(true);
        Assert.Equal(new[] { look.Sprite }, other.Sprites);

        // A manager name that does not exist is reported on the console instead of throwing.
        look.ReloadSprite("Missing");
        Assert.Contains("Error: SpriteManager 'Missing' cannot be found", mOutput.ToString());
    }

    [Fact]
    public void MapMarksTheLargestReachedMilestone()
    {
        PlayerPrefs.SetFloat("MaxDistance", 750);
        Load();
        GameObject map = GameObject.Find("Map");
        // With 750 stored, the marker sits on the largest milestone reached, and the text shows
        // the stored distance in metres.
        Assert.Equal(new Vector3(0, -100, 0), GameObject.Find("Map/Marker").transform.position);
        Assert.Equal("750 m", GameObject.Find("MapText").GetComponent<TextMesh>().text);

        // A second child named "500" ties with the reached milestone, and the test expects the
        // marker to move to this new child.
        GameObject same = new GameObject("500");
        same.transform.position = new Vector3(100, -100, 0);
        same.transform.SetParent(map.transform);
        Engine.Frame();
        Assert.Equal(new Vector3(100, -100, 0), GameObject.Find("Map/Marker").transform.position);

        // A child whose name is not a number makes parsing fail, and the resulting FormatException
        // must appear in the output.
        new GameObject("Start").transform.SetParent(map.transform);
        Engine.Frame();
        Assert.Contains("Error: FormatException", mOutput.ToString());
    }

    [Fact]
    public void ScrollerPlacesReplacesAndPausesBlocks()
    {
        Stats.Paused = true;
        Load();
        // Collects only top-level objects whose path starts with "Bloc", sorted by z, so nested
        // parts of a block are not counted.
        Func<float[]> blocks = () => Engine.Scene.Where(go => go.path.StartsWith("Bloc") && !go.path.Contains('/')).Select(go => go.transform.position.z).OrderBy(z => z).ToArray();
        Engine.Run(1);
        // While paused, the three blocks keep their starting z values, 55 apart.
        Assert.Equal(new float[] { -110, -55, 0 }, blocks());

        Stats.Paused = false;
        // After 11.1 seconds unpaused there are still three blocks, each 0.5 further on than at
        // the start (-110 to -109.5), so blocks are replaced rather than added.
        Engine.Run(11.1f);
        float[] z = blocks();
        Assert.Equal(3, z.Length);
        Assert.Equal(-109.5, z[0], 2);
        Assert.Equal(-54.5, z[1], 2);
        Assert.Equal(0.5, z[2], 2);
    }

    [Fact]
    public void ScrollingUVsGrowWithTimeUnlessPaused()
    {
        GameObject go = new GameObject("Track");
        Renderer renderer = go.AddComponent<Renderer>();
        go.AddComponent<ScrollingUVs>();
        Engine.Run(1);
        // After one second the texture offset has grown by 1. Paused time then adds nothing.
        Assert.Equal(1, renderer.materials[0].GetTextureOffset("_MainTex").x, 3);

        Stats.Paused = true;
        Engine.Run(1);
        Assert.Equal(1, renderer.materials[0].GetTextureOffset("_MainTex").x, 3);
    }

    [Fact]
    public void BonusSpawnsAfterItsDelayUnlessPaused()
    {
        Load();
        Tap(400, 300);
        Stats.Paused = true;
        // Five paused seconds must spawn no bonus, and 4.1 unpaused seconds must spawn at least
        // one.
        Engine.Run(5);
        Assert.Equal(0, Count("Bonus(Clone)"));

        Stats.Paused = false;
        Engine.Run(4.1f);
        Assert.True(Count("Bonus(Clone)") >= 1);
    }

    [Fact]
    public void LinkButtonsOpenOnlyOnTheirOwnClickOrTouch()
    {
        Load();
        Tap(550, 100);
        Tap(700, 100);
        Assert.Equal(1, Printed("OpenURL https://example.com"));
        Assert.Equal(1, Printed("OpenURL https://www.facebook.com/examplegame"));

        // This first tap misses the buttons. The object with a collider placed in front at z -5
        // must then take the next tap instead of the button.
        Tap(550, 200);
        GameObject front = new GameObject("Front");
        front.transform.position = new Vector3(150, -200, -5);
        front.transform.localScale = new Vector3(10, 10, 1);
        front.AddComponent<Collider>();
        Tap(550, 100);
        UnityEngine.Object.Destroy(front);
        // While a touch is held elsewhere, a click on the button does not count. A touch on the
        // button does open it.
        Input.TouchAt(400, 50);
        Tap(550, 100);
        Assert.Equal(1, Printed("OpenURL https://example.com"));

        Input.TouchAt(550, 100);
        Engine.Frame();
        Assert.Equal(2, Printed("OpenURL https://example.com"));
    }

    /// <summary>
    /// Builds the level anew, as a later start, setting the promo buttons' ResetAfterDays first.
    /// </summary>
    static void Restart(int days)
    {
        Engine.Reset();
        Load(2);
        GameObject.Find("PromoButton").GetComponent<PromoButton>().ResetAfterDays = days;
        GameObject.Find("PromoButtonFacebook").GetComponent<PromoButtonFacebook>().ResetAfterDays = days;
        Engine.Frame();
    }

    [Fact]
    public void PromoButtonsGrantRunesAndHideForTheirDays()
    {
        Load();
        Tap(100, 100);
        Tap(250, 100);
        Assert.Equal(1, Printed("OpenURL https://example.com/promo"));
        Assert.Equal(1, Printed("OpenURL http://www.facebook.com/examplegame"));
        Assert.Equal(500, Stats.RuneCount);
        Assert.Null(GameObject.Find("PromoButton"));
        Assert.Null(GameObject.Find("PromoButtonFacebook"));

        // Uses the same day number the stored values are compared with. A case is hidden when the
        // click is too recent: ResetAfterDays 0 still hides a click made 100 days ago, and 7 days
        // hides a click made 6 days ago but not one made 8 days ago.
        int today = DateTime.Now.Year * 365 + DateTime.Now.DayOfYear;
        foreach ((int days, int clickedAgo, bool shown) in new[] { (0, 100, false), (7, 6, false), (7, 8, true) })
        {
            PlayerPrefs.SetInt("PromoButton.Days.Promo", today - clickedAgo);
            PlayerPrefs.SetInt("PromoButton.Days.PromoFacebook", today - clickedAgo);
            Restart(days);
            Assert.Equal(shown, GameObject.Find("PromoButton") != null);
            Assert.Equal(shown, GameObject.Find("PromoButtonFacebook") != null);
        }

        // With -1 days, the run is expected to total 1250 runes. The plain promo button stays
        // shown, the Facebook one hides for this run and returns after the next restart.
        Restart(-1);
        Tap(100, 100);
        Tap(100, 100);
        Tap(250, 100);
        Assert.Equal(1250, Stats.RuneCount);
        Assert.NotNull(GameObject.Find("PromoButton"));
        Assert.Null(GameObject.Find("PromoButtonFacebook"));
        Restart(-1);
        Assert.NotNull(GameObject.Find("PromoButtonFacebook"));
    }

    [Fact]
    public void SocialQueuesCallsUntilSignInAndReachesTheService()
    {
        bool shownWhileSigningIn = false;
        // Records whether the connecting icon is on screen at the moment sign-in fails, which is
        // before the icon is removed.
        GPGManager.authenticationFailedEvent += id => shownWhileSigningIn = GameObject.Find("ConnectingIcon") != null;
        PlayGameServices.RefuseSignIn = true;
        Load();
        Tap(100, 500);
        Assert.True(shownWhileSigningIn);
        Assert.Null(GameObject.Find("ConnectingIcon"));
        Assert.Equal(0, Printed("PlayGames: showLeaderboards"));

        PlayGameServices.RefuseSignIn = false;
        // The leaderboard call queued during the refused sign-in must run once the later sign-in
        // succeeds, before the achievements call and only once.
        Tap(250, 500);
        string output = mOutput.ToString();
        Assert.True(output.IndexOf("PlayGames: showLeaderboards") < output.IndexOf("PlayGames: showAchievements"));
        Assert.Equal(1, Printed("PlayGames: showLeaderboards"));

        // Progress of 1 out of 2 must not unlock, progress of 100 must unlock, and a direct unlock
        // and a score submission reach the service at once.
        SbSocial.ProgressAchievement(new SbSocial.CrossId("half", "half"), 1, 2);
        SbSocial.ProgressAchievement(new SbSocial.CrossId("full", "full"), 100);
        SbSocial.UnlockAchievement(new SbSocial.CrossId("won", "won"));
        SbSocial.SubmitScore(new SbSocial.CrossId("board", "board"), 7);
        Assert.Equal(0, Printed("PlayGames: unlockAchievement half"));
        Assert.Equal(1, Printed("PlayGames: unlockAchievement full"));
        Assert.Equal(1, Printed("PlayGames: unlockAchievement won"));
        Assert.Equal(1, Printed("PlayGames: submitScore board 7"));
    }

    [Fact]
    public void LevelLoaderLoadsOnceAfterFirstGuiAndFadesItsCover()
    {
        GameLevel.Start();
        Engine.Frame();
        // In the first frame nothing is loaded yet and the loading cover is fully opaque. The
        // level loads in the second frame, when the cover starts fading by 1/60.
        Assert.Equal(0, Count("GameLoop"));
        Assert.Equal(1, Engine.Drawn.Single(d => d.texture.name == "Loading").color.a);

        Engine.Frame();
        Assert.Equal(1, Count("GameLoop"));
        Assert.Equal(59 / 60f, Engine.Drawn.Single(d => d.texture.name == "Loading").color.a, 3);

        // After more than a second the cover is gone, and the level is still loaded only once.
        Engine.Run(1.1f);
        Assert.Equal(1, Count("GameLoop"));
        Assert.DoesNotContain(Engine.Drawn, d => d.texture.name == "Loading");
    }

    [Fact]
    public void PitchStaysWithinItsRange()
    {
        Load();
        AudioSource sfx = GameObject.Find("AUDIO/Sfx_Rune").GetComponent<AudioSource>();
        for (int i = 0; i < 60; ++i)
        {
            Engine.Frame();
            // The pitch is checked after every one of 60 frames, so a single frame outside 0.01 to
            // 2 fails the test.
            Assert.InRange(sfx.pitch, 0.01f, 2);
        }
    }

    [Fact]
    public void PlatformSelectorTakesActiveOnAndroid()
    {
        // With two frames the selector has not started yet. Setting ActiveOnAndroid to false
        // before its start must remove the button from what Find returns.
        Load(2);
        GameObject.Find("OpenFacebookButton").GetComponent<PlatformSelector>().ActiveOnAndroid = false;
        Engine.Frame();
        Assert.Null(GameObject.Find("OpenFacebookButton"));
    }
}
