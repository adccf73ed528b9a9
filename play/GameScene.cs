// The scene, as the host would load it: the named objects, the prefabs and templates, and the
// numbers the scripts need. Art is a blank placeholder (a SpriteRenderer with no sprite).
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the three scripts that Build wires up, so the caller can drive play through them.
/// Everything else in the scene hangs off their fields.
/// </summary>
public class GameScene
{
    public MyGameManager Manager;
    public PlayerController Player;
    public GUIController Gui;

    /// <summary>
    /// Creates a scene object and places it on its parent's position. The parent setter keeps world
    /// position, so a child made at the origin under a parent at (3,3,0) would otherwise keep a
    /// local offset of (-3,-3,0). An inactive object is switched off only after its SpriteRenderer
    /// is added. A script added to it later gets its Awake only when the object is shown.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true, bool sprite = false)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        if (sprite)
            go.AddComponent<SpriteRenderer>();
        if (!active)
            go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Animated objects get a sprite by default. Pass sprite false for an Animator alone, as the
    /// saw and the Quest banner do.
    /// </summary>
    static GameObject Animated(string name, Transform parent = null, bool active = true, bool sprite = true)
    {
        GameObject go = Make(name, parent, active, sprite);
        go.AddComponent<Animator>();
        return go;
    }

    /// <summary>
    /// The optional text id goes on a LocalizeText beside the Text. AddComponent runs Awake at once
    /// on an active object, so any Awake of LocalizeText runs before m_TextID is set; the id is in
    /// place by Start.
    /// </summary>
    static Text Label(string name, Transform parent, string textId = null)
    {
        GameObject go = Make(name, parent);
        Text text = go.AddComponent<Text>();
        if (textId != null)
            go.AddComponent<LocalizeText>().m_TextID = textId;
        return text;
    }

    /// <summary>
    /// Turns a built object and all its children into an asset. They leave the scene, so Find no
    /// longer sees them and their scripts get no Start or Update; only clones made with Instantiate
    /// take part in play.
    /// </summary>
    static GameObject Prefab(GameObject go) => Engine.MakeAsset(go);

    // A prefab with a blank sprite, an Animator where it plays animations, and its script.
    static GameObject Prefab<T>(string name, bool animated = false, System.Action<T> setup = null) where T : Component, new()
    {
        // Both branches give a SpriteRenderer, because Animated adds one by default.
        GameObject go = animated ? Animated(name) : Make(name, null, true, true);
        T script = go.AddComponent<T>();
        // setup runs while the object is still a scene object, before it becomes an asset, and
        // what it sets on public fields is copied to every clone. The script's Awake has already
        // run on this template, since it was added in the scene.
        setup?.Invoke(script);
        return Prefab(go);
    }

    /// <summary>
    /// Every enemy template shares moveSpeed 4, maxStunBoss1 2 and a BoxCollider2D. Only rangeFind
    /// differs: 4 for enemy to enemy3, 3 for enemy4 and enemy5, 2 for enemy6.
    /// </summary>
    static GameObject Enemy(string name, int rangeFind)
    {
        GameObject go = Animated(name);
        EnemyAStar enemy = go.AddComponent<EnemyAStar>();
        enemy.rangeFind = rangeFind;
        enemy.moveSpeed = 4;
        enemy.maxStunBoss1 = 2;
        go.AddComponent<BoxCollider2D>();
        return Prefab(go);
    }

    /// <summary>
    /// With asset false the object is made inactive and stays in the scene, so its CarController
    /// gets no Awake until shown. With asset true it is active and then becomes a template. The car
    /// and goal label are children, so a clone's car and text fields point at that clone's own
    /// children.
    /// </summary>
    static GameObject Corner(string name, Vector3 position, bool asset)
    {
        GameObject go = Make(name, null, asset);
        go.transform.position = position;
        CarController car = go.AddComponent<CarController>();
        car.car = Animated("car", go.transform);
        car.text = Label("goal", go.transform, "ID_GOAL_0").gameObject;
        return asset ? Prefab(go) : go;
    }

    /// <summary>
    /// The layer starts hidden, so WinLosePanel and the labels under it get their Awake only once
    /// it is shown. Text and shadow carry the same text id.
    /// </summary>
    static GameObject WinLoseLayer(string name, string textId, Transform parent)
    {
        GameObject go = Make(name, parent, false);
        WinLosePanel panel = go.AddComponent<WinLosePanel>();
        panel.image = Make(name + "Image", go.transform, true, true);
        panel.text = Label(name + "Text", go.transform, textId).gameObject;
        panel.textShadow = Label(name + "TextShadow", go.transform, textId).gameObject;
        return go;
    }

    public static GameScene Build()
    {
        // Reset comes first, so a second Build in the same process starts with no objects, scripts
        // or main camera left from the last one.
        Engine.Reset();
        GameScene scene = new GameScene();
        // The scene loads as it was saved: nothing is printed while it is built.
        System.IO.TextWriter output = Engine.Out;
        Engine.Out = System.IO.TextWriter.Null;

        // Its Awake runs here, before any label with a LocalizeText exists.
        GameObject localize = Make("LocalizeManager");
        localize.AddComponent<LocalizeManager>();

        // (3,3) is the centre of the 7 by 7 tiles placed below, which run from 0 to 6 on each
        // axis. This first Camera becomes Camera.main, which Reset cleared.
        GameObject cameraObject = Make("Main Camera");
        cameraObject.transform.position = new Vector3(3, 3, -10);
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CameraController>();

        // The manager, player and canvas scripts get Awake as they are added, before any of their
        // fields below are filled. Their Start comes only with the first frame, after Build has
        // wired everything.
        GameObject gameObject = Make("MyGameManager");
        MyGameManager game = scene.Manager = gameObject.AddComponent<MyGameManager>();
        GameObject playerObject = Make("Player");
        PlayerController player = scene.Player = playerObject.AddComponent<PlayerController>();
        GameObject canvas = Make("Canvas");
        GUIController gui = scene.Gui = canvas.AddComponent<GUIController>();

        // Places forty-nine tiles, each at its own coordinates and named by them; the tile at
        // (2,5) is named "2,5".
        for (int x = 0; x <= 6; x++)
            for (int y = 0; y <= 6; y++)
            {
                GameObject tile = Make(x + "," + y);
                tile.transform.position = new Vector3(x, y, 0);
                tile.AddComponent<MeshRenderer>();
            }

        GameObject sound = Make("SoundManager");
        // The AudioSource comes first, since every SoundManager play call looks it up on this
        // object.
        sound.AddComponent<AudioSource>();
        SoundManager sounds = sound.AddComponent<SoundManager>();
        // Fills each public field declared on SoundManager with a clip named after it, so sfxWin
        // gets a clip named "sfxWin". DeclaredOnly leaves out inherited public fields such as
        // Behaviour.enabled, which could not hold a clip.
        foreach (System.Reflection.FieldInfo f in typeof(SoundManager).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly))
            f.SetValue(sounds, new AudioClip { name = f.Name });

        // The manager's prefabs and enemy templates.
        game.guiController = canvas;
        game.m_Camera = cameraObject;
        game.m_BGGO = Make("Background");
        game.m_Bg7 = Make("Board7", game.m_BGGO.transform);
        game.m_Bg5 = Make("Board5", game.m_BGGO.transform);
        // With m_TiLe 1, C15Controller puts cell x at world x plus spacex, and gridSize 1 leaves
        // its step speed undivided.
        game.gridSize = 1;
        game.m_TiLe = 1;
        game.maxCountMove15 = 2;
        game.Player = playerObject;
        game.m_BlockPrefab = Prefab(Make("b1", null, true, true));
        game.m_Block2Prefab = Prefab(Make("b2", null, true, true));
        game.m_TilePrefab = Prefab(Make("tile", null, true, true));
        game.m_P1Prefab = Prefab(Make("p1", null, true, true));
        game.m_E1Prefab = Prefab<E1Controller>("e1", true, house => house.maxNum = 1);
        // e2 is built by hand because its script needs a child to animate. animObject lies inside
        // the template, so each clone gets its own child; effectPrefab lies outside, so all clones
        // share it.
        GameObject e2 = Make("e2", null, true, true);
        SupportController support = e2.AddComponent<SupportController>();
        support.animObject = Animated("e2Body", e2.transform);
        support.effectPrefab = Prefab(Make("fx_support"));
        support.moveSpeed = 4;
        game.m_E2Prefab = Prefab(e2);
        game.m_E3Prefab = Prefab<E3Controller>("e3", true);
        game.m_E4Prefab = Prefab<DoorController>("e4", true, box => box.maxNum = 2);
        game.m_CXPrefab = Prefab<CXController>("cx");
        game.m_K1Prefab = Prefab<K1Controller>("k1");
        game.m_K2Prefab = Prefab<K2Controller>("k2");
        game.m_T0Prefab = Prefab<CoinController>("t0");
        game.m_StartHeroPrefab = Prefab(Make("start", null, true, true));
        // c151 and c152 carry the same script on separate templates. The axis a clone runs along
        // comes from its id, which neither template sets here.
        game.m_C15Prefab = Prefab<C15Controller>("c151", false, runaway => runaway.moveSpeed = 4);
        game.m_C152Prefab = Prefab<C15Controller>("c152", false, runaway => runaway.moveSpeed = 4);
        game.enemy = Enemy("enemy", 4);
        // m_Enemy1Prefab is the same asset as enemy, not a second template.
        game.m_Enemy1Prefab = game.enemy;
        game.enemy2 = Enemy("enemy2", 4);
        game.enemy3 = Enemy("enemy3", 4);
        game.enemy4 = Enemy("enemy4", 3);
        game.enemy5 = Enemy("enemy5", 3);
        game.enemy6 = Enemy("enemy6", 2);
        game.enemy7 = Prefab<TowerW2Controller>("enemy7");
        game.enemy8 = Prefab<BossW2Controller>("enemy8");
        // The scene copies start hidden and the templates start active. (3,7) is one row above the
        // top tile row, 6, on the middle column.
        game.m_Corner7 = Corner("Corner7", new Vector3(3, 7, 0), false);
        game.m_Corner5 = Corner("Corner5", new Vector3(3, 6, 0), false);
        game.m_Corner7Prefab = Corner("Corner7", new Vector3(3, 7, 0), true);
        game.m_Corner5Prefab = Corner("Corner5", new Vector3(3, 6, 0), true);
        game.m_Bg7Prefab = Prefab(Make("Board7"));
        game.m_Bg5Prefab = Prefab(Make("Board5"));
        game.m_SawPrefab = Prefab(Animated("saw", null, true, false));

        // The banner is an inactive child of the canvas, so BeatThemAll's text stays hidden with
        // it until the banner is shown.
        GameObject beat = Make("BeatThemAll");
        BeatThemAll beatThemAll = beat.AddComponent<BeatThemAll>();
        beatThemAll.Player = playerObject;
        beatThemAll.banner = Animated("Quest", canvas.transform, false, false);
        beatThemAll.text = Label("QuestText", beatThemAll.banner.transform, "ID_GOAL_0").gameObject;
        beatThemAll.showTime = 2;
        game.m_BeatThemAll = beat;

        // The player and what it shows.
        player.Game = gameObject;
        player.SoundManager = sound;
        player.guiController = canvas;
        player.m_Camera = cameraObject;
        player.maxMove = 3;
        player.moveSpeed = 4;
        player.maxEnemy16AOE = 2;
        player.m_PlayerContent = Animated("PlayerContent", playerObject.transform);
        player.m_PlayerShadow = Make("PlayerShadow", playerObject.transform, true, true);
        // Make adds only the SpriteRenderer, so the shadow's Animator is added here.
        player.m_PlayerShadow.AddComponent<Animator>();
        player.head = Make("Head", playerObject.transform);
        player.btnSkip = Make("Skip", canvas.transform, false);
        player.fx_Fire = Prefab(Make("fx_fire"));
        player.fx_Enemy = Prefab(Make("fx_enemy"));
        player.effectPrefab = Prefab(Make("fx_effect"));
        player.fx_Coin = Prefab(Make("fx_coin"));
        player.effectEnemyPrefab = Prefab(Make("fx_effect_enemy"));
        player.effect2EnemyPrefab = Prefab(Make("fx_effect2_enemy"));
        GameObject crane = Animated("crane");
        crane.AddComponent<CraneController>().moveSpeed = 8;
        player.m_CranePrefab = Prefab(crane);
        player.m_ChuiCong = Animated("ChuiCong", null, true, false);
        // KillBoss14, KillBoss16 and EggBoss start hidden, so their Awake and Start wait until
        // they are shown. The references set here are in place by then.
        GameObject kill14 = Animated("KillBoss14", null, false);
        KillBoss14 killBoss14 = kill14.AddComponent<KillBoss14>();
        killBoss14.Player = playerObject;
        killBoss14.MyGameManager = gameObject;
        player.m_KillBoss14 = kill14;
        GameObject kill16 = Animated("KillBoss16", null, false);
        KillBoss16 killBoss16 = kill16.AddComponent<KillBoss16>();
        killBoss16.Player = playerObject;
        killBoss16.MyGameManager = gameObject;
        player.m_KillBoss16 = kill16;
        player.m_SaveDog = Animated("savedog", null, false);
        GameObject egg = Animated("EggBoss", null, false);
        egg.AddComponent<EggBoss>().MyGameManager = gameObject;
        player.m_EggBoss = egg;
        player.denpin1 = Make("Denpin1", null, false, true);
        player.denpin = Make("Denpin3", null, true, true);
        // The chained assignments give the player and the manager one shared object each, not two
        // copies.
        player.denpinMap32 = game.denpinMap32 = Make("DenpinMap32", null, false, true);
        player.m_White = game.m_White = Make("White", null, false, true);
        player.m_Win = game.m_Win = Make("Win", null, false, true);
        player.m_Lose = game.m_Lose = Make("Lose", null, false, true);
        player.m_WinLayer = WinLoseLayer("WinLayer", "ID_WIN", canvas.transform);
        player.m_LoseLayer = WinLoseLayer("LoseLayer", "ID_LOSE", canvas.transform);
        // Stars sits under the hidden WinLayer, so it shows only with that layer. The three stars
        // are its own children.
        GameObject stars = Make("Stars", player.m_WinLayer.transform);
        ResultStar resultStar = stars.AddComponent<ResultStar>();
        resultStar.Player = playerObject;
        resultStar.Game = gameObject;
        resultStar.stars = new[] { Make("Star1", stars.transform, true, true), Make("Star2", stars.transform, true, true), Make("Star3", stars.transform, true, true) };
        player.m_Star = stars;

        // The canvas.
        gui.Player = playerObject;
        gui.m_HomePanel = Make("Home", canvas.transform, true, true);
        gui.m_ProgressionPanel = Make("LevelMap", canvas.transform, false, true);
        gui.m_InGameLayer = Make("InGame", canvas.transform);
        // The move label and the four arrow buttons live in the in-game layer but are handed to
        // the player, not to the GUI.
        player.lblNumMove = Label("lblNumMove", gui.m_InGameLayer.transform);
        player.up = Make("Up", gui.m_InGameLayer.transform).AddComponent<Button>();
        player.down = Make("Down", gui.m_InGameLayer.transform).AddComponent<Button>();
        player.left = Make("Left", gui.m_InGameLayer.transform).AddComponent<Button>();
        player.right = Make("Right", gui.m_InGameLayer.transform).AddComponent<Button>();
        gui.m_ResultPanel = Make("Result", canvas.transform, false);
        gui.lblResult = Label("lblResult", gui.m_ResultPanel.transform);
        gui.m_EndgamePanel = Make("Endgame", canvas.transform, false, true);
        // ImgCar has no parent, so it sits outside the canvas.
        gui.m_ImgCar = Make("ImgCar", null, false, true);
        gui.textInGame = Make("TextInGame", canvas.transform, false);
        gui.textInGameContent = Label("TextInGameContent", gui.textInGame.transform, "ID_EFFECT_DEFEAT_BOSS").gameObject;
        gui.m_InterstitialId = "interstitial";
        // Output is restored before returning, so the frames run after Build print as usual.
        Engine.Out = output;
        return scene;
    }
}
