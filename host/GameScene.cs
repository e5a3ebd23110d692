/*
 * Assembles the playable scene entirely in code. Build clears the engine's scene and creates the
 * player car with its collider parts, the road patches, the prefabs for coins, enemy cars and
 * powers, the HUD, the buttons, the effects and the controller. It then wires them into the fields
 * of roadmove, controllerScript and the other scripts. No script runs during the build; scripts
 * wake on the first Engine.Frame, so the fields set here are what their Awake and Start see. The
 * host then drives the scene with Click, which sends OnClick the way a touch would, and with
 * Status, which reads the game's state back as one text line.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// Builds the game's scene in code with the project's own scripts, as the engine would load it.
/// Art is not here: every object is a blank GameObject with the components src/ looks for.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Kept for Status, which reads the road's coin array after Build has returned.
    /// </summary>
    public roadmove road;
    /// <summary>
    /// Status reads their positions; car is also the object that every collider part hangs under.
    /// </summary>
    public GameObject car, camera;
    public Light directionalLight;

    /// <summary>
    /// The parent is set before the position, so the position is taken relative to the parent; with
    /// no parent it is a world position.
    /// </summary>
    static GameObject Make(string name, Vector3 position, GameObject parent = null)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.localPosition = position;
        return g;
    }

    static void Box(GameObject g, Vector3 size, bool trigger = false)
    {
        // A plain Collider is a box of the given size centred on the object; a trigger box sends
        // OnTriggerEnter instead of OnCollisionEnter when an overlap starts.
        var c = g.AddComponent<Collider>();
        c.size = size;
        c.isTrigger = trigger;
    }

    static T Button<T>(string name, GameObject parent = null) where T : Component, new()
    {
        var script = Make(name, Vector3.zero, parent).AddComponent<T>();
        // Reflection gives each button script that has a public field named sound its own clip,
        // named after the button; for a script without that field GetField returns null and
        // nothing is set.
        typeof(T).GetField("sound")?.SetValue(script, new AudioClip { name = name });
        return script;
    }

    static GameObject Prefab(string name, Vector3 size, bool trigger)
    {
        // Outside the scene until copied, so the box only matters for the instantiated copies.
        var g = GameObject.Prefab(name);
        Box(g, size, trigger);
        return g;
    }

    static GameObject Effect(string name)
    {
        var g = Make(name, Vector3.zero);
        // Effects start inactive: Find cannot see them, and their scripts do not run until
        // something activates them.
        g.SetActive(false);
        return g;
    }

    public static GameScene Build()
    {
        // Clears any earlier scene and its contact memory, so a second Build does not leave old
        // objects colliding with new ones.
        Engine.NewScene();
        var s = new GameScene();

        s.car = Make("Final_CAR", new Vector3(0, 54.43592f, -126.8261f));
        // With drag 3 a jump (48 up) tops out near 66 and lands in about 5 s.
        s.car.AddComponent<Rigidbody>().drag = 3;
        // carLaneChange gets its own object as the car to move.
        s.car.AddComponent<carLaneChange>().car = s.car;
        // The visible body is a child at the car's origin; roadmove and timeshow both receive it
        // as the car's view.
        var view = Make("CarBody", Vector3.zero, s.car);
        view.AddComponent<Renderer>();
        var fpfr = Make("fpfr", new Vector3(0, 0, -5), s.car);
        // The front bumper comes first, so a crash from ahead names it first among the contacts.
        GameObject Part(string name, float x, float y, float z, float w, float h, float l)
        {
            // Each part is a child of the car with no Rigidbody of its own, so the engine counts
            // it as part of the car's body. All parts that overlap one other body therefore arrive
            // together as the contacts of a single collision.
            var part = Make(name, new Vector3(x, y, z), s.car);
            Box(part, new Vector3(w, h, l));
            return part;
        }
        var back = Part("hitFromBack", 0, 1.5f, 4.75f, 4, 3, 0.5f);
        var right = Part("hitFromRight", 2.25f, 1.5f, 0, 0.5f, 3, 9);
        var left = Part("hitFromLeft", -2.25f, 1.5f, 0, 0.5f, 3, 9);
        var lower = Part("bigLowerCollider", 0, 1.5f, 0, 4, 3, 10);
        var upper = Part("smallUpperCollider", 0, 3.5f, -1, 3.5f, 1.5f, 5);
        var fl = Part("FL", -1.75f, 0.5f, 3.5f, 0.5f, 1, 1.5f);
        var fr = Part("FR", 1.75f, 0.5f, 3.5f, 0.5f, 1, 1.5f);
        var rl = Part("RL", -1.75f, 0.5f, -3.5f, 0.5f, 1, 1.5f);
        var rr = Part("RR", 1.75f, 0.5f, -3.5f, 0.5f, 1, 1.5f);

        // Shared prefabs: the barriers and every enemy car get the same spark, and every enemy car
        // gets the same explosion.
        var spark = GameObject.Prefab("spark");
        var explosion = GameObject.Prefab("explosion");
        // The barriers' inner faces stand 2.5 outside ±17.8, the car's half width.
        foreach (var x in new[] { -21f, 21f })
        {
            var barrier = Make(x < 0 ? "BarrierLeft" : "BarrierRight", new Vector3(x, 55, 0));
            // Each barrier is 2 wide, 10 tall and 2000 long. With no Rigidbody, it only reports
            // contacts with objects that have one, such as the car or an enemy car.
            Box(barrier, new Vector3(2, 10, 2000));
            barrier.AddComponent<sparking>().spark = spark;
        }

        var hud = Make("UI Root", Vector3.zero);
        var playPanel = Make("PlayPanel", Vector3.zero);
        // The panel holding Play starts hidden, so click Play finds nothing until the panel is
        // shown; roadmove gets this panel as lodEmp.
        playPanel.SetActive(false);

        var roadObject = Make("Road", Vector3.zero);
        var r = s.road = roadObject.AddComponent<roadmove>();
        var patches = new GameObject[14];
        for (var i = 0; i < 7; i++)
        {
            // Patch i starts at maxPos + 1 + i·e2eDist along z, read before roadmove's Awake or
            // Start has run. Road patches sit at y 53, and the back patches sit 13 lower at y 40
            // on the same z.
            var z = r.maxPos + 1 + i * r.e2eDist;
            patches[i] = Make("RoadPatch" + (i + 1), new Vector3(0, 53, z));
            // Turned so that the patch's local -y, along which roadmove moves it, is world -z.
            patches[i].transform.eulerAngles = new Vector3(90, 0, 0);
            patches[i + 7] = Make("BackPatch" + (i + 1), new Vector3(0, 40, z));
        }
        (r.RoadPatch1, r.RoadPatch2, r.RoadPatch3, r.RoadPatch4, r.RoadPatch5, r.RoadPatch6, r.RoadPatch7) =
            (patches[0], patches[1], patches[2], patches[3], patches[4], patches[5], patches[6]);
        (r.BackPatch1, r.BackPatch2, r.BackPatch3, r.BackPatch4, r.BackPatch5, r.BackPatch6, r.BackPatch7) =
            (patches[7], patches[8], patches[9], patches[10], patches[11], patches[12], patches[13]);
        r.rdMaterial = new Material { name = "road" };
        r.carMaterial = new Material { name = "car" };
        r.lodEmp = playPanel;
        r.thisGameObject = hud;
        r.ourcar = s.car;
        r.ourcarView = view;
        r.fpfr = fpfr;
        (r.upcol, r.downcol, r.LeftWheelFront, r.LeftWheelBack, r.rightWheelBack, r.rightWheelFront, r.rightCol, r.leftCol, r.backCol) =
            (upper, lower, fl, rl, rr, fr, right, left, back);
        // Coins are 2-unit trigger cubes; coinsmove is copied along with every instantiated coin.
        r.coin = Prefab("coin", new Vector3(2, 2, 2), true);
        r.coin.AddComponent<coinsmove>();
        var cars = new GameObject[5];
        for (var i = 0; i < 5; i++)
        {
            // Enemy cars are solid boxes 4.5 wide, 3 tall and 9 long. Gravity is off so the
            // physics step does not pull them down.
            cars[i] = Prefab("car" + (i + 1), new Vector3(4.5f, 3, 9), false);
            cars[i].AddComponent<Rigidbody>().useGravity = false;
            var move = cars[i].AddComponent<ecarmove>();
            move.spark = spark;
            move.explosion = explosion;
        }
        (r.CarPrefab1, r.CarPrefab2, r.CarPrefab3, r.CarPrefab4, r.CarPrefab5) = (cars[0], cars[1], cars[2], cars[3], cars[4]);
        GameObject Power(string name)
        {
            // Power pickups are 2-unit trigger cubes that carry powersmove.
            var power = Prefab(name, new Vector3(2, 2, 2), true);
            power.AddComponent<powersmove>();
            return power;
        }
        r.powerDestryer = Power("powerDestryer");
        r.powerFly = Power("powerFly");
        r.powerInvisible = Power("powerInvisible");
        r.powerNOS = Power("powerNOS");
        r.powerShield = Power("powerShield");

        s.camera = Make("Main Camera", new Vector3(0, 68, -150));
        // cameraShake shakes the camera's own transform and gets the Camera on the same object.
        var shake = s.camera.AddComponent<cameraShake>();
        shake.objectToShake = s.camera.transform;
        shake.cam = s.camera.AddComponent<Camera>();

        var score = Make("LabelScore", Vector3.zero, hud);
        score.AddComponent<UILabel>();
        score.AddComponent<scoreshow>();
        // The level label starts at 1 to match the first level.
        Make("LevelCount", Vector3.zero, hud).AddComponent<UILabel>().text = "1";
        GameObject Warning(string name)
        {
            // Shared by the time label and the health bar: a disabled colour tween towards opaque
            // red and an AudioSource, both on the same object as the label or bar.
            var g = Make(name, Vector3.zero, hud);
            var tween = g.AddComponent<TweenColor>();
            tween.enabled = false;
            tween.to = new Color(1, 0, 0, 1);
            g.AddComponent<AudioSource>();
            return g;
        }
        var time = Warning("LabelTime");
        time.AddComponent<UILabel>();
        // timeshow gets the car's visible body.
        time.AddComponent<timeshow>().ourcarView3 = view;
        Warning("HealthBar").AddComponent<healthbar>();
        Make("LevelBar", Vector3.zero, hud).AddComponent<levelBar>();
        Make("LevelMarker", Vector3.zero, hud).AddComponent<positioning>();
        Make("LoadingBar", Vector3.zero, hud).AddComponent<loaddingFiller>();
        Make("SpeedNeedle", Vector3.zero, hud).AddComponent<speedNeedle>();
        var blood = Make("After_SpriteBlood", Vector3.zero, hud);
        // The blood overlay starts fully transparent with its fade disabled.
        blood.AddComponent<UIWidget>().alpha = 0;
        blood.AddComponent<TweenAlpha>().enabled = false;

        var light = Make("Directional Light", Vector3.zero);
        s.directionalLight = light.AddComponent<Light>();
        // Play is the only button under the hidden panel; playScript gets the UIWidget of the same
        // object.
        var play = Button<playButtonScript>("Play", playPanel).gameObject;
        play.AddComponent<playScript>().thisWidget = play.AddComponent<UIWidget>();
        // The other buttons sit at the top level and are active from the start, so click can reach
        // them at any time.
        Button<playscript1>("Continue");
        Button<pauseScript>("Pause");
        Button<play_Resume>("Resume");
        var restart = Button<restart_Script>("Restart");
        // restart.mat is the same Material object as roadmove.rdMaterial, so a change made through
        // either one shows in both.
        restart.mat = r.rdMaterial;
        restart.textur = new Texture { name = "road" };
        restart.directionalLight = s.directionalLight;
        Button<quit_Script>("Quit");
        Button<scores_Script>("Scores");
        Button<tutorials_Script>("Tutorials");
        Button<jump>("Jump");
        Button<powerjump>("PowerJump");
        var nos = Effect("NOSEffect");
        var fly = Effect("FLYEffect");
        var hide = Effect("InvisibleEffect");
        var destroy = Effect("DestroyEffect");
        // Each power button and the controller get the same effect object; the controller hides it
        // when the power's time runs out.
        Button<powernos>("NOS").NOSEffect = nos;
        Button<powerfly>("Fly").FLYEffect = fly;
        Button<powerhide>("Hide").InvisibleEffect = hide;
        Button<destroypower>("Destroy").DestroyEffect = destroy;

        var controller = Make("Controller", Vector3.zero);
        var c = controller.AddComponent<controllerScript>();
        // stateChnageSoundChange plays through this object's AudioSource, so the AudioSource must
        // sit on the controller's own object.
        controller.AddComponent<AudioSource>();
        // The game-over, scores and tutorials panels start hidden; the controller shows them.
        c.gameOverPanel = Effect("GameOverPanel");
        c.scoresPanel = Effect("ScoresPanel");
        c.tutorialsPanel = Effect("TutorialsPanel");
        (c.NOSEffect, c.FLYEffect, c.InvisibleEffect, c.DestroyEffect) = (nos, fly, hide, destroy);
        c.coinSound = new AudioClip { name = "coin" };
        c.crashSound = new AudioClip { name = "crash" };
        c.nosSound = new AudioClip { name = "nos" };
        c.gameOverSound = new AudioClip { name = "gameover" };
        c.levelCompleteSound = new AudioClip { name = "levelcomplete" };
        return s;
    }

    /// <summary>A touch on the button: OnClick to the active object of that name.</summary>
    public static bool Click(string name)
    {
        // Find only sees active scene objects, so a hidden button, or one under a hidden panel,
        // gives false and gets no message.
        var button = GameObject.Find(name);
        // Every script on the object that has a parameterless OnClick runs. Play, for example,
        // reaches both playButtonScript and playScript if each has one.
        button?.SendMessage("OnClick");
        return button != null;
    }

    /// <summary>One line of what a player would see, read from the game's own state.</summary>
    public string Status()
    {
        var coins = 0;
        // A missing coin array counts as no coins; each coin named coin_unavailable adds one.
        foreach (var coin in road.CoinsArray ?? new GameObject[0])
            coins += coin.name == "coin_unavailable" ? 1 : 0;
        var powers = "";
        // Names the powers that are on, in a fixed order; with nos and hide on, powers becomes "
        // nos hide", which is trimmed to "nos hide".
        foreach (var (on, name) in new[] { (controllerScript.powernos, "nos"), (controllerScript.powerfly, "fly"),
                     (controllerScript.powerhide, "hide"), (controllerScript.powerdestroy, "destroy") })
            powers += on ? " " + name : "";
        var open = "";
        // Lists the panels that are currently active in the hierarchy.
        foreach (var name in new[] { "PlayPanel", "GameOverPanel", "ScoresPanel", "TutorialsPanel" })
            open += GameObject.Find(name) != null ? " " + name : "";
        // Invariant culture keeps the decimal point a dot. Format 0.0 gives speed one decimal, and
        // 0.# prints health 100 as 100 and 72.36 as 72.4.
        return string.Format(CultureInfo.InvariantCulture,
            "wait {0} level {1} timeScale {2} speed {3:0.0} score {4} clock '{5}' health {6:0.#} patches {7}/{8} gas {9} " +
            "cars {10} coins {11} charges D{12} F{13} I{14} N{15} S{16} powers [{17}] car ({18:0.00}, {19:0.00}) " +
            "camera x {20:0.00} loading {21} {22} panels [{23}]",
            roadmove.start_wait, roadmove.currentLevel, Time.timeScale, roadmove.currentSpeed, roadmove.totalScoreSoFar,
            GameObject.Find("LabelTime").GetComponent<UILabel>().text, LevelDetails.Health, roadmove.totalPatchesCover,
            LevelDetails.patchesToCover, controllerScript.totalGasPoints, roadmove.TotalCarsCount, coins,
            PlayerRepository.DESTRYER_POWER_COUNT, PlayerRepository.FLY_POWER_COUNT, PlayerRepository.INVISIBLE_POWER_COUNT,
            PlayerRepository.NOS_POWER_COUNT, PlayerRepository.SHIELD_POWER_COUNT, powers.Trim(),
            car.transform.position.x, car.transform.position.y, camera.transform.position.x,
            controllerScript.loaddinggCount, roadmove.loaddingDone ? "loaded" : "loading", open.Trim());
    }
}
