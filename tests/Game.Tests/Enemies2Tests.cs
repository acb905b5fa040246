/*
 * Scene tests for the enemies E13, E14, E15, E17LavaBoy and E18: their movement and attacks, what
 * each way of dying scores, freezing in an ice cube, and being carried and thrown. Each test
 * instance first builds shared prefabs: a points popup, hit and burn effects, a CubeIce, E14's
 * shot, and E15's fire thrower with three fireballs. Enemy<T> assembles an enemy the way a scene
 * would and fills same-named public fields by reflection. Make adds each kind's quiet settings,
 * Ready puts the enemy and the player on a floor and lets them settle, and Hit lands the player on
 * the enemy or places a shot or a tagged volume on it. The tests then run World and assert flags,
 * positions, layers, GameManager scores and objects in World.Objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs C9-C13: EnemyE13, E14, E15 (with FireE15), E17LavaBoy and E18, and their death, ice and throw rules.</summary>
public class Enemies2Tests : SceneTest
{
    /// <summary>
    /// Set by Player, and read by Hit and the tests to move or check the player.
    /// </summary>
    GameObject player;
    /// <summary>
    /// xUnit creates the class anew for each test, so these prefabs are rebuilt for every test.
    /// </summary>
    readonly GameObject text, hit, burn, ice, fire14, fire15;
    readonly AudioClip stomp = new AudioClip("stomp");

    public Enemies2Tests()
    {
        text = Prefab("text"); Add<MoveText>(text);
        hit = Prefab("hit"); burn = Prefab("burn"); fire14 = Prefab("FireE14");
        ice = Prefab("ice"); Add<tk2dSpriteAnimator>(ice);
        // Cracks only after 10 s, so within these tests the cube breaks only when something cracks
        // it.
        Add<CubeIce>(ice, c => { c.timeCubeCrack = 10; c.timeCubeDestroy = 0.5f; c.EffectCubeDestroy = hit; });
        var ball = Prefab("fireball"); Add<ProjectileFireE15>(ball);
        fire15 = Prefab("FireE15");
        // the art faces left, so a speed of -x is forward and the enemy's x scale (-1 facing right) mirrors it
        Add<FireE15>(fire15, f =>
        {
            // All three throws use the same fireball prefab; only the speeds and heights differ
            // per throw.
            f.item = new[] { ball, ball, ball };
            f.speed1 = new Vector3(-2, 1, 0); f.speed2 = new Vector3(-3, 1, 0); f.speed3 = new Vector3(-4, 1, 0);
            f.height1 = 0.5f; f.height2 = 1; f.height3 = 1.5f;
        });
    }

    static GameObject Prefab(string name) => World.MakePrefab(Obj(name));
    static GameManager Game => PersistentSingleton<GameManager>.Instance;
    /// <summary>
    /// An enemy counts as gone when it is destroyed or deactivated.
    /// </summary>
    static bool Gone(Component c) => c == null || !c.gameObject.activeInHierarchy;
    /// <summary>
    /// Children are matched by prefix, so a "burn(Clone)" child counts as burn.
    /// </summary>
    static bool HasChild(Component c, string name) => c.transform.Cast<Transform>().Any(t => t.name.StartsWith(name));

    GameObject Player(float x, float y = 0.5f)
    {
        return player = PlayerAt(x, y, 0.8f).gameObject;
    }

    /// a floor whose top is at y = 0
    static void Floor(float x = 0, float w = 40) { var g = Obj("floor", x, -0.5f); g.layer = 8; Box(g, w, 1); }

    /// An enemy as a scene has it: tag "Enemy", layer 12, a solid box (feet at the pivot, or centred), a kinematic
    /// body, its mover, walker and stomp sensor, an animator, and the solid "ground" child (off) the player stands
    /// on when it is frozen; the prefabs it spawns.
    T Enemy<T>(float x, float y, bool centred = false) where T : MonoBehaviour, new()
    {
        var e = Obj(typeof(T).Name, x, y, "Enemy");
        e.layer = 12;
        // An offset of 0.4 lifts the 0.8 box so its bottom sits at the pivot; centred keeps the
        // box on the pivot.
        Add<BoxCollider2D>(e, b => { b.size = new Vector2(0.8f, 0.8f); b.offset = new Vector2(0, centred ? 0 : 0.4f); });
        Add<Rigidbody2D>(e, r => r.isKinematic = true);
        var c = Add<ControllerEnemy>(e);
        var w = Add<AISimpleWalk>(e);
        // PlayerMask 1 << 9 selects layer 9.
        var s = Add<Stompable2>(e, st => st.PlayerMask = 1 << 9);
        Add<tk2dSpriteAnimator>(e);
        var g = Obj("ground", x, y, parent: e.transform);
        g.layer = 10;
        // The ground child is 1 wide and 1.5 tall from the feet (or 1 by 1 when centred), on layer
        // 10, and starts inactive.
        Add<BoxCollider2D>(g, b => { b.size = new Vector2(1, centred ? 1 : 1.5f); b.offset = new Vector2(0, centred ? 0 : 0.75f); });
        g.SetActive(false);
        var en = Add<T>(e);
        // Each name is looked up as a public field of T; GetField returns null when T lacks that
        // field, so ?. skips the value and one helper fits every enemy type.
        foreach (var (n, v) in new (string, object)[] { ("aiSimpleWalk", w), ("_controller", c), ("stompable", s), ("ground", g),
            ("textPoint", text), ("Hiteffect", hit), ("FireBurn", burn), ("CubeIce", ice), ("EnemyStomp", stomp),
            ("HightDie", 1f), ("EndValueDie", new Vector3(2, -4, 0)) })
            typeof(T).GetField(n)?.SetValue(en, v);
        return en;
    }

    /// Each enemy with quiet settings: E13 hovers in place, E14 holds still, E18 dives on the spot; no attack window (0, 0).
    MonoBehaviour Make(string kind, float x, float y)
    {
        switch (kind)
        {
            case "E13": return Enemy<EnemyE13>(x, y);
            case "E14": return Enemy<EnemyE14>(x, y);
            case "E15":
                var e15 = Enemy<EnemyE15>(x, y);
                // E15 also gets a Hold child and its throw settings.
                e15.Hold = Obj("hold", x, y, parent: e15.transform);
                e15.FireE15 = fire15; e15.rangerThrow = 6; e15.ThrowForce = new Vector2(2, -10);
                return e15;
            default:
                var e18 = Enemy<EnemyE18>(x, y, centred: true);
                // Speed 0 keeps it on the spot; its mask selects layer 8, the layer of the floor
                // and the wall.
                e18.Speed = 0; e18.LayerMask = 1 << 8;
                return e18;
        }
    }

    /// The enemy alive and in reach: E13 hovering, E14 still in the air, E15 out of its hole throwing
    /// (the player 4 to its right with its back to it), E18 diving.
    MonoBehaviour Ready(string kind)
    {
        Floor();
        // E15 sits on the floor; the others start 2 up.
        var e = Make(kind, 0, kind == "E15" ? 0 : 2);
        // E15's player stands at x 4; for the others the player is far away at −6.
        Player(kind == "E15" ? 4 : -6);
        World.Run(0.6f);
        return e;
    }

    /// The player falling onto the enemy, or a shot ("Fire", "Ice") or a volume of that tag on it.
    void Hit(MonoBehaviour e, string cause)
    {
        var p = e.transform.position;
        var top = e.GetComponent<BoxCollider2D>().bounds.max.y;
        // Stomp: the player is put 0.65 above the enemy's box top and left to fall.
        if (cause == "stomp") { player.transform.position = new Vector3(p.x, top + 0.65f, 0); return; }
        bool shot = cause == "Fire" || cause == "Ice";
        // Otherwise a 0.5 trigger is centred 0.4 below the top. For an enemy with feet at y 2, the
        // box spans 2.0 to 2.8 and the volume 2.15 to 2.65, fully inside it.
        var v = Obj(cause, p.x, top - 0.4f, shot ? "ProjectileMain" : cause);
        Box(v, 0.5f, 0.5f, trigger: true);
        // Tagged volumes stay in place; only shots get a body and a projectile.
        if (!shot) return;
        Add<Rigidbody2D>(v, r => r.isKinematic = true);
        Add<ProjectileB>(v, b => b.NameProjectile = cause);
        // A shot lives for 0.05 s.
        Object.Destroy(v, 0.05f);
    }

    [Fact]
    public void E13DriftsLeftAtItsHeightThenLeapsAlongXAtAPlayerInItsWindowAndHoversAgain()
    {
        Floor(); Player(2);
        var e = (EnemyE13)Make("E13", 7, 3);
        // The window runs from 1 to 4 away from the player at x 2; from x 7 the distance is 5, out
        // of reach.
        e.SpeedIdle = 1; e.rangerAttaCkMin = 1; e.rangerAttackMax = 4; e.x = -3; e.HightJump = 1; e.tg = 0.5f;
        World.Run(0.9f);
        // At SpeedIdle 1 it drifts 0.9 in 0.9 s, from 7 to 6.1, at its hover height of 3.
        Assert.True(e.idle);
        Assert.Equal(6.1f, e.transform.position.x, 1);
        Assert.InRange(e.transform.position.y, 2.9f, 3.1f);
        float top = 0;
        // 85 steps, keeping its highest y.
        for (int i = 0; i < 85; i++) { World.Step(); top = Mathf.Max(top, e.transform.position.y); }
        // in the window at x 6 it stops for a 1 s wind-up, then leaps 3 to the left in an arc HightJump high
        Assert.True(e.attack);
        // It lands 3 to the left of 6, at x 3, and the arc peaks between 3.5 and 3.7.
        Assert.Equal(3f, e.transform.position.x, 1);
        Assert.InRange(top, 3.5f, 3.7f);
        World.Run(2.4f); // idle 2 s after the attack began: back up at its height, drifting on
        Assert.True(e.idle);
        Assert.InRange(e.transform.position.y, 2.9f, 3.1f);
        // Still drifting left, it has passed x 2.8.
        Assert.True(e.transform.position.x < 2.8f);
    }

    [Fact]
    public void E13LeapsItsFullTwoSecondsWhenThePlayerWalksOffDuringTheWindUp()
    {
        // From x 5 the player at x 2 is 3 away, inside the window; once a wind-up has begun, the
        // player leaving must not cut the leap short.
        Floor(); Player(2);
        var e = (EnemyE13)Make("E13", 5, 3);
        e.rangerAttaCkMin = 1; e.rangerAttackMax = 4; e.HightJump = 1; e.tg = 0.5f; // leaps on the spot, in its window
        World.Run(3.2f); // wind-up 1 s, leap 2 s, hovering again
        Assert.True(e.idle);
        World.Run(0.3f);
        player.transform.position = new Vector3(-6, 0.5f, 0); // out of the window once the next wind-up has begun
        World.Run(1.4f);
        Assert.True(e.attack); // 0.8 s into the second leap
    }

    [Fact]
    public void E14ClimbsWithinRangerMoveAndShootsOneFireE14AtAPlayerInItsWindow()
    {
        // The player at −8 is 8 away, outside the window.
        Floor(); Player(-8);
        var e = (EnemyE14)Make("E14", 0, 2);
        e.speedVertical = 2; e.rangerMove = 1; e.rangerAttaCkMin = 1; e.rangerAttackMax = 4; e.FireE14 = fire14;
        float min = 9, max = -9;
        // Over 150 steps the climb stays between 1 and 3, its start of 2 plus or minus rangerMove
        // 1, and no shot is fired.
        for (int i = 0; i < 150; i++) { World.Step(); min = Mathf.Min(min, e.transform.position.y); max = Mathf.Max(max, e.transform.position.y); }
        Assert.InRange(max, 3f, 3.1f);
        Assert.InRange(min, 0.9f, 1f);
        Assert.DoesNotContain(World.Objects, o => o.name.StartsWith("FireE14"));
        // At −2 the player is 2 away, inside the window; the shot comes between 0.9 and 1.2 s
        // later, at E14's height.
        player.transform.position = new Vector3(-2, 0.5f, 0);
        World.Run(0.9f);
        Assert.DoesNotContain(World.Objects, o => o.name.StartsWith("FireE14"));
        World.Run(0.3f);
        var shot = Assert.Single(World.Objects, o => o.name.StartsWith("FireE14"));
        var y = e.transform.position.y;
        Assert.Equal(y, shot.transform.position.y, 2);
        World.Run(0.5f);
        Assert.Equal(y, e.transform.position.y, 3); // holds still while it shoots
    }

    [Fact]
    public void E15HidesUntilThePlayerTurnsItsBackThenThrowsThreeFireballsTheWayItFaces()
    {
        // The player at x 9 faces left, toward E15 at x 5 (x scale −1).
        Floor(); Player(9).transform.localScale = new Vector3(-1, 1, 1);
        var e = (EnemyE15)Make("E15", 5, 0); // walking right, so facing right (x scale -1)
        World.Run(2f);
        // While the player faces it, E15 stays hidden: idle, on layer 10, with Hold and ground
        // active.
        Assert.True(e.idle);
        Assert.Equal(10, e.gameObject.layer);
        Assert.True(e.Hold.activeSelf);
        Assert.True(e.ground.activeSelf);
        // Turning the player right puts its back to E15, which digs up within 0.2 s and turns Hold
        // off.
        player.transform.localScale = new Vector3(1, 1, 1);
        World.Run(0.2f);
        Assert.True(e.digUp);
        Assert.False(e.Hold.activeSelf);
        World.Run(0.7f);
        Assert.True(e.throwFire);
        // 0.7 s later it throws: three fireballs, found by their component.
        var balls = World.Objects.Select(o => o.GetComponent<ProjectileFireE15>()).Where(b => b != null).ToList();
        Assert.Equal(3, balls.Count);
        var xs = balls.Select(b => b.transform.position.x).OrderBy(x => x).ToList();
        Assert.True(xs[0] > 5.5f && xs[1] > xs[0] + 0.3f && xs[2] > xs[1] + 0.3f); // each at its own speed, all to the right
    }

    [Theory]
    [InlineData("stomp")]
    [InlineData("Fire")]
    [InlineData("Ice")]
    public void AHiddenE15ShrugsOffStompsAndShots(string cause)
    {
        Floor(); Player(4).transform.localScale = new Vector3(-1, 1, 1); // facing it
        var e = (EnemyE15)Make("E15", 0, 0);
        // After 2 s E15 is hidden, with the player facing it.
        World.Run(2f);
        Hit(e, cause);
        World.Run(1f);
        Assert.True(e.idle);
        // No frozen or dying state, the tag unchanged, and no points.
        Assert.False(e.EnemyState.Frozen || e.EnemyState.Die1 || e.EnemyState.Die2);
        Assert.Equal("Enemy", e.tag);
        Assert.Equal(0, Game.Points);
    }

    [Fact]
    public void LavaBoyLeapsOnItsPeriodUpsideDownAtTheTopAndFallsDeadWhenShot()
    {
        var go = Obj("lavaboy", 0, -1);
        Box(go, 0.8f, 0.8f, trigger: true);
        var rb = Add<Rigidbody2D>(go, r => r.isKinematic = true);
        var anim = Add<tk2dSpriteAnimator>(go);
        Add<tk2dSprite>(go);
        Add<EnemyE17LavaBoy>(go, b => { b.domovey = 3; b.duringtime = 1; b.timeHold = 1; }); // a leap every 135 frames
        World.Run(1.2f);
        // At 1.2 s it is near the top at 2, its start of −1 plus domovey 3, and turned upside
        // down.
        Assert.InRange(go.transform.position.y, 1.9f, 2f);
        Assert.Equal(-1, go.transform.localScale.y);
        // At 2.3 s it is back at −1 and the right way up, and still there at 2.75 s; by 3.05 s it
        // has begun the next leap.
        World.Run(1.1f);
        Assert.Equal(-1, go.transform.position.y);
        Assert.Equal(1, go.transform.localScale.y);
        World.Run(0.45f);
        Assert.Equal(-1, go.transform.position.y);
        World.Run(0.3f);
        Assert.True(go.transform.position.y > -0.5f);
        // An Ice shot put on it, with no body of its own.
        var shot = Obj("shot", 0, go.transform.position.y, "ProjectileMain");
        Box(shot, 0.5f, 0.5f, trigger: true);
        Add<ProjectileB>(shot, b => b.NameProjectile = "Ice");
        World.Run(0.1f);
        // Die is a placeholder clip, so CurrentClip carries the played name.
        Assert.Equal("Die", anim.CurrentClip.name);
        // The body turns non-kinematic so it falls more than 0.5 in 0.5 s, and it is destroyed
        // within the next 1.5 s.
        Assert.False(rb.isKinematic);
        var y = go.transform.position.y;
        World.Run(0.5f);
        Assert.True(go.transform.position.y < y - 0.5f);
        World.Run(1.5f);
        Assert.True(go == null);
    }

    [Fact]
    public void E18WaitsThenDivesRightAndIsGoneWhenItsRayMeetsAWall()
    {
        Floor(); Player(-6);
        // The wall box spans x 6.0 to 7.0, on layer 8, which E18's mask selects.
        var wall = Obj("wall", 6.5f, 2); wall.layer = 8; Box(wall, 1, 4);
        var e = (EnemyE18)Make("E18", 0, 2);
        // Speed 3 replaces Make's 0, so this E18 moves.
        e.Speed = 3;
        var anim = e.GetComponent<tk2dSpriteAnimator>();
        World.Run(0.3f);
        // Idle for the first 0.3 s, still at x 0.
        Assert.Equal("Idle", anim.CurrentClip.name);
        Assert.Equal(0, e.transform.position.x);
        World.Run(0.7f);
        // By 1 s it attacks, turned to 270 degrees and at x 1.6 to 1.8; at speed 3 it needs about
        // 1.27 s more to reach x 5.5, so it still exists at 2.1 s and is gone by 2.4 s.
        Assert.Equal("Attack", anim.CurrentClip.name);
        Assert.Equal(270, e.transform.eulerAngles.z);
        Assert.InRange(e.transform.position.x, 1.6f, 1.8f);
        World.Run(1.1f);
        Assert.False(e == null);
        World.Run(0.3f); // its 0.5 ray reaches the wall at x 5.5
        Assert.True(e == null);
    }

    [Theory]
    [InlineData("E13", "stomp", 200, 1f)]
    [InlineData("E13", "Thung", 200, 1f)]
    [InlineData("E13", "Fire", 50, 2f)]
    [InlineData("E13", "Kill", 50, 2f)]
    [InlineData("E13", "KillAll", 50, 2f)]
    [InlineData("E13", "BrickUp", 50, 2f)]
    [InlineData("E13", "Boom", 50, 2f)]
    [InlineData("E13", "Lava", 0, 0.5f)]
    [InlineData("E14", "stomp", 200, 1f)]
    [InlineData("E14", "Thung", 200, 1f)]
    [InlineData("E14", "Fire", 50, 2f)]
    [InlineData("E14", "Kill", 50, 2f)]
    [InlineData("E14", "KillAll", 50, 2f)]
    [InlineData("E14", "BrickUp", 50, 2f)]
    [InlineData("E14", "Boom", 50, 2f)]
    [InlineData("E14", "Lava", 0, 0.5f)]
    [InlineData("E15", "stomp", 200, 0.5f)]
    [InlineData("E15", "Fire", 50, 2f)]
    [InlineData("E15", "Kill", 50, 2f)]
    [InlineData("E15", "KillAll", 50, 2f)]
    [InlineData("E15", "BrickUp", 50, 2f)]
    [InlineData("E15", "Boom", 50, 2f)]
    [InlineData("E15", "Lava", 0, 0.5f)]
    [InlineData("E18", "stomp", 200, 1f)]
    [InlineData("E18", "Fire", 50, 1f)]
    [InlineData("E18", "Kill", 50, 1f)]
    [InlineData("E18", "BrickUp", 50, 1f)]
    public void EachDeathScoresShowsItsPointsAndRemovesTheEnemy(string kind, string cause, int points, float after)
    {
        // Stomp and Thung score 200; Fire, killers, BrickUp and Boom score 50; lava scores 0 and
        // leaves a burn child instead of a popup. after is when the body should go, checked
        // between after − 0.1 and after + 0.2 s after the hit.
        var e = Ready(kind);
        Hit(e, cause);
        World.Run(0.1f);
        Assert.Equal(points, Game.Points);
        if (kind != "E18") Assert.Equal("Untagged", e.tag); // E18 keeps its tag
        // The death moves it off enemy layer 12.
        Assert.NotEqual(12, e.gameObject.layer);
        var pop = World.Objects.Select(o => o.GetComponent<MoveText>()).Where(m => m != null).ToList();
        if (points == 0) Assert.True(HasChild(e, "burn") && pop.Count == 0);
        else Assert.Equal(points, Assert.Single(pop).Points);
        if (points == 200)
        {
            Assert.Equal(200, Game.PointDemEnemy); // the next stomp in the chain scores 400
            Assert.Equal(1, Game.demEnemy);
            if (cause == "stomp") Assert.Contains(stomp, AudioSource.Played);
            // A 200-point death squashes it to a y scale of 0.3, except for E18.
            if (kind != "E18") Assert.Equal(0.3f, e.transform.localScale.y, 3);
        }
        World.Run(after - 0.2f);
        Assert.False(Gone(e));
        World.Run(0.3f);
        Assert.True(Gone(e));
    }

    [Theory]
    [InlineData("E13")]
    [InlineData("E14")]
    [InlineData("E15")]
    [InlineData("E18")]
    public void AnIceShotFreezesItSixSecondsInItsCubeAndThePlayerCanStandOnIt(string kind)
    {
        var e = Ready(kind);
        // dynamic reaches EnemyState, ground and SetHold by name on each enemy type.
        dynamic d = e;
        Hit(e, "Ice");
        World.Run(1f);
        Assert.True(d.EnemyState.Frozen);
        Assert.Equal(10, e.gameObject.layer);
        // Exactly one CubeIce child holds the frozen enemy.
        Assert.True(e.GetComponentsInChildren<CubeIce>().Length == 1);
        var top = ((GameObject)d.ground).GetComponent<BoxCollider2D>().bounds.max.y;
        // Dropped 2 above the ground child's top, the player lands on it, with its pivot 0.5 above
        // the top.
        player.transform.position = new Vector3(e.transform.position.x, top + 2, 0);
        World.Run(1f);
        Assert.True(player.GetComponent<Controller>().State.IsGrounded);
        Assert.Equal(top + 0.5f, player.transform.position.y, 1);
        // Still frozen 5.9 s after the shot; thawed by 6.1 s, with its cube removed.
        World.Run(3.9f);
        Assert.True(d.EnemyState.Frozen);
        World.Run(0.2f);
        Assert.False(d.EnemyState.Frozen);
        Assert.Empty(e.GetComponentsInChildren<CubeIce>());
    }

    [Theory]
    [InlineData("E14")]
    [InlineData("E18")]
    public void FrozenAgainAfterAThawItKeepsItsNewIce(string kind)
    {
        var e = Ready(kind);
        dynamic d = e;
        Hit(e, "Ice");
        // One step so the shot has frozen it before it is parented.
        World.Step();
        e.transform.SetParent(player.transform); // carried through the first freeze, let go at the thaw
        World.Run(6.5f);
        Assert.False(d.EnemyState.Frozen);
        e.transform.SetParent(null);
        Hit(e, "Ice");
        World.Run(1f);
        Assert.True(d.EnemyState.Frozen);
        // Exactly one CubeIce after the second freeze.
        Assert.Single(e.GetComponentsInChildren<CubeIce>());
        // E18's ground child is active again, so the player can stand on it.
        if (kind == "E18") Assert.True(((EnemyE18)e).ground.activeSelf);
    }

    [Theory]
    [InlineData("E13", 50)]
    [InlineData("E14", 50)]
    [InlineData("E15", 50)]
    [InlineData("E18", 0)]
    public void AFrozenEnemyIsCarriedAndWhenThrownWithSetHoldDiesWhereItLands(string kind, int points)
    {
        var e = Ready(kind);
        dynamic d = e;
        Hit(e, "Ice");
        World.Run(1f);
        // The player moves to x −3, away from where the enemy froze.
        player.transform.position = new Vector3(-3, 0.5f, 0);
        e.transform.SetParent(player.transform); // picked up, held over the head
        e.transform.position = new Vector3(-3, 1.5f, 0);
        World.Run(0.2f);
        player.transform.position = new Vector3(-2, 0.5f, 0);
        World.Step();
        // Moving the player 1 to the right carries the enemy from −3 to −2, and its ground child
        // is off while it is carried.
        Assert.Equal(-2, e.transform.position.x, 2);
        Assert.False(((GameObject)d.ground).activeSelf);
        // SetHold(true) throws it: 0.1 s later it is still above 0.2, and within 4 s it is gone,
        // scoring 50, or 0 for E18.
        d.SetHold(true);
        World.Run(0.1f);
        Assert.True(e.transform.position.y > 0.2f);
        World.Run(4f);
        Assert.True(Gone(e));
        Assert.Equal(points, Game.Points);
    }
}
