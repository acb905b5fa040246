/*
 * Builds small scenes in code for enemies and hazards (pipe snakes, a timed fire bomb, a walking
 * fire, a bouncing boss fireball, two kinds of fish and the boss-2 arena), advances the clock with
 * Run or Step, and asserts positions, velocities, clips, layers and counts. Builders such as Body,
 * Shot, Snake, Bomb and Boss2 fill in each component's fields. Killer puts a chosen hazard, shot
 * or enemy in a set state on top of a target. Every test starts from the base class's World.Reset
 * and empty PlayerPrefs. Parallel runs are off for the assembly because World is reached through
 * static calls.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Jobs D1-D8: pipe snakes, fire bomb, walking fire, boss fireball, fish, boss 2.</summary>
public class SnakesFishBossTests : SceneTest
{
    /// <summary>
    /// The player is 0.8 wide and sits on layer 9, which the player masks below select with 1
    /// &lt;&lt; 9. A groundWidth of 0 leaves it with nothing under it, as the fish, weak-point and
    /// boss-2 tests need.
    /// </summary>
    static GameObject Player(float x, float y = 0, float groundWidth = 3)
    {
        var p = PlayerAt(x, y, 0.8f).gameObject;
        // The ground is centred one unit under the player, on layer 8, which the LayerMask fields
        // below select with 1 << 8; a width of 3 at x 20 spans 18.5 to 21.5.
        if (groundWidth > 0) Box(Obj("ground", x, y - 1), groundWidth, 1).gameObject.layer = 8;
        return p;
    }

    /// <summary>
    /// Clones made from this prefab are found by name with a "(Clone)" suffix, as
    /// Count("die(Clone)") and Kid(s, "cube(Clone)") do; a bare object with that name never
    /// matches.
    /// </summary>
    static GameObject Prefab(string name) => World.MakePrefab(Obj(name));
    /// <summary>
    /// Obj sets the position after parenting, so x and y are world coordinates and not offsets from
    /// the parent.
    /// </summary>
    static GameObject Child(GameObject parent, string name, float x = 0, float y = 0) => Obj(name, x, y, "Untagged", parent.transform);
    static Vector3 Pos(Component c) => c.transform.position;
    static Vector3 Pos(GameObject g) => g.transform.position;
    static void Run(float seconds) => World.Run(seconds);
    static void Step() => World.Step();

    /// <summary>
    /// A trigger box on a kinematic body, so the object moves only by its own script and reports
    /// overlaps rather than being pushed.
    /// </summary>
    static GameObject Body(string name, float x, float y, string tag = "Untagged", float w = 0.8f, float h = 1)
    {
        var go = Obj(name, x, y, tag);
        Box(go, w, h, trigger: true);
        Add<Rigidbody2D>(go, r => r.isKinematic = true);
        return go;
    }

    /// <summary>
    /// The projectile kind is carried only in NameProjectile, such as "Fire" or "Ice", and the tag
    /// marks it as a shot.
    /// </summary>
    static GameObject Shot(Vector3 at, string name)
    {
        var s = Body("shot", at.x, at.y, "ProjectileMain", 0.3f, 0.3f);
        Add<ProjectileB>(s, p => p.NameProjectile = name);
        return s;
    }

    /// <summary>
    /// One Step lets the shot's overlap with the target register; the shot is then destroyed so it
    /// cannot hit a second time. Callers take a further Step before they read the frozen state.
    /// </summary>
    static void Ice(Component target) { var s = Shot(Pos(target), "Ice"); Step(); Object.Destroy(s); }

    /// <summary>
    /// Searches children as well, so the boss fireball's animator on its "art" child is found; with
    /// no clip playing it yields null, which no expected name equals.
    /// </summary>
    static string Clip(Component c) => c.GetComponentInChildren<tk2dSpriteAnimator>().CurrentClip?.name;
    /// <summary>
    /// Looks only at direct children. It yields null when the child is absent, so Assert.Null on it
    /// proves a cube is gone, and it throws if two children share the name.
    /// </summary>
    static Transform Kid(Component c, string name) => c.transform.Cast<Transform>().SingleOrDefault(t => t.name == name);
    /// <summary>
    /// Counts every live object with exactly that name, so clones of different prefabs never mix.
    /// </summary>
    static int Count(string name) => World.Objects.Count(g => g.name == name);
    static Vector2 V(Component c) => c.GetComponent<Rigidbody2D>().velocity;

    // A hazard, shot or enemy in some state, put at a place once its Awake has run.
    static GameObject Killer(string kind, Vector3 at)
    {
        // Built at (50, 50), far from any target, so the Step that runs its Awake cannot touch
        // anything; only after that are the state flags set and the object moved onto the target.
        GameObject k;
        // "Fire" and "Ice" become projectiles; "Kill", "KillAll" and "Boom" become bodies tagged
        // with their own kind; every other string becomes an Enemy-tagged body.
        if (kind == "Fire" || kind == "Ice") k = Shot(new Vector3(50, 50), kind);
        else if (kind is "Kill" or "KillAll" or "Boom") k = Body(kind, 50, 50, kind);
        else
        {
            // The prefix picks the script. E00 gives EnemyE00. E07B gives EnemyE07B with
            // FrozenHold. Anything else gives Enemy1, where a "Held" prefix sets holding and
            // FrozenHold together.
            k = Body(kind, 50, 50, "Enemy");
            if (kind.StartsWith("E00")) Add<EnemyE00>(k);
            else if (kind.StartsWith("E07B")) Add<EnemyE07B>(k, e => e.FrozenHold = true);
            else Add<Enemy1>(k, e => { e.holding = kind.StartsWith("Held"); e.FrozenHold = e.holding; });
        }
        // The flags below are set only after this Step, so that code run on Awake cannot reset
        // them.
        Step();
        if (kind == "E00RunFast") k.GetComponent<EnemyE00>().EnemyState.RunFast = true;
        if (kind == "E07BFrozen") k.GetComponent<EnemyE07B>().EnemyState.Frozen = true;
        var e1 = k.GetComponent<Enemy1>()?.EnemyState;
        // Worked cases: "HeldFrozenEnemy1" is held and Frozen, and "FrozenEnemy1" is only Frozen.
        // "HeldSleeper" is held and asleep, while "Sleeper" is only asleep, and the snake test
        // expects just the held one to kill.
        if (e1 != null) { e1.Spin = kind == "Enemy1Spin"; e1.RunFast = kind == "Enemy1RunFast"; e1.Sleep = kind.EndsWith("Sleeper"); e1.Frozen = kind.EndsWith("FrozenEnemy1"); }
        // The move onto the target comes last, so the first contact happens on the caller's next
        // Step.
        k.transform.position = at;
        return k;
    }

    // ---- D1, D2: pipe snakes ----

    // A pipe snake as a level sets it, the Left kinds turned by rotate; Scale 1 holds the upright ones by the player.
    static MonoBehaviour Snake(string kind, float v, float length, int rotate = 90, float y = 0)
    {
        // Built at x 0 and height y, so with y 0 the value Out reads is the distance the snake has
        // come out of its pipe.
        var go = Body("snake", 0, y);
        Add<tk2dSpriteAnimator>(go);
        Add<tk2dSprite>(go);
        // The default arm takes "SnakeFireLeft" and also any other string.
        MonoBehaviour s = kind switch { "Snake" => Add<Snake>(go), "SnakeFire" => Add<SnakeFire>(go), "SnakeLeft" => Add<SnakeLeft>(go), _ => Add<SnakeFireLeft>(go) };
        // dynamic lets the four unrelated snake classes be filled through the same field names. A
        // misspelt field fails only when the test runs, not at compile time.
        dynamic d = s;
        d.Length = length; d.SnakeDie = Prefab("die"); d.CubeIce = Prefab("cube"); d.distanceCubeIce = 0.3f;
        // Upright kinds travel along y with VelocityY; the Left kinds travel along x with
        // VelocityX and are turned by Rotate.
        if (Upright(s)) { d.VelocityY = v; d.Scale = 1f; } else { d.VelocityX = v; d.Rotate = rotate; }
        // Both fire kinds get Scale 1 and distance -1; FireSnake later overwrites distance with 5.
        if (s is SnakeFire || s is SnakeFireLeft) { d.Scale = 1f; d.distance = -1f; }
        return s;
    }

    public static TheoryData<string> Kinds = new() { "Snake", "SnakeLeft", "SnakeFire", "SnakeFireLeft" };
    /// <summary>
    /// Out, the theories and the die-angle check all branch on this test, so the two Left kinds
    /// count as horizontal.
    /// </summary>
    static bool Upright(MonoBehaviour s) => s is Snake || s is SnakeFire;
    // how far the snake is out of its pipe, along its axis
    static float Out(MonoBehaviour s) => Upright(s) ? Pos(s).y : Pos(s).x;

    /// <summary>
    /// At speed 2 over length 2 the snake is out by t 1. It rests until t 3, is about half way,
    /// near 1, at t 3.5, is back in by t 4 and stays in until t 6.
    /// </summary>
    [Theory, MemberData(nameof(Kinds))]
    public void SnakeRisesRestsTwoSecondsSinksAndRestsAgain(string kind)
    {
        Player(20);
        var s = Snake(kind, 2, 2);
        Run(1.5f);
        Assert.Equal(2, Out(s), 1);
        Run(1.4f); // t 2.9: still at the top
        Assert.Equal(2, Out(s), 1);
        Run(0.6f); // t 3.5: going back
        Assert.InRange(Out(s), 0.3f, 1.7f);
        Run(2f); // t 5.5: at rest in the pipe
        Assert.Equal(0, Out(s), 1);
        Run(1f); // t 6.5: out again
        Assert.InRange(Out(s), 0.3f, 1.7f);
    }

    [Theory]
    [InlineData("Snake", 0, false)]
    [InlineData("SnakeFire", 0, false)]
    [InlineData("SnakeLeft", -90, false)]
    [InlineData("SnakeFireLeft", -90, false)]
    [InlineData("SnakeLeft", 90, true)]
    [InlineData("SnakeFireLeft", 90, true)]
    public void SnakeHidesWhileThePlayerIsBesideIt(string kind, int rotate, bool hidesAtFarEnd)
    {
        // Ground 60 wide (-10 to 50) keeps the player standing when it is moved beside the snake
        // at x 0.5.
        var p = Player(20, 0, 60);
        // At speed 0.25 over length 0.5 each rise or sink takes 2 s. That is slow enough that the
        // player's move at t 7 lands before the snake's next rise.
        var s = Snake(kind, 0.25f, 0.5f, rotate);
        Run(7f); // one round with the player away; back at the start
        Assert.Equal(0, Out(s), 2);
        p.transform.position = new Vector3(0.5f, 0, 0);
        Run(hidesAtFarEnd ? 8f : 4f); // unheld it would be out at t 11 and back in at t 15
        // A Left kind turned by 90 is expected to be held at full length, 0.5; every other case is
        // held at 0, inside its pipe.
        Assert.Equal(hidesAtFarEnd ? 0.5f : 0, Out(s), 2);
    }

    [Theory]
    [InlineData("Snake", "KillAll", true)]
    [InlineData("Snake", "HeldSleeper", true)]
    [InlineData("Snake", "E00RunFast", true)]
    [InlineData("Snake", "Sleeper", false)]
    [InlineData("SnakeLeft", "Kill", true)]
    [InlineData("SnakeLeft", "Enemy1Spin", true)]
    [InlineData("SnakeLeft", "Ice", false)]
    [InlineData("SnakeFire", "Fire", true)]
    [InlineData("SnakeFire", "Enemy1", false)]
    [InlineData("SnakeFireLeft", "KillAll", true)]
    [InlineData("SnakeFireLeft", "Enemy1RunFast", true)]
    public void SnakeDiesToHazardsFireAndAttackingEnemies(string kind, string other, bool dies)
    {
        Player(20);
        var s = Snake(kind, 2, 2);
        // After 0.5 s at speed 2 the snake is 1 out of its pipe, so the killer meets it mid-rise.
        Run(0.5f);
        Killer(other, Pos(s));
        Step();
        // The "die" prefab stands for the death; its count is 1 only when the snake died.
        Assert.Equal(dies ? 1 : 0, Count("die(Clone)"));
        // Destroyed Unity objects compare equal to null, so s == null is how these tests check
        // that an object is gone.
        if (!dies) { Run(0.5f); Assert.False(s == null); return; }
        var die = World.Objects.Single(g => g.name == "die(Clone)").transform;
        Assert.Equal((Vector2)Pos(s), (Vector2)die.position);
        // A Left kind at Rotate 90 gives a die object at z 270, which is -90 wrapped into 0 to
        // 360.
        Assert.Equal(Upright(s) ? 0 : 270, die.eulerAngles.z, 1); // turned back against the snake's Rotate
        // Frames are 0.02 s, so after the hit frame the snake still exists at +0.04 s and is gone
        // by +0.1 s.
        Run(0.04f);
        Assert.False(s == null); // gone 0.1 s after
        Run(0.06f);
        Assert.True(s == null);
    }

    [Theory, MemberData(nameof(Kinds))]
    public void IceShotFreezesTheSnakeInACubeForEightSeconds(string kind)
    {
        Player(20);
        var s = Snake(kind, 2, 2);
        Run(0.5f);
        Ice(s);
        Step();
        var at = Pos(s);
        // The cube is a child of the snake, so it moves and dies with it. Its offset is
        // distanceCubeIce, 0.3, along the snake's axis.
        var cube = Kid(s, "cube(Clone)");
        Assert.Equal(at + (Upright(s) ? new Vector3(0, 0.3f, 0) : new Vector3(0.3f, 0, 0)), cube.position);
        // The hold lasts 8 s. At +7.8 s the snake is unmoved, on layer 0 and playing SnakeFrozen;
        // by +8.2 s it is back on layer 12 without its cube.
        Run(7.8f);
        Assert.Equal(at, Pos(s));
        Assert.Equal((0, "SnakeFrozen"), (s.gameObject.layer, Clip(s)));
        Run(0.4f);
        Assert.True(s.gameObject.layer == 12 && cube == null);
        Run(0.2f);
        Assert.NotEqual(at, Pos(s));
    }

    [Fact]
    public void FrozenSnakeLeftStaysInItsCubeWhenItLeavesTheViewAndComesBack()
    {
        Player(20);
        var cam = Obj("camera", 0, 0, "MainCamera");
        Add<Camera>(cam);
        var s = Snake("SnakeLeft", 2, 2);
        // Gives the snake a renderer, so moving the camera 40 away takes it out of the camera's
        // view for one step.
        Add<MeshRenderer>(s.gameObject);
        Run(0.5f);
        Ice(s);
        Step();
        var at = Pos(s);
        cam.transform.position = new Vector3(40, 0, 0);
        Step();
        cam.transform.position = Vector3.zero;
        Run(1f);
        Assert.Equal(at, Pos(s));
    }

    static GameObject Fireball()
    {
        // A small trigger ball whose projectileSnake casts 0.3 against layer 8; a snake's Fire is
        // cloned from the prefab returned here.
        var f = Body("fire", 0, 0, "Untagged", 0.3f, 0.3f);
        Add<tk2dSpriteAnimator>(f);
        Add<projectileSnake>(f, p => { p.RayLength = 0.3f; p.LayerMask = 1 << 8; });
        return World.MakePrefab(f);
    }

    static MonoBehaviour FireSnake(string kind, float v, float length, bool checkSide, GameObject fire = null)
    {
        // The snake starts at y 0.2, so a player at 0.2 + dy is dy above or below it.
        dynamic s = Snake(kind, v, length, y: 0.2f);
        // Fireballs fly at (±4, ±0.5), and the signs follow the side and height of the player.
        s.Fire = fire ?? Fireball(); s.speedFireX = 4f; s.speedFireY = 0.5f; s.distance = 5f; s.checkSide = checkSide;
        return s;
    }

    static GameObject[] Fireballs() => World.Objects.Where(g => g.name == "fire(Clone)").ToArray();

    [Fact]
    public void FireSnakeSpitsAFireballThatStopsOnThePlayer()
    {
        // The player stands at x 3, right of and below the snake, so the shot goes right and down:
        // (4, -0.5).
        Player(3);
        var s = FireSnake("SnakeFire", 1, 2, false);
        Run(0.5f);
        Assert.Equal("SnakeLeftLow", Clip(s));
        Assert.Equal(-1, s.transform.localScale.x); // turned toward the player
        Run(0.04f);
        var ball = Fireballs().Single();
        Assert.Equal(new Vector2(4, -0.5f), V(ball.transform));
        Run(0.7f);
        // The 0.8-wide player at x 3 starts at 2.6, so a 0.3-wide ball stopping against it sits
        // between 2.2 and 2.8.
        Assert.InRange(Pos(ball).x, 2.2f, 2.8f);
        Assert.Equal((Vector2.zero, "FireDie"), (V(ball.transform), Clip(ball.transform)));
        Run(1f);
        Assert.True(ball == null);
    }

    [Theory]
    [InlineData("SnakeFire", 3, -1, 1, -1, "SnakeLeftLow")]
    [InlineData("SnakeFire", -3, 1, -1, 1, "SnakeLeftHigh")]
    [InlineData("SnakeFireLeft", 3, -1, 1, -1, "SnakeLeftLow")]
    [InlineData("SnakeFireLeft", -3, 1, -1, 1, "SnakeLeftHigh")]
    public void FireSnakeAimsAtThePlayersQuarterEveryFiveSeconds(string kind, float dx, float dy, int sx, int sy, string clip)
    {
        // Player right and below gives (4, -0.5) and SnakeLeftLow; player left and above gives
        // (-4, 0.5) and SnakeLeftHigh, for both fire kinds.
        Player(dx, 0.2f + dy);
        // A plain body as the fire prefab, with no projectileSnake, so nothing stops the balls and
        // every shot stays countable.
        var s = FireSnake(kind, 0, 0, false, World.MakePrefab(Body("fire", 0, 0))); // a snake that stays in its pipe
        Run(0.3f);
        Assert.Equal(clip, Clip(s));
        Run(0.3f);
        Assert.Equal(new Vector2(4 * sx, 0.5f * sy), V(Fireballs().Single().transform));
        // Shots come five seconds apart: one by t 0.6, still one at t 4.9, two by t 5.6.
        Run(4.3f);
        Assert.Single(Fireballs());
        Run(0.7f);
        Assert.Equal(2, Fireballs().Length);
    }

    [Theory]
    [InlineData("SnakeFire", false)]
    [InlineData("SnakeFire", true)]
    [InlineData("SnakeFireLeft", false)]
    [InlineData("SnakeFireLeft", true)]
    public void FireSnakeShootsFromItsPipeOrOnceWellOut(string kind, bool checkSide)
    {
        // The player is right of and below the snake, so the shot it waits for plays SnakeLeftLow.
        Player(3, -1);
        var s = FireSnake(kind, 2, 2, checkSide);
        float start = Out(s);
        while (Clip(s) != "SnakeLeftLow" && Time.time < 5) Step();
        // With checkSide the snake fires 1.5 to 2.1 out, near its length of 2; without it, it
        // fires within 0.1 of where it started.
        if (checkSide) Assert.InRange(Out(s) - start, 1.5f, 2.1f);
        else Assert.InRange(Out(s) - start, -0.1f, 0.1f);
    }

    // ---- D3: the timed fire bomb ----

    static readonly AudioClip BoomSound = new AudioClip("boom3");

    // A fire bomb as FireE10 throws one out: cloned from its prefab, then given its Speed.
    static FireBoom Bomb(float x, float y, Vector2 speed)
    {
        // hold, Damage and ground are child objects that the bomb switches on and off; the tests
        // read them through On.
        var b = Body("bomb", 0, 0, "Untagged", 0.8f, 0.8f);
        Add<tk2dSpriteAnimator>(b);
        GameObject Part(string n) => Obj(n, 0, 0, "Untagged", b.transform);
        var fb = Add<FireBoom>(b, f => { f.hold = Part("hold"); f.Damage = Part("Damage"); f.ground = Part("ground"); f.LayerMask = 1 << 8; f.layerCheckPlayer = 1 << 9; f.ThrowForce = new Vector2(6, 5); f.audioBoom3 = BoomSound; });
        fb._controller = Add<ControllerEnemy>(b); // after the bomb, whose FixedUpdate turns the mover's gravity off
        // Speed is set on the clone after Instantiate, so the bomb has it before its first step.
        var bomb = Object.Instantiate(World.MakePrefab(b), new Vector3(x, y, 0), Quaternion.identity).GetComponent<FireBoom>();
        bomb.Speed = speed;
        return bomb;
    }

    /// <summary>
    /// Reads activeSelf of a direct child; a missing part throws here instead of passing.
    /// </summary>
    static bool On(FireBoom b, string part) => Kid(b, part).gameObject.activeSelf;

    /// <summary>
    /// Floor 40 wide at y -1, so its top is at -0.5.
    /// </summary>
    static void Floor(float y = -1) => Box(Obj("floor", 0, y), 40, 1).gameObject.layer = 8;

    [Fact]
    public void FireBombLandsBurnsFiveThenTwoSecondsAndExplodes()
    {
        Player(20);
        Floor();
        var b = Bomb(0, 0, new Vector2(2, 2));
        Run(1.5f);
        // The floor's top is at -0.5 and the bomb is 0.8 tall (half-height 0.4), so at rest its
        // centre is at -0.1.
        Assert.Equal(-0.1f, Pos(b).y, 1); // landed on the floor
        Assert.InRange(Pos(b).x, 0.5f, 2f);
        Assert.Equal(("Boom1", true, true, false), (Clip(b), On(b, "hold"), On(b, "ground"), On(b, "Damage")));
        Run(4f); // t 5.5
        Assert.Equal("Boom2", Clip(b));
        Run(1.7f); // t 7.2
        Assert.Equal(("Boom3", false, true), (Clip(b), On(b, "hold"), On(b, "Damage")));
        // Comparing to a one-item array checks that the boom sound played exactly once.
        Assert.Equal(new[] { BoomSound }, AudioSource.Played);
        Run(0.3f);
        // At t 7.5 Damage is already off but the bomb still exists; it is gone by t 8.
        Assert.False(On(b, "Damage") || b == null);
        Run(0.5f);
        Assert.True(b == null);
    }

    [Fact]
    public void CarriedBombFollowsItsCarrierAndIsThrownTheWayItFaces()
    {
        var p = Player(0, 0, 40);
        var b = Bomb(3, 0, Vector2.zero);
        Run(1.5f);
        b.transform.SetParent(p.transform); // the carrier picks it up
        b.transform.position = Pos(p) + new Vector3(0, 1, 0);
        Step();
        Assert.False(On(b, "ground"));
        p.transform.position += new Vector3(2, 0, 0);
        p.transform.localScale = new Vector3(-1, 1, 1); // now facing left
        Step();
        // The player moved 2 and the bomb rides 1 above it, so the bomb is at (2, 1, 0).
        Assert.Equal(new Vector3(2, 1, 0), Pos(b));
        b.SetHold(true);
        Run(0.2f);
        Assert.Null(b.transform.parent);
        // Thrown left at 6 from x 2: after 0.2 s, 2 − 6 × 0.2 = 0.8.
        Assert.InRange(Pos(b).x, 0.8f, 1f); // thrown left at 6
        // Up at 5 from y 1 under gravity 25: 1 + 5 × 0.2 − ½ × 25 × 0.04 = 1.5.
        Assert.InRange(Pos(b).y, 1.4f, 1.5f); // and up at 5, under gravity 25
        Run(0.6f);
        // It lands on the player's 40-wide ground, whose top is at -0.5, so it comes to rest at y
        // -0.1.
        Assert.Equal(-0.1f, Pos(b).y, 2);
        Assert.Equal("Boom1", Clip(b)); // thrown over the player, it did not go off
        Assert.True(On(b, "ground"));
    }

    [Theory]
    [InlineData("Boom", true)]
    [InlineData("Fire", true)]
    [InlineData("Enemy1Spin", true)]
    [InlineData("HeldFrozenEnemy1", true)]
    [InlineData("E07BFrozen", true)]
    [InlineData("Ice", false)]
    [InlineData("FrozenEnemy1", false)]
    public void BombGoesOffAtOnceOnBoomFireAndAttackingOrHeldFrozenEnemies(string other, bool explodes)
    {
        Player(20);
        Floor();
        var b = Bomb(0, 0, Vector2.zero);
        // After 1 s the bomb has settled on the floor and is burning Boom1 when the killer
        // arrives.
        Run(1f);
        Killer(other, Pos(b));
        Run(0.1f);
        Assert.Equal(explodes ? "Boom3" : "Boom1", Clip(b));
    }

    // ---- D4: the walking fire ----

    static FireBodyB01 WalkingFire()
    {
        // Layer 12 and the Enemy tag mark it as an enemy, and StompableBig watches for the player
        // on layer 9.
        var f = Body("walking fire", 0, 0, "Enemy", 1, 1);
        f.layer = 12;
        var ce = Add<ControllerEnemy>(f);
        var ai = Add<AISimpleWalk>(f);
        var st = Add<StompableBig>(f, b => b.PlayerMask = 1 << 9);
        var text = Prefab("text");
        Add<MoveText>(text);
        var ground = Child(f, "ground");
        // The score text is a prefab; each scoring event clones it, and TextPoints reads the one
        // clone.
        return Add<FireBodyB01>(f, b => { b._controller = ce; b.aiSimpleWalk = ai; b.stompable = st; b.speed = 1; b.IceCube = Prefab("cube"); b.ground = ground; b.textPoint = text; });
    }

    /// <summary>
    /// Single throws unless exactly one text clone exists, so it also checks that only one score
    /// was shown.
    /// </summary>
    static int TextPoints() => World.Objects.Single(g => g.name == "text(Clone)").GetComponent<MoveText>().Points;

    [Fact]
    public void WalkingFireWalksAndAStompBouncesThePlayerAndScoresTheChain()
    {
        var gm = PersistentSingleton<GameManager>.Instance;
        var p = Player(-5);
        var f = WalkingFire();
        Run(1f);
        // At speed 1 for 1 s the fire is at x 1.
        Assert.Equal(1, Pos(f).x, 1);
        Assert.Equal(-1, f.transform.localScale.x); // the art faces left
        // The player is put 1.5 above and 0.2 right of the fire so that it lands on it as a stomp.
        p.transform.position = Pos(f) + new Vector3(0.2f, 1.5f, 0);
        Run(0.3f);
        Assert.True(p.GetComponent<Controller>().Speed.y > 8); // bounced off it
        // A single stomp scores 200 and counts one enemy in the chain.
        Assert.Equal((200, 200, 1), (gm.Points, gm.PointDemEnemy, gm.demEnemy));
        Assert.Equal(200, TextPoints());
        Run(1f);
        Assert.True(Pos(f).y < -2); // a stomped one falls
    }

    [Theory]
    [InlineData("Fire", 0f)]
    [InlineData("Kill", 0f)]
    [InlineData("Ice", 6f)]
    public void WalkingFireDiesToFireAndKillAndAfterSixSecondsInIce(string other, float delay)
    {
        var gm = PersistentSingleton<GameManager>.Instance;
        Player(-5);
        Floor();
        var f = WalkingFire();
        Run(0.5f);
        // The killer is destroyed after one Step, so it hits only once.
        var k = Killer(other, Pos(f));
        Step();
        Object.Destroy(k);
        if (delay > 0)
        {
            Step();
            var at = Pos(f);
            // The Step plus delay − 0.2 leaves the fire 0.2 s short of its 6 s thaw.
            Run(delay - 0.2f);
            Assert.Equal(at, Pos(f));
            // While iced the fire is on layer 0 and untagged, with its ground part on; its cube
            // sits 0.4 above it.
            Assert.Equal((0, "Untagged", true), (f.gameObject.layer, f.tag, f.ground.activeSelf));
            Assert.Equal(at + new Vector3(0, 0.4f, 0), Kid(f, "cube(Clone)").position);
            Assert.Equal(0, gm.Points);
        }
        Run(0.3f);
        // Every death scores 50, and layer 0 remains after the cube is gone.
        Assert.Equal((50, 50, 0), (gm.Points, TextPoints(), f.gameObject.layer));
        Assert.Null(Kid(f, "cube(Clone)"));
    }

    // ---- D5: the bouncing fireball ----

    static FireEnemyBossB03 BossFireball(Vector2 velocity)
    {
        var f = Body("boss fire", 0, 0, "Untagged", 0.4f, 0.4f);
        // The animator is on a child, which the Clip helper still finds.
        Add<tk2dSpriteAnimator>(Child(f, "art"));
        return Add<FireEnemyBossB03>(f, b => { b.velocity = velocity; b.LayerMask = 1 << 8; });
    }

    [Theory]
    [InlineData(4, 1, 3, 0, 1, 4, -2, 0.5f)] // a wall on the right: back at half speed
    [InlineData(-4, 1, -3, 0, 1, 4, 2, 0.5f)] // on the left
    [InlineData(1, -4, 0, -2, 4, 1, 0.5f, 2)] // the floor: x kept, y turned
    public void BossFireballFliesTillItMeetsAWallThenBouncesAtHalfSpeedAndGoes(float vx, float vy, float wx, float wy, float w, float h, float ex, float ey)
    {
        Player(20);
        // A right wall at x 3, 1 wide, has its face at 2.5; the floor case is 4 wide at y -2.
        Box(Obj("wall", wx, wy), w, h).gameObject.layer = 8;
        var f = BossFireball(new Vector2(vx, vy));
        Run(0.2f);
        Assert.Equal((new Vector2(vx, vy), "Fire"), (V(f), Clip(f)));
        while (Clip(f) != "Die" && Time.time < 1) Step();
        // Worked case: (4, 1) against the right wall becomes (-2, 0.5), so x turns and every part
        // is halved; (1, -4) on the floor becomes (0.5, 2). The ball also moves to layer 10.
        Assert.Equal((new Vector2(ex, ey), 10), (V(f), f.gameObject.layer));
        // The ball lasts about 0.3 s after Die starts: it exists at +0.28 s and is gone by +0.32
        // s.
        Run(0.28f);
        Assert.False(f == null);
        Run(0.04f);
        Assert.True(f == null);
    }

    /// Issue 22: the player bounces it back as a wall does.
    [Fact]
    public void BossFireballThatTouchesThePlayerBouncesBackAtHalfSpeed()
    {
        // The player at x 2 stands where the wall face stood in the first case, and the expected
        // velocity is the same.
        Player(2);
        var f = BossFireball(new Vector2(4, 1));
        while (Clip(f) != "Die" && Time.time < 1) Step();
        Assert.Equal(new Vector2(-2, 0.5f), V(f));
    }

    // ---- D6, D7: fish ----

    static GameObject FishPrefab()
    {
        var f = Body("fish", 0, 0, "Untagged", 0.6f, 0.6f);
        Add<tk2dSpriteAnimator>(f);
        // Each leap lasts 1.5 s, and a cube is put 0.3 off the fish when it is iced.
        var fly = Add<FishFly>(f, x => { x.TimeDuration = 1.5f; x.CubeIce = Prefab("cube"); x.distanceCubeIce = 0.3f; });
        var mouth = Child(f, "mouth");
        Box(mouth, 0.6f, 0.6f, trigger: true);
        // The trigger box on the "mouth" child reports overlaps to the FishFly it points at.
        Add<CheckFish>(mouth, c => c.fishFly = fly);
        return World.MakePrefab(f);
    }

    static FishParent Spawner()
    {
        Add<Camera>(Obj("camera", 0, 0, "MainCamera"));
        var sp = Obj("spawner");
        // The renderer and the camera at the origin keep the spawner in view.
        Add<MeshRenderer>(sp);
        // timeWait 1, jump distance in [2, 3] and jump power in [2, 3]; each launched fish draws
        // its own values from these ranges.
        return Add<FishParent>(sp, f => { f.Fish = FishPrefab(); f.timeWait = 1; f.DistanceJumpXMin = 2; f.DistanceJumpXMax = 3; f.JumpPowerMin = 2; f.JumpPowerMax = 3; });
    }

    static FishFly[] Fishes() => World.Objects.Select(g => g.GetComponent<FishFly>()).Where(f => f != null).ToArray();

    [Fact]
    public void FishSpawnerLaunchesFishThatLeapTowardThePlayerAndSinkAway()
    {
        Player(10);
        Spawner();
        Step();
        var fish = Fishes().Single();
        // Both values come from the spawner's ranges, so only their bounds can be checked.
        Assert.InRange(fish.DistanceJumpX, 2, 3);
        Assert.InRange(fish.JumpPower, 2, 3);
        Run(0.3f);
        Assert.True(Pos(fish).x > 0.2f);
        Assert.True(Pos(fish).y > 0.2f); // up the arc
        Assert.Equal(-1, fish.transform.localScale.x); // facing its way
        // Frames are 0.02 s: the Step plus 1.2 s makes t 1.22.
        Run(0.9f); // t 1.22: sixty frames on, the next fish
        Assert.Equal(2, Fishes().Length);
        Run(0.5f);
        Assert.True(fish == null); // gone 4.5 below its start
        Assert.Single(Fishes());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PlayersTouchKillsALeapingFishUnlessItIsInIce(bool iced)
    {
        // No ground, so nothing but the fish's own leap holds it up.
        var p = Player(20, 0, 0);
        var fish = Object.Instantiate(FishPrefab()).GetComponent<FishFly>();
        fish.DistanceJumpX = 2;
        fish.JumpPower = 2;
        Run(0.3f);
        if (iced) Ice(fish);
        var at = Pos(fish);
        p.transform.position = at;
        Run(0.1f);
        Assert.Equal(iced ? "Frozen" : "Die", Clip(fish));
        // The collider is off whether the fish dies or is iced, so the player cannot touch it
        // again.
        Assert.False(fish.GetComponent<BoxCollider2D>().enabled);
        Run(0.5f);
        Assert.Equal(at.x, Pos(fish).x, 3); // the leap has stopped
        // An iced fish keeps its height; a dead one drops more than 0.5 in 0.5 s.
        if (iced) Assert.Equal(at.y, Pos(fish).y, 3);
        else Assert.True(Pos(fish).y < at.y - 0.5f); // it falls
    }

    static FishRunFly RunningFish()
    {
        var f = Body("running fish", 0, 0, "Untagged", 0.6f, 0.6f);
        Add<tk2dSpriteAnimator>(f);
        Add<tk2dSprite>(f);
        var fish = Add<FishRunFly>(f, x =>
        {
            // The patrol runs 2 each side at speed 2; a player within 1.5 sets off a leap of 2
            // that takes 1 s.
            x.DistanceRunX = 2; x.DistanceWithPlayer = 1.5f; x.DistanceJumpX = 2; x.speedRun = new Vector2(2, 0); x.speedSwingUp = new Vector2(0, 2);
            // After a landing the fish climbs back at 1 per second. startRun sets it patrolling
            // from the first frame.
            x.speedUpDownAfterFrozen = new Vector2(0, 1); x.startRun = true; x.JumpPower = 1.5f; x.TimeDuration = 1; x.timeDelay = 1; x.CubeIce = Prefab("cube");
        });
        var mouth = Child(f, "mouth");
        Box(mouth, 0.6f, 0.6f, trigger: true);
        Add<checkFishRunFly>(mouth, c => c.fishRunFly = fish);
        return fish;
    }

    [Fact]
    public void RunningFishPatrolsLeapsAtThePlayerAndClimbsBackToPatrol()
    {
        var p = Player(10, -3, 40);
        var f = RunningFish();
        Run(0.5f);
        // Speed 2 for 0.5 s to the left gives x -1.
        Assert.Equal(-1, Pos(f).x, 1); // off to the left first
        Run(1.5f);
        // It reaches -2 at t 1 and turns; running back at 2 it is near 0 at t 2, facing -1.
        Assert.InRange(Pos(f).x, -0.2f, 0.2f); // turned at -2
        Assert.Equal(-1, f.transform.localScale.x);
        Run(1.5f); // t 3.5: coming back from +2
        // At t 3.5, having turned at +2 at t 3, it is near 1 and heading left.
        float x0 = Pos(f).x;
        // The player is put 1 to the right, inside the 1.5 that sets off a leap.
        p.transform.position = new Vector3(x0 + 1, -3, 0);
        Run(0.5f);
        Assert.Equal(-1, f.transform.localScale.x); // turned to the player
        Assert.True(Pos(f).y > 0.8f); // leaping
        // The player is moved away again so that no second leap follows the landing.
        p.transform.position = new Vector3(10, -3, 0);
        Run(0.7f); // t 4.7: landed 1 under its start, 2 on
        // Precision 0 rounds both sides to whole numbers, so a landing near -1 passes.
        Assert.Equal(-1, Pos(f).y, 0);
        Assert.Equal(x0 + 2, Pos(f).x, 0);
        Run(0.6f); // climbed back
        Assert.Equal(0, Pos(f).y, 3);
        float x1 = Pos(f).x;
        Run(0.3f);
        Assert.True(Pos(f).x < x1 - 0.4f); // patrolling again
    }

    [Fact]
    public void RunningFishDiesToThePlayersTouchInMidLeap()
    {
        // At x 1.2 the player is within 1.5 of the fish, so the leap starts at once.
        var p = Player(1.2f, -3, 40);
        var f = RunningFish();
        Run(0.5f);
        Assert.True(Pos(f).y > 0.4f);
        p.transform.position = Pos(f);
        Step();
        var at = Pos(f);
        Assert.Equal("Die", Clip(f));
        Assert.False(f.GetComponent<BoxCollider2D>().enabled);
        Run(0.5f);
        // A dead fish keeps its x and only falls; it is gone within a further 1.5 s.
        Assert.Equal(at.x, Pos(f).x, 3);
        Assert.True(Pos(f).y < at.y - 0.5f);
        Run(1.5f);
        Assert.True(f == null);
    }

    [Fact]
    public void RunningFishIcedBeforeAnyLeapThawsInSixSecondsAndPatrols()
    {
        Player(10, -3, 40);
        var f = RunningFish();
        // The player is 10 away, so the fish is iced while still patrolling and has not leapt.
        Run(0.3f);
        Ice(f);
        Step();
        var at = Pos(f);
        Assert.Equal("Frozen", Clip(f));
        // The cube sits exactly on the fish; distanceCubeIce is not set here.
        Assert.Equal(at, Kid(f, "cube(Clone)").position);
        // The Step plus 5.8 s leaves it just short of its 6 s thaw, still fixed and with no
        // collider.
        Run(5.8f);
        Assert.Equal(at, Pos(f));
        Assert.False(f.GetComponent<BoxCollider2D>().enabled);
        Run(0.4f);
        // After the thaw it plays Idle with its collider back, and within 0.4 s it has moved more
        // than 0.2.
        Assert.Equal("Idle", Clip(f));
        Assert.True(f.GetComponent<BoxCollider2D>().enabled);
        Assert.True(Mathf.Abs(Pos(f).x - at.x) > 0.2f);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RunningFishIcedOrKilledOnItsClimbBackStaysInIceOrFalls(bool iced)
    {
        var p = Player(1.2f, -3, 40);
        var f = RunningFish();
        Run(1f);
        // By t 1 the leap has started; moving the player away leaves the fish free to climb back.
        p.transform.position = new Vector3(10, -3, 0);
        Run(0.3f); // t 1.3: landed under its start, climbing back
        if (iced) Ice(f);
        else { Killer("Kill", Pos(f)); Step(); }
        var at = Pos(f);
        Run(0.5f);
        // An iced fish stays where it is; a killed one falls more than 0.5 in 0.5 s.
        if (iced) Assert.Equal(at, Pos(f));
        else Assert.True(Pos(f).y < at.y - 0.5f);
    }

    // ---- D8: boss 2 ----

    class Arena { public BO2Gun gun; public BO2Gear gear; public BO2Platform left, right; }

    static GameObject BomPrefab(string name, float size)
    {
        // Tagged BomBoss, the tag these tests give every boss-2 bomb; the small bombs are 0.6 wide
        // and the big ones 1.2.
        var b = Body(name, 0, 0, "BomBoss", size, size);
        Add<BomBoss>(b);
        return World.MakePrefab(b);
    }

    // The boss-2 arena: a ceiling catching the boss's bombs, a floor lighting pillars, a gear carrying two platforms.
    static Arena Boss2(bool smallVolley, bool leftSide)
    {
        var a = new Arena();
        // checkTypeBom picks the volley kind; the gun and the boss both sit at (0, 2).
        a.gun = Add<BO2Gun>(Obj("gun", 0, 2), g => g.checkTypeBom = smallVolley);
        var attack = Add<BO2Attack>(Obj("boss", 0, 2), b => b.checkSide = leftSide);
        // The gear runs at 2 over a distance of 4 and carries both platforms, which are its
        // children.
        a.gear = Add<BO2Gear>(Obj("gear", 0, -3), g => { g.Speed = 2; g.Distance = 4; });
        BO2Platform Platform(float x)
        {
            // Solid on layer 8 at y -2, so a player dropped above one lands on it.
            var pl = Obj("platform", x, -2, "Untagged", a.gear.transform);
            Box(pl, 2, 0.5f).gameObject.layer = 8;
            var top = Child(pl, "platform top", x, -1.5f);
            Box(top, 2, 0.6f, trigger: true);
            var bp = Add<BO2Platform>(pl, b => { b.check = true; b.Speed = 1; b.Length = 1; });
            // The trigger "top" links the platform under it to the gear.
            Add<checkPlatformBoss2>(top, c => { c.bo2platform = bp; c.bo2gear = a.gear; });
            return bp;
        }
        a.left = Platform(-4);
        a.right = Platform(4);
        var up = Obj("ceiling", 0, 8);
        Box(up, 20, 1, trigger: true);
        a.gun.bomUp = Add<checkBomUp>(up, c =>
        {
            c.SmallBom = BomPrefab("small bomb", 0.6f); c.BigBom = BomPrefab("big bomb", 1.2f); c.distanceBetweenSmallBom = 1;
            // Small bombs go out 1 apart from x -6 on the left side or x 4 on the right; big ones
            // from x -5 or 5.
            c.PosSmallBomLeftX = -6; c.PosSmallBomRightX = 4; c.PosBigBomLeftX = -5; c.PosBigBomRightX = 5;
            c.bo2attack = attack; c.bo2gun = a.gun; c.checkGunOnce = true;
        });
        var down = Obj("floor", 0, -5);
        Box(down, 20, 1, trigger: true);
        // The floor trigger at y -5 has both platforms and the gear, and it clones "pillar" for
        // each bomb that lands.
        a.gun.bomDown = Add<checkBomDown>(down, c => { c.bo2gun = a.gun; c.bo2gear = a.gear; c.bo2platform1 = a.left; c.bo2platform2 = a.right; c.FirePillarSmall = Prefab("pillar"); });
        return a;
    }

    // the boss fires a bomb up at the ceiling
    static void FireUp() => Object.Instantiate(BomPrefab("boss bomb", 0.6f), new Vector3(0, 5, 0), Quaternion.identity);

    /// <summary>
    /// Sorted by x so that rows can be checked in order.
    /// </summary>
    static Vector3[] Pillars() => World.Objects.Where(g => g.name == "pillar(Clone)").Select(g => Pos(g)).OrderBy(v => v.x).ToArray();

    [Fact]
    public void Boss2SmallVolleyLightsAPillarPerBombThenTheGearCarriesThePlayer()
    {
        var a = Boss2(smallVolley: true, leftSide: true);
        // No ground under the player, so it falls onto the left platform at x -4.
        var p = Player(-4, 0, 0);
        Run(1f); // the player lands on the left platform
        FireUp();
        Run(2.9f); // caught at 0.44 s; three bombs dropped 2, 2.2 and 2.4 s later
        Assert.Equal((0, 3), (Pillars().Length, Count("small bomb(Clone)")));
        Run(2.4f);
        // Three small bombs from -6, 1 apart, give pillars at -6, -5 and -4.
        Assert.Equal(new[] { -6f, -5f, -4f }, Pillars().Select(v => (float)Math.Round(v.x, 2)));
        // Precision 0 compares whole numbers, so each pillar need only round to -5.
        Assert.All(Pillars(), v => Assert.Equal(-4.8f, v.y, 0));
        Assert.Equal(0, Count("small bomb(Clone)"));
        Assert.Equal((0f, 0f), (a.left.b, a.right.b)); // the platforms stop
        float px = Pos(p).x, gx = Pos(a.gear).x;
        Run(1f);
        float moved = Pos(a.gear).x - gx;
        Assert.True(moved > 1); // the gear runs
        // The player's x moves by the same amount as the gear's, within 0.1, because it stands on
        // a platform the gear carries.
        Assert.Equal(px + moved, Pos(p).x, 1); // and the player rides with it
    }

    [Fact]
    public void Boss2BigVolleySpreadsRowsOfNineteenPillarsThenStartsTheGear()
    {
        var a = Boss2(smallVolley: false, leftSide: false);
        FireUp();
        Run(4.4f); // caught at 0.44 s; the first big bomb lands near 3.4 s
        var row = Pillars();
        Assert.Equal(19, row.Length);
        // Worked row: n 0 gives 1.4 and n 18 gives 8.6, so each pillar is 0.4 from the next.
        for (int n = 0; n < 19; n++) Assert.Equal(1.4f + 0.4f * n, row[n].x, 2);
        Assert.All(row, v => Assert.Equal(row[0].y, v.y));
        Assert.False(a.gear.start);
        Run(2.2f);
        // A second big bomb adds a second row of 19, making 38, and the gear starts.
        Assert.Equal(38, Pillars().Length);
        Assert.True(Pos(a.gear).x > 0.5f);
        Assert.Equal(0, a.left.b);
    }

    [Fact]
    public void Boss2GunFiresItsBombsAndEachVolleyKindStartsTheGearInItsTurn()
    {
        var a = Boss2(smallVolley: true, leftSide: true);
        a.gun.Bom = BomPrefab("boss bomb", 0.6f);
        float gx = Pos(a.gear).x;
        Run(6.1f); // the gun's bomb caught near 1.1 s: three small bombs land
        Assert.Equal(3, Pillars().Length);
        Assert.True(a.gear.start);
        Run(4.4f); // t 10.5: the gear went out and home; one big bomb of the next volley has landed
        // 3 small pillars plus one big row of 19 gives 22; the gear is back at its start and
        // stopped.
        Assert.Equal((22, false), (Pillars().Length, a.gear.start));
        Assert.Equal(gx, Pos(a.gear).x, 3);
        Run(2.3f); // t 12.8: the second big bomb starts the gear again
        // A second big row takes the count to 3 + 38 = 41, and the gear runs again.
        Assert.Equal(41, Pillars().Length);
        Assert.True(Pos(a.gear).x - gx > 1);
    }

    [Fact]
    public void Boss2BlockerHoldsTheBossTillTwoSecondsAfterTheGearTurnsBack()
    {
        var gear = Add<BO2Gear>(Obj("gear"), g => { g.Speed = 2; g.Distance = 1; });
        // The blocker spans x 4.5 to 5.5 and the boss body at 5.5 overlaps it.
        var box = Box(Obj("blocker", 5, 0), 1, 2, trigger: true);
        Add<checkBoss>(box.gameObject, c => c.bo2Gear = gear);
        Body("boss", 5.5f, 0, "Enemy");
        Step();
        Assert.False(box.isTrigger); // solid in the boss's way
        gear.start = true; // runs 1 at 2: turns back at 0.5 s
        Run(2.4f);
        // At t 2.4 the blocker is still solid; by t 2.6, about 2 s after the gear's turn at 0.5 s,
        // it is a trigger.
        Assert.False(box.isTrigger);
        Run(0.2f);
        Assert.True(box.isTrigger);
    }

    [Fact]
    public void Boss2WeakPointTakesAStompThenIsImmuneForThreeSeconds()
    {
        var icons = new[] { Obj("heart1"), Obj("heart2"), Obj("heart3") };
        Add<UIManager>(Obj("ui"), u => u.Health = icons);
        var weak = Obj("weak point");
        Box(weak, 1, 0.5f, trigger: true);
        // CheckBoxCollider and check are set before the first stomp; force 3 is given as set.
        var jump = Add<checkPlayerJump>(weak, j => { j.check = true; j.CheckBoxCollider = true; j.force = 3; });
        var p = Player(0, 1.5f, 0);
        var c = p.GetComponent<Controller>();
        // Puts the player back at 1.5 with no speed, so each stomp attempt starts the same way.
        void DropPlayer() { p.transform.position = new Vector3(0, 1.5f, 0); c.Speed = Vector2.zero; }
        Run(0.3f);
        Assert.True(jump.isAttacked && c.Speed.y > 8); // bounced up at 13
        // After one hit only the first icon stays active.
        Assert.Equal(new[] { true, false, false }, icons.Select(h => h.activeSelf));
        Run(1f);
        DropPlayer();
        Run(1.6f); // t 2.9: fell through it, still immune
        // At t 2.9 the player falls through the weak point, which takes no stomp within 3 s of the
        // first.
        Assert.True(Pos(p).y < -1);
        Run(0.4f);
        DropPlayer();
        Run(0.3f); // t 3.6: stomped again
        // Past the 3 s, the same drop bounces the player up again.
        Assert.True(c.Speed.y > 8);
    }
}
