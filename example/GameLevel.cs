/*
 * Start registers Build under "Game" in Engine.Levels, so Application.LoadLevelAdditive("Game")
 * runs it, then makes the camera and the LevelLoader set to that level. Build places the scene
 * objects, makes templates with Engine.Prefab for the hero, spawner, cover, HUDs and blocks, and
 * hands them to the components that use them.
 */
using UnityEngine;

/// <summary>
/// The program's beginning and its level "Game", built in code: no scene files, and the art is
/// blank named textures. Camera at (0, 0, -10): screen point (x, y) is world (x - 400, y - 300).
/// </summary>
public static class GameLevel
{
    /// <summary>
    /// A camera and a LevelLoader that brings up the level "Game".
    /// </summary>
    public static void Start()
    {
        // Registered before the LevelLoader exists; without this entry LoadLevelAdditive("Game")
        // would only print the level name.
        Engine.Levels["Game"] = Build;
        // The ray from ScreenPointToRay starts at z -10 and runs along +Z, so it reaches every
        // collider box placed at z 0 here.
        Make("Main Camera", 0, 0, 1).AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        LevelLoader loader = Make("LevelLoader", 0, 0, 1).AddComponent<LevelLoader>();
        loader.LevelToLoad = "Game";
        loader.LoadingTexture = new Texture("Loading");
    }

    /// <summary>
    /// SetParent keeps the world position, so setting position afterwards makes x and y world
    /// values even for children; height is 0.75 of size, so 80 gives an 80 x 60 box.
    /// </summary>
    static GameObject Make(string name, float x, float y, float size, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent == null ? null : parent.transform);
        go.transform.position = new Vector3(x, y, 0);
        go.transform.localScale = new Vector3(size, size * 0.75f, 1);
        return go;
    }

    /// <summary>
    /// Screen (700, 500) lands at world (300, 200); the Collider lets Physics.Raycast hit taps
    /// within 40 px sideways and 30 px vertically of that point.
    /// </summary>
    static GameObject Button(string name, float screenX, float screenY)
    {
        GameObject go = Make(name, screenX - 400, screenY - 300, 80);
        go.AddComponent<Collider>();
        return go;
    }

    static void Build()
    {
        Make("IntroRuneText", -300, 250, 1).AddComponent<TextMesh>();
        GameObject audio = Make("AUDIO", 0, 0, 1);
        Make("Music_DarkG", 0, 0, 1, audio).AddComponent<AudioSource>();
        GameObject sfx = Make("Sfx_Rune", 0, 0, 1, audio);
        sfx.AddComponent<AudioSource>();
        sfx.AddComponent<PitchRandomizer>().PitchMax = 2;
        Make("TutoScreen", 0, 0, 600).AddComponent<Renderer>().enabled = false;
        Button("IntroStartArrow", 400, 300);
        Button("TutorialIcon", 700, 500);

        // Prefabs stay out of the scene, so their components get no Awake or Update here;
        // Instantiate later copies them with these public field values.
        GameObject hero = Engine.Prefab("Hero");
        hero.transform.localScale = new Vector3(64, 64, 1);
        HeroWeaponDef weapons = hero.AddComponent<HeroWeaponDef>();
        weapons.Weapon = new string[] { "Sword", "Axe", "Spear" };
        weapons.Elements = new string[] { "Fire", "Ice", "Storm" };
        weapons.Particles = new string[] { "Spark", "Glow", "Trail", "Burst" };
        hero.AddComponent<LookCamera>().SpriteManagerName = "HeroSprites";
        // Its name is the string given to LookCamera.SpriteManagerName just above.
        SpriteManager sprites = Make("HeroSprites", 0, 0, 1).AddComponent<SpriteManager>();
        // With 4 x 3 cells SpriteManager gives three animations of four frames, each cell 0.25 x
        // 1/3 of the sheet; row 0, frame 1 starts at UV (0.25, 0.67).
        sprites.Columns = 4;
        sprites.Rows = 3;
        GameObject bonusSpawner = Engine.Prefab("BonusSpawner");
        SpawnBonus spawn = bonusSpawner.AddComponent<SpawnBonus>();
        spawn.Bonus = Engine.Prefab("Bonus");
        spawn.TimeMin = 2;
        spawn.TimeMax = 4;
        GameObject cover = Engine.Prefab("GameStartHideScreen");
        cover.AddComponent<Renderer>();

        // GameLoop.Start, sent at a later frame, looks up IntroGs on this same object, so all
        // three states must stay together here.
        GameObject loop = Make("GameLoop", 0, 0, 1);
        loop.AddComponent<GameLoop>();
        loop.AddComponent<IntroGs>().HUD = Engine.Prefab("IntroHUD");
        PlayGs play = loop.AddComponent<PlayGs>();
        play.Hero = hero;
        play.HUD = Engine.Prefab("HUD");
        play.BonusSpawner = bonusSpawner;
        play.GameStartHideScreen = cover;

        SbSocial social = Make("SbSocial", 0, 0, 1).AddComponent<SbSocial>();
        social.ConnectingTexGooglePlay = new Texture("GooglePlayConnecting");
        social.ActivateWhenConnecting = Make("ConnectingIcon", -360, 260, 40);
        Button("LeaderboardsButton", 100, 500).AddComponent<SocialButton>().Action = SocialButton.ActionType.ShowLeaderboards;
        Button("AchievementsButton", 250, 500).AddComponent<SocialButton>().Action = SocialButton.ActionType.ShowAchievements;
        PromoButton promo = Button("PromoButton", 100, 100).AddComponent<PromoButton>();
        promo.Identifier = "Promo";
        promo.Url = "https://example.com/promo";
        promo.ResetAfterDays = 7;
        PromoButtonFacebook promoFacebook = Button("PromoButtonFacebook", 250, 100).AddComponent<PromoButtonFacebook>();
        promoFacebook.Identifier = "PromoFacebook";
        promoFacebook.FacebookPageName = "examplegame";
        Button("OpenUrlButton", 550, 100).AddComponent<OpenUrlButton>().Url = "https://example.com";
        GameObject facebook = Button("OpenFacebookButton", 700, 100);
        facebook.AddComponent<OpenFacebookButton>().PageName = "examplegame";
        facebook.AddComponent<PlatformSelector>();

        Map map = Make("Map", 0, -100, 1).AddComponent<Map>();
        map.CurrentPos = Make("Marker", -200, -100, 10, map.gameObject);
        map.PosText = Make("MapText", -200, -100, 1, map.gameObject).AddComponent<TextMesh>();
        map.TextOffset = -1;
        Make("0", -200, -100, 1, map.gameObject);
        Make("500", 0, -100, 1, map.gameObject);
        Make("1000", 200, -100, 1, map.gameObject);

        GameObject bloc = Engine.Prefab("Bloc");
        bloc.AddComponent<Renderer>();
        bloc.AddComponent<ScrollingUVs>();
        GameObject blocEnnemy = Engine.Prefab("BlocEnnemy");
        Make("Ennemy", 0, 0, 1, blocEnnemy).AddComponent<Ennemy>();
        Make("Scroller", 0, 0, 1).AddComponent<Scroller>().Blocs = new GameObject[] { bloc, blocEnnemy };
    }
}
