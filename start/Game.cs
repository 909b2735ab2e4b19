// What Unity's editor would hold as assets: the project's layers, the animal prefabs and the scenes,
// with the inspector values the scripts read. Built in code, here alone; the start and the tests use it.
using System.Reflection;
using TapjoyUnity;
using TapjoyUnity.Internal;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    // The more-games server's address: the start and the tests point it at the stand-in on loopback.
    public static string moreGamesUrl = "http://127.0.0.1:8765/";

    /// <summary>
    /// Must run before Host.Start. It names the layers Box uses and registers the scene builders,
    /// which run only when their scene loads. NewSafari and WORLD share one builder and give the
    /// same scene.
    /// </summary>
    public static void Setup()
    {
        // Layers 8 and 9 are the numbers Box gives the Ground and Floor colliders in SafariScene.
        LayerMask.names[8] = "Ground";
        LayerMask.names[9] = "Floor";
        // Registers one prefab per kind under the path EnemyManager loads from. rhino and wildass,
        // the kinds the safari scene spawns, must be among them.
        Animal("lion", 0.05f, 0.1f);
        Animal("rhino", 0.04f, 0.08f);
        Animal("wildass", 0.05f, 0.12f);
        Host.AddScene("Loading", LoadingScene);
        Host.AddScene("Main", MainScene);
        Host.AddScene("NewSafari", SafariScene);
        Host.AddScene("WORLD", SafariScene);
    }

    /// <summary>
    /// Builds a template object and registers it as a Resources prefab, which EnemyManager copies
    /// by kind. Its tag is the kind, and it carries the components the gameplay scripts look up.
    /// walk and run go to Movement's WalkSpeed and RunSpeed.
    /// </summary>
    static void Animal(string kind, float walk, float run)
    {
        var go = new GameObject(kind) { tag = kind };
        Resources.Add("Prefabs/LowPoly/" + kind, go);
        go.AddComponent<Animator>();
        // Audio reads this AudioSource in its Awake.
        go.AddComponent<AudioSource>();
        var audio = go.AddComponent<Audio>();
        audio.roarSound = new AudioClip { name = kind + "_roar" };
        audio.eatSound = new AudioClip { name = kind + "_eat" };
        var movement = go.AddComponent<Movement>();
        movement.Joistick = true;
        movement.AI = true;
        movement.WalkSpeed = walk;
        movement.RunSpeed = run;
        movement.RoarTime = 1;
        movement.EatingTime = 2;
        movement.randomMoveTime = 3;
        var objectManager = go.AddComponent<ObjectManager>();
        objectManager.animalKind = kind;
        objectManager.tag = kind;
        var cameraSettings = go.AddComponent<CameraSettings>();
        cameraSettings.cameraAngle = 15;
        // Only the lion's camera sits closer, at distance 6 against 8 for the other kinds.
        cameraSettings.cameraDistance = kind == "lion" ? 6 : 8;
        cameraSettings.cameraHeight = 3;
        go.AddComponent<Rigidbody>();
        go.AddComponent<StickToTerrain>();
    }

    /// <summary>
    /// The Loading scene holds a loading text handed to LoadingController and an object carrying
    /// the Tapjoy start-up components.
    /// </summary>
    static void LoadingScene()
    {
        new GameObject("LoadingController").AddComponent<LoadingController>().text = Text("LoadingText", "LOADING");
        var tapjoy = new GameObject("TapjoyUnity");
        tapjoy.AddComponent<TapjoyUnityInit>();
        tapjoy.AddComponent<TapjoyCallbacksSample>();
    }

    /// <summary>
    /// The Main scene holds the menu with its Play button, an AudioManager, the ad manager, the
    /// privacy web view and the more-games panel.
    /// </summary>
    static void MainScene()
    {
        var main = new GameObject("Main").AddComponent<Main>();
        main.text = Text("MainText", "");
        main.btn_Play = new GameObject("BtnPlay").AddComponent<Button>();
        Sound("main");

        var ads = new GameObject("AdManager").AddComponent<AdManager>();
        // AdManager keeps these ids in private fields, so Set writes them by reflection. A
        // misspelt field name makes GetField return null and SetValue throw.
        Set(ads, "androidGameIdUnity", "1000001");
        Set(ads, "androidIdVungle", "safari-vungle-app");
        Set(ads, "androidInterstitialId", "ca-app-pub-test/interstitial");
        Set(ads, "androidBannerId", "ca-app-pub-test/banner");
        Set(ads, "androidAdmobRewardedVideoId", "ca-app-pub-test/rewarded");
        Set(ads, "isMain", true);

        var web = new GameObject("WebView").AddComponent<WebView>();
        web.btnClose = new GameObject("BtnClose").AddComponent<Button>();
        web.privacyPolicy = new GameObject("BtnPrivacy");
        web.panel = new GameObject("PrivacyPanel");

        // The controller and helper point at each other. moreGamesUrl is read when this scene is
        // built, not in Setup, so a change made after Setup still applies at the next load.
        var moreGames = new GameObject("MoreGames");
        var controller = moreGames.AddComponent<MoreGamesController>();
        var helper = moreGames.AddComponent<WebDBHelper>();
        controller.appName = "Safari";
        controller.webDBHelper = helper;
        helper.moreGamesController = controller;
        // games.txt is the tab-separated list MoreGamesController parses. paid/ is a prefix that
        // more paths are added to.
        helper.androidUrl = moreGamesUrl + "games.txt";
        helper.androidPaidUrl = moreGamesUrl + "paid/";

        new GameObject("SceneController").AddComponent<SceneController>();
    }

    /// <summary>
    /// The scene shared by NewSafari and WORLD holds fog, three colliders, the animal controller
    /// and its UI points, an AudioManager, the enemy spawner, the main camera and the joystick.
    /// </summary>
    static void SafariScene()
    {
        RenderSettings.fog = true;
        RenderSettings.fogColor = new Color(0.8f, 0.8f, 0.7f);
        RenderSettings.fogDensity = 0.005f;

        // Ground and Floor are the same 1000 by 1000 slab, on layers 8 and 9. The box is 1 high
        // and centred at y -0.5, so its top is at y 0.
        Box("Ground", 8, new Vector3(0, -0.5f, 0), new Vector3(1000, 1, 1000));
        Box("Floor", 9, new Vector3(0, -0.5f, 0), new Vector3(1000, 1, 1000));
        // Water is a trigger on layer 4, centred at x -40 and spanning 20 by 4 by 20.
        Box("Water", 4, new Vector3(-40, 0, 0), new Vector3(20, 4, 20)).isTrigger = true;

        var controller = new GameObject("Animal Controller").AddComponent<AnimalController>();
        controller.adManagerLoad = true;
        controller.textAd = Text("TextAd", "");
        controller.textTime = Text("TextTime", "");
        controller.textRealTime = Text("TextRealTime", "");
        controller.menu = new GameObject("Menu");
        controller.menu.SetActive(false);
        controller.startPoint = Point("StartPoint", new Vector3(0, 0, 0));
        controller.objSelectAnimal = Point("SelectAnimal", new Vector3(640, 600, 0));
        controller.showPosition = Point("ShowPosition", new Vector3(640, 600, 0));
        // hidePosition is 300 above showPosition and objSelectAnimal in y.
        controller.hidePosition = Point("HidePosition", new Vector3(640, 900, 0));
        controller.btnMove = Point("BtnMove", new Vector3(640, 560, 0));
        controller.btnMove.gameObject.AddComponent<Image>();

        Sound("safari");

        var enemies = new GameObject("EnemyManager").AddComponent<EnemyManager>();
        // Two areas, two kinds and enemyCount 1 give four animals at start. Each is replaced 3
        // seconds after SubEnemy is called for it.
        enemies.areas = new[] { Point("Area0", new Vector3(0, 0, 40)), Point("Area1", new Vector3(60, 0, -20)) };
        enemies.kinds = new[] { "rhino", "wildass" };
        enemies.enemyCount = 1;
        enemies.respawnTime = 3;

        // Tagged MainCamera so a lookup by that tag finds it. It shares the name Main with the
        // Main scene's menu object, but the two are never in the same scene.
        var camera = new GameObject("Main") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        var cam = camera.AddComponent<cam_cs>();
        // waterLevel -1 lies 1 below the top of the ground at y 0.
        cam.waterLevel = -1;
        cam.underWaterDensity = 0.1f;
        cam.fogMode = FogMode.Exponential;

        // The joystick and its stick are RectTransforms of 200 and 60 at the same point. Program's
        // drag and release commands go to whichever active object holds JoystickController.
        var joystick = new GameObject("Joystick", typeof(RectTransform));
        Rect(joystick, 200);
        var stick = new GameObject("Stick", typeof(RectTransform));
        Rect(stick, 60);
        joystick.AddComponent<JoystickController>().stick = stick.transform;
    }

    /// <summary>
    /// Each scene gets its own object named AudioManager, the name Audio looks up. sceneType is
    /// "main" or "safari", depending on the scene.
    /// </summary>
    static void Sound(string sceneType)
    {
        var go = new GameObject("AudioManager");
        go.AddComponent<AudioSource>();
        var audio = go.AddComponent<AudioManager>();
        audio.isScene = true;
        audio.sceneType = sceneType;
        audio.backMusicMain = new AudioClip { name = "main_music" };
        audio.backMusicSafari = new AudioClip { name = "safari_music" };
        audio.clickedSound = new AudioClip { name = "click" };
        audio.btnSound = Point("BtnSound", new Vector3(1200, 680, 0));
        audio.btnSound.gameObject.AddComponent<Image>();
    }

    static Text Text(string name, string text)
    {
        var t = new GameObject(name).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Creates a bare named object at a position. The UI points and spawn areas are such objects.
    /// </summary>
    static Transform Point(string name, Vector3 position)
    {
        var t = new GameObject(name).transform;
        t.position = position;
        return t;
    }

    /// <summary>
    /// The layer is set on the object and the size on the collider. The collider is returned so the
    /// caller can set isTrigger.
    /// </summary>
    static BoxCollider Box(string name, int layer, Vector3 position, Vector3 size)
    {
        var box = Point(name, position).gameObject.AddComponent<BoxCollider>();
        box.gameObject.layer = layer;
        box.size = size;
        return box;
    }

    static void Rect(GameObject go, float size)
    {
        // Every call uses (150, 150), so the stick starts centred on the joystick.
        go.transform.position = new Vector3(150, 150, 0);
        ((RectTransform)go.transform).sizeDelta = new Vector2(size, size);
    }

    // An inspector value of a private [SerializeField] field.
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
