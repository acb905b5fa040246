// The start: builds one small level in code from the game's own classes on the stand-in engine, runs
// the frame loop and lets the level be played from the console, one move a line ("right 1.5").
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
    const float Dt = 0.02f;
    const string Usage = "usage: KEY [SECONDS], KEY = right | left | up | down | jump | wait | back (quits), or keys joined by + (right+jump 0.6); SECONDS defaults to 1";

    static GameObject player, blackImage;
    static int soundsHeard;

    static void Main()
    {
        BuildLevel();
        World.Step(Dt); // the scene is loaded: Awake and Start
        Console.WriteLine("A level: coin, item brick, breakable brick, walker, pipe, goal flag. One move a line, e.g. right 1.5 (an empty line lists the keys).");
        Status();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Play(line)) { Console.WriteLine(Usage); continue; }
            Status();
        }
        Console.WriteLine(Application.quitRequested ? "The game quit." : "End of input.");
    }

    /// Plays one move: holds its keys for its seconds, stepping the world; false when the line is no move.
    static bool Play(string line)
    {
        string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        float seconds = 1;
        if (parts.Length == 0 || parts.Length > 2) return false;
        if (parts.Length == 2 && (!float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0 || seconds > 600)) return false;
        float h = 0, v = 0;
        bool jump = false;
        foreach (string key in parts[0].ToLowerInvariant().Split('+'))
            switch (key)
            {
                case "right": h = 1; break;
                case "left": h = -1; break;
                case "up": v = 1; break;
                case "down": v = -1; break;
                case "jump": jump = true; break;
                case "wait": break;
                case "back": Input.ReleaseKey(KeyCode.Escape); break;
                default: return false;
            }
        Input.SetAxis("Horizontal", h);
        Input.SetAxis("Vertical", v);
        Input.SetButton("Jump", jump);
        for (int i = 0, n = (int)Math.Round(seconds / Dt); i < n && !Application.quitRequested; i++) World.Step(Dt);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        Input.SetButton("Jump", false);
        return true;
    }

    static void Status()
    {
        GameManager game = PersistentSingleton<GameManager>.Instance;
        Vector3 p = player.transform.position;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "t {0:0.00}s  player ({1:0.00}, {2:0.00})  points {3}  coins {4}  keys {5}{6}{7}",
            Time.time, p.x, p.y, game.Points, game.Coins, game.KeyItem,
            game.Player.BehaviorState.CanMoveFreely ? "" : "  [no control]", blackImage.activeSelf ? "  [screen black]" : ""));
        if (AudioSource.Played.Count > soundsHeard)
            Console.WriteLine("  sounds: " + string.Join(", ", AudioSource.Played.GetRange(soundsHeard, AudioSource.Played.Count - soundsHeard).ConvertAll(c => c.name)));
        soundsHeard = AudioSource.Played.Count;
    }

    // ---- the level ----

    static void BuildLevel()
    {
        Obj("GameManager").AddComponent<GameManager>();
        Obj("SoundsManager").AddComponent<SoundsManager>();
        GameObject ui = Obj("UI");
        blackImage = Obj("BlackImage", parent: ui.transform);
        blackImage.SetActive(false);
        ui.AddComponent<UIManager>().BlackImage = blackImage;

        // The player: small box, kinematic body, moved by its Controller; powered up, so it breaks bricks.
        player = Obj("Player", 0, 0.5f, "Player", 9);
        Box(player, 0.8f, 1);
        player.AddComponent<Rigidbody2D>().isKinematic = true;
        player.AddComponent<Controller>();
        player.AddComponent<MainCharacter>().status = 1;

        GameObject bounds = Obj("LevelBounds", tag: "LevelBounds");
        LevelLimits limits = bounds.AddComponent<LevelLimits>();
        limits.LeftLimit = -5; limits.RightLimit = 47; limits.BottomLimit = -2; limits.TopLimit = 14;
        GameObject cam = Obj("Main Camera", 0, 3, "MainCamera");
        cam.transform.position = new Vector3(0, 3, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraController>();
        GameObject bg = Obj("BackGround", 0, 3);
        bg.AddComponent<MeshRenderer>();
        BackGround back = bg.AddComponent<BackGround>();
        back.rate = 0.05f; back.numberLayer = -1;
        Obj("Music").AddComponent<BackgroundMusic>().SoundClip = new AudioClip("theme");
        Obj("BackKey").AddComponent<StartAppBackPlugin>(); // the back key quits (no ad is shown)

        // Ground from x -4 to 46 (top at y 0), walls at both ends, a spike by the left wall.
        Solid("Ground", 21, -0.5f, 50, 1);
        Solid("WallLeft", -4.5f, 5, 1, 10);
        Solid("WallRight", 46.5f, 5, 1, 10);
        Obj("Spike", -3.7f, 0.5f).AddComponent<spike>().Rotate = -90;

        AudioClip coinSound = new AudioClip("coin");
        GameObject textPoint = Prefab("TextPoint", g => g.AddComponent<MoveText>());
        GameObject effect = Prefab("CoinEffect", g => { });
        GameObject coinPrefab = Prefab("Coin", g =>
        {
            coin c = g.AddComponent<coin>();
            c.textPoint = textPoint; c.CoinEffect = effect; c.CoinSound = coinSound;
        });
        GameObject checkUp = Prefab("CheckUp", g => { g.tag = "BrickUp"; Box(g, 0.8f, 0.3f, true); g.AddComponent<checkUpBrick>(); });

        // A level coin at x 3.
        GameObject levelCoin = Obj("CoinIdle", 3, 0.5f);
        Box(levelCoin, 0.6f, 0.6f, true);
        levelCoin.AddComponent<tk2dSprite>();
        levelCoin.AddComponent<tk2dSpriteAnimator>();
        CoinIdle idle = levelCoin.AddComponent<CoinIdle>();
        idle.textPoint = textPoint; idle.CoinSound = coinSound;

        // The item brick at x 6, 3 above the ground, holding one coin; its sensor just below it.
        GameObject brick = Solid("Brick", 6, 3.5f, 1, 1);
        brick.AddComponent<tk2dSprite>();
        brick.AddComponent<tk2dSpriteAnimator>().AddClip("BrickDisable", 1, 10, false);
        Brick b = brick.AddComponent<Brick>();
        b.item = new[] { coinPrefab }; b.checkUp = checkUp;
        b.CheckBrickDisable = Sensor<check_brickdisable>(brick, 0, -0.6f, 0.8f, 0.2f);
        b.CheckBrickDisable.brick = b;
        b.checkEnemy1 = Sensor<checkColliderEnemy>(brick, -0.6f, 0, 0.2f, 0.8f);
        b.checkEnemy2 = Sensor<checkColliderEnemy>(brick, 0.6f, 0, 0.2f, 0.8f);
        foreach (checkColliderEnemy side in new[] { b.checkEnemy1, b.checkEnemy2 }) { side.brick = b; side.checkBrickDisable = b.CheckBrickDisable; }

        // The breakable brick at x 9: four fragments, a sound, the same sensors.
        GameObject fragment = Prefab("BrickFragment", g => { });
        GameObject frag = Solid("BrickFrag", 9, 3.5f, 1, 1);
        frag.AddComponent<tk2dSprite>();
        BrickFrag bf = frag.AddComponent<BrickFrag>();
        bf.item = new[] { fragment, fragment, fragment, fragment }; bf.checkUp = checkUp; bf.Sounds = new AudioClip("break");
        bf.CheckBrickFrag = Sensor<check_brickfrag>(frag, 0, -0.6f, 0.8f, 0.2f);
        bf.CheckBrickFrag.brick = bf;
        bf.checkEnemy1 = Sensor<CheckBrickFragColliderEnemy>(frag, -0.6f, 0, 0.2f, 0.8f);
        bf.checkEnemy2 = Sensor<CheckBrickFragColliderEnemy>(frag, 0.6f, 0, 0.2f, 0.8f);
        bf.checkEnemy1.Brickfrag = bf; bf.checkEnemy2.Brickfrag = bf;

        // A walker (EnemyE04 at one hit point) pacing 2 either side of x 15, with its stomp sensor.
        GameObject enemy = Obj("EnemyE04", 15, 0.4f, "Enemy", 12);
        Box(enemy, 0.8f, 0.8f);
        enemy.AddComponent<Rigidbody2D>().isKinematic = true;
        ControllerEnemy mover = enemy.AddComponent<ControllerEnemy>();
        AISimpleWalk walk = enemy.AddComponent<AISimpleWalk>();
        walk.GoesRightInitially = false; walk.checkRangerMove = true; walk.rangerMove = 2;
        Stompable2 stomp = enemy.AddComponent<Stompable2>();
        stomp.PlayerMask = 1 << 9;
        EnemyE04 e04 = enemy.AddComponent<EnemyE04>();
        e04.aiSimpleWalk = walk; e04._controller = mover; e04.stompable = stomp;
        e04.Heath = 1; e04.Speed = 1; e04.textPoint = textPoint; e04.EnemyStomp = new AudioClip("stomp");
        e04.ground = Obj("ground", 15, 0, parent: enemy.transform);

        // The pipe pair: enter the pipe at x 21 (2 high) by pressing down on it; come out of the low pipe at x 31.
        GameObject exitPipe = Solid("ExitPipe", 31, 0.5f, 2, 1);
        GameObject exit = Obj("PipeExit", 31, 0.5f, layer: 11);
        Box(exit, 1.6f, 0.2f, true);
        exit.AddComponent<Teleporter>().Ground = Obj("ExitLid", 31, 1, parent: exitPipe.transform);
        TelePortOut outPipe = exit.AddComponent<TelePortOut>();
        outPipe.Down = true; outPipe.offSet = 0.4f; outPipe.rayLength = 3; outPipe.LayerMask = 1 << 9;
        GameObject pipe = Obj("Pipe", 21, 1, layer: 11);
        Box(pipe, 2, 2);
        TelePortIn inPipe = pipe.AddComponent<TelePortIn>();
        inPipe.Down = true; inPipe.offSet = 0.4f; inPipe.rayLength = 3; inPipe.LayerMask = 1 << 9; inPipe.GameObjOut = exit;

        // The goal at x 40: a pole 10 high with its flag; points by the height the player touches it.
        GameObject pole = Obj("Goal", 40, 5);
        Box(pole, 0.3f, 10, true);
        GameObject flag = Obj("Flag", 40, 9.5f, parent: pole.transform);
        flag.AddComponent<Rigidbody2D>().isKinematic = true;
        Flag f = flag.AddComponent<Flag>();
        f.speedFlag = -4; f.lengthPole = 5.6f;
        checkFlag goal = pole.AddComponent<checkFlag>();
        goal.Origin = Obj("FlagOrigin", 40, 0, parent: pole.transform);
        goal.hight5000 = 4; goal.hight2000 = 3; goal.hight1000 = 1.5f; goal.speedFlag = new Vector2(0, -4); goal.TextPoint = textPoint;
    }

    static GameObject Obj(string name, float x = 0, float y = 0, string tag = "Untagged", int layer = 0, Transform parent = null)
    {
        var go = new GameObject(name) { tag = tag, layer = layer };
        if (parent != null) go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    /// A solid block on the Ground layer.
    static GameObject Solid(string name, float x, float y, float w, float h)
    {
        GameObject go = Obj(name, x, y, layer: 8);
        Box(go, w, h);
        return go;
    }

    /// A trigger child of a brick, offset from it, carrying the sensor T.
    static T Sensor<T>(GameObject brick, float dx, float dy, float w, float h) where T : Component, new()
    {
        Vector3 p = brick.transform.position;
        GameObject go = Obj(typeof(T).Name, p.x + dx, p.y + dy, parent: brick.transform);
        Box(go, w, h, true);
        return go.AddComponent<T>();
    }

    static GameObject Prefab(string name, Action<GameObject> build)
    {
        GameObject go = Obj(name);
        build(go);
        return World.MakePrefab(go);
    }
}
