/*
 * Exercises enemy scripts in a stepped physics scene. Helper builders place ground on layer 8, a
 * player, enemies on layer 12 with their standard wiring, trigger volumes, and registered prefabs.
 * Each test then advances time with World.Step or World.Run (in seconds) and checks positions,
 * flags, clone counts and the GameManager singleton's points and chain counters. Clones are looked
 * up by the "(Clone)" suffix on their prefab's name, so each prefab needs a name of its own within
 * a test. Point totals are asserted as exact values, so every test expects the singleton to start
 * from zero.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemiesTests : SceneTest
{
    static GameManager GM => PersistentSingleton<GameManager>.Instance;
    /// <summary>
    /// Names are matched exactly, so "shot" and "shot(Clone)" are counted apart.
    /// </summary>
    static int Count(string name) => World.Objects.Count(g => g.name == name);
    /// <summary>
    /// Returns null when no object has the name, so a test that reads a member of the result fails
    /// with a null reference rather than an assertion message.
    /// </summary>
    static GameObject Find(string name) => World.Objects.FirstOrDefault(g => g.name == name);

    /// <summary>
    /// set runs before World.MakePrefab, so every component and child it adds is already on the
    /// object when it is registered.
    /// </summary>
    static GameObject Prefab(string name, Action<GameObject> set = null)
    {
        var go = Obj(name);
        set?.Invoke(go);
        return World.MakePrefab(go);
    }

    /// <summary>
    /// A solid, non-trigger box on layer 8, the layer the bombs' LayerMask 1 &lt;&lt; 8 and the
    /// crawler's PlatformMask 1 &lt;&lt; 8 select.
    /// </summary>
    static GameObject Ground(float x, float y, float w, float h)
    {
        var g = Obj("ground", x, y);
        g.layer = 8;
        Box(g, w, h);
        return g;
    }

    static GameObject Player(float x, float y) => PlayerAt(x, y, 0.8f).gameObject;

    /// A trigger with a body and the tag the scripts test: a player's shot, a kill volume, lava, an enemy.
    static GameObject Volume(string tag, float x, float y, string projectile = null)
    {
        // Name and tag both come from tag, so a volume can be found by its tag string.
        var v = Obj(tag, x, y, tag);
        Box(v, 1, 1, true);
        // Kinematic, so gravity never moves it; it stays where the test puts it.
        Add<Rigidbody2D>(v, r => r.isKinematic = true);
        // Only shots get a ProjectileB; its NameProjectile ("Fire" or "Ice") is what the knockout
        // and freeze tests vary.
        if (projectile != null) Add<ProjectileB>(v, p => p.NameProjectile = projectile);
        return v;
    }

    /// An enemy as the scenes build it: a trigger box on the Enemy layer, a kinematic body, its mover,
    /// walker and stomp sensor, a "ground" child (Platforms layer) to stand on while frozen, and the
    /// prefabs it clones (points popup, hit effect, flames, ice cube).
    static T Enemy<T>(float x, float y, Action<T> set = null) where T : MonoBehaviour, new()
    {
        // Named after T, tagged "Enemy" and put on layer 12, the layer a thawed enemy is expected
        // back on in the ice test.
        var go = Obj(typeof(T).Name, x, y, "Enemy");
        go.layer = 12;
        Box(go, 1, 1, true);
        Add<Rigidbody2D>(go, r => r.isKinematic = true);
        // Every enemy gets the same components and prefabs whatever T is; each pair names a public
        // field that a given enemy script may or may not declare.
        var wiring = new (string, object)[]
        {
            ("_controller", Add<ControllerEnemy>(go)),
            ("aiSimpleWalk", Add<AISimpleWalk>(go)),
            ("stompable", Add<Stompable2>(go, s => s.PlayerMask = 1 << 9)),
            ("ground", Platform(go)),
            ("textPoint", Prefab("points", g => Add<MoveText>(g))),
            ("Hiteffect", Prefab("hit")),
            ("FireBurn", Prefab("burn")),
            ("CubeIce", Prefab("cube", g => Add<tk2dSpriteAnimator>(g))),
        };
        var e = Add<T>(go);
        // Type.GetField(string) finds public fields only and returns null for a name T lacks; ?.
        // then skips that assignment, so the one list serves every enemy type the tests build. set
        // runs last, so a test can overwrite any wired field.
        foreach (var (field, value) in wiring) typeof(T).GetField(field)?.SetValue(e, value);
        set?.Invoke(e);
        return e;
    }

    static GameObject Platform(GameObject enemy)
    {
        // Placed at the enemy's position and parented to it, so it moves with the enemy.
        var g = Obj("standOn", enemy.transform.position.x, enemy.transform.position.y, parent: enemy.transform);
        // Layer 10 is also the layer a frozen enemy is moved to in the ice tests. The child starts
        // inactive, so it adds no solid surface until something switches it on.
        g.layer = 10;
        Box(g, 1, 1);
        g.SetActive(false);
        return g;
    }

    static GameObject Shot() => Prefab("shot", g =>
    {
        Box(g, 0.5f, 0.5f, true);
        Add<Rigidbody2D>(g, r => r.isKinematic = true);
        Add<ControllerEnemy>(g);
        // The shot's walker starts with GoesRightInitially false.
        Add<AISimpleWalk>(g, w => w.GoesRightInitially = false);
    });

    /// Drops the player from just above the enemy's head, lets it bounce off, and takes it away.
    static void Stomp(GameObject player, Component enemy)
    {
        // The player starts from rest 1.6 above the enemy's position, so every stomp lands the
        // same way. It is then moved back to (-8, 0.5), well left of every enemy the tests place,
        // so it cannot stomp or touch one again by accident.
        player.transform.position = enemy.transform.position + new Vector3(0, 1.6f, 0);
        player.GetComponent<Controller>().Speed = Vector2.zero;
        World.Run(0.3f);
        player.transform.position = new Vector3(-8, 0.5f, 0);
    }

    // ---- C3 hopper ----
    [Fact]
    public void HopperHopsUntilStompedThenWalksAndIsSquashedByTheSecondStomp()
    {
        Ground(0, -0.5f, 20, 1);
        var player = Player(-8, 0.5f);
        // Heath 2 means the first stomp only takes one away and the second squashes it.
        var e = Enemy<EnemyE04>(0, 0.5f, x => { x.Heath = 2; x.SpeedJump = new Vector2(1, 6); x.Speed = 2; });
        float top = 0;
        // Samples the highest y over 50 steps. The hopper starts at 0.5, so a top above 1.5 means
        // it rose more than a unit off the ground.
        for (int i = 0; i < 50; i++) { World.Step(); top = Mathf.Max(top, e.transform.position.y); }
        Assert.True(top > 1.5f);
        Stomp(player, e);
        Assert.Equal(1, e.Heath);
        // After a second to settle, it walks for 0.5 s at Speed 2, covering 2 × 0.5 = 1 unit at
        // ground height 0.5, which the next two assertions check.
        World.Run(1f);
        float x = e.transform.position.x;
        World.Run(0.5f);
        Assert.Equal(0.5f, e.transform.position.y, 2);
        Assert.Equal(x + 1, e.transform.position.x, 1);
        Stomp(player, e);
        // Squashed: 200 points for the stomp, a popup showing the same value, y scale cut to 0.3,
        // and the object destroyed within a second.
        Assert.Equal(200, GM.Points);
        Assert.Equal(200, Find("points(Clone)").GetComponent<MoveText>().Points);
        Assert.Equal(0.3f, e.transform.localScale.y, 3);
        World.Run(1f);
        Assert.True(e == null);
    }

    // ---- C4 swooper ----
    static EnemyE05 Swooper(float x, float y)
    {
        // Built by hand rather than with Enemy<T>: only a controller with Gravity 0, so it hangs
        // at its start height, and a stomp sensor are wired. rangerAttack 3 and speed (2, -4) are
        // the values the dive test relies on.
        var go = Obj("EnemyE05", x, y, "Enemy");
        go.layer = 12;
        Box(go, 1, 1, true);
        Add<Rigidbody2D>(go, r => r.isKinematic = true);
        var c = Add<ControllerEnemy>(go, k => k.Gravity = 0);
        var st = Add<Stompable2>(go, s => s.PlayerMask = 1 << 9);
        return Add<EnemyE05>(go, e =>
        {
            e._controller = c; e.stompable = st; e.rangerAttack = 3; e.speedIdle = 0.5f;
            e.chooseVelocity = true; e.speed = new Vector2(2, -4);
        });
    }

    /// Issue 22: a random swoop goes the way a chosen one does.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SwooperDivesAtAPlayerInRangeAndClimbsBackToItsHeight(bool random)
    {
        Ground(0, -0.5f, 20, 1);
        var player = Player(6, 0.5f);
        var e = Swooper(0, 3);
        // Setting MinSpeed and MaxSpeed both to speed leaves no range, so the random case must
        // follow the same path as the chosen velocity.
        if (random) { e.chooseVelocity = false; e.MinSpeed = e.MaxSpeed = e.speed; }
        // The player at x 6 is beyond rangerAttack 3, so after a second the swooper is still
        // exactly at (0, 3).
        World.Run(1f);
        Assert.Equal(new Vector3(0, 3, 0), e.transform.position);
        // Now 2 away, inside range. At a downward speed of 4, 0.4 s can take it 1.6 down to about
        // 1.4, below the asserted 2.
        player.transform.position = new Vector3(2, 0.5f, 0);
        World.Run(0.4f);
        Assert.True(e.transform.position.y < 2);
        // After 1.5 s more it must be back within about half a unit of its start height of 3, and
        // left of its start.
        World.Run(1.5f);
        Assert.InRange(e.transform.position.y, 2.45f, 3.55f);
        Assert.True(e.transform.position.x < -0.5f);
    }

    [Fact]
    public void StompedSwooperScoresByTheStompCountAndStopsForGood()
    {
        Ground(0, -0.5f, 20, 1);
        var player = Player(-8, 0.5f);
        var e = Swooper(0, 3);
        // Starting the chain counter at 1 makes this stomp score 400 rather than the 200 a first
        // stomp scores in the chain test; the counter then moves on to 2.
        GM.demEnemy = 1;
        World.Step();
        Stomp(player, e);
        Assert.Equal(400, GM.Points);
        Assert.Equal(2, GM.demEnemy);
        // The stomp must have logged a line containing "WaitForHeath".
        Assert.Contains(Debug.Lines, l => l.Contains("WaitForHeath"));
        World.Run(1f);
        // A second later it is neither attacking nor idle, and a second stomp adds nothing to the
        // 400.
        Assert.False(e.attack || e.idle);
        Stomp(player, e);
        Assert.Equal(400, GM.Points);
    }

    // ---- C5, C6 shooters ----
    [Fact]
    public void ShooterFiresAShotAheadEveryIdleAndAttackCycle()
    {
        Ground(0, -0.5f, 40, 1);
        Player(-8, 0.5f);
        // At SpeedFire (3, 0), a shot travels 3 × 0.5 = 1.5 units in half a second, as asserted
        // below.
        Enemy<EnemyE08C>(0, 0.5f, e => { e.FireE08 = Shot(); e.SpeedFire = new Vector2(3, 0); });
        // The first shot appears between 2.9 and 3.1 s, just ahead of the enemy, at x between 0.87
        // and 1.
        World.Run(2.9f);
        Assert.Equal(0, Count("shot(Clone)"));
        World.Run(0.2f);
        var shot = Find("shot(Clone)").transform;
        Assert.InRange(shot.position.x, 0.87f, 1);
        float x = shot.position.x;
        World.Run(0.5f);
        Assert.Equal(x + 1.5f, shot.position.x, 2);
        // The second shot appears between 6.6 and 6.8 s, while the first is still alive on the
        // 40-wide ground.
        World.Run(3.4f);
        Assert.Equal(1, Count("shot(Clone)"));
        World.Run(0.2f);
        Assert.Equal(2, Count("shot(Clone)"));
    }

    [Fact]
    public void IceShooterPutsAShotAheadEveryIdleAndAttackCycle()
    {
        Ground(0, -0.5f, 40, 1);
        Player(-8, 0.5f);
        // No SpeedFire is set here. The first shot is at x 0.87 after 3.1 s, and the second
        // appears between 6.9 and 7.1 s.
        Enemy<EnemyE08Ice>(0, 0.5f, e => e.FireE08 = Shot());
        World.Run(3.1f);
        Assert.Equal(0.87f, Find("shot(Clone)").transform.position.x, 2);
        World.Run(3.8f);
        Assert.Equal(1, Count("shot(Clone)"));
        World.Run(0.2f);
        Assert.Equal(2, Count("shot(Clone)"));
    }

    // ---- C7 thrower ----
    static GameObject Fireball() => Prefab("fireball", g =>
    {
        Box(g, 0.5f, 0.5f, true);
        Add<Rigidbody2D>(g, r => r.isKinematic = true);
        var c = Add<ControllerEnemy>(g);
        Add<tk2dSpriteAnimator>(g);
        // Not built through Enemy<T>, so the fireball's controller is linked to its FireEnemyE10
        // by hand.
        Add<FireEnemyE10>(g, f => f._controller = c);
    });

    [Fact]
    public void ThrowerSendsUpASpawnerThatLaunchesItsFireballs()
    {
        Ground(0, -0.5f, 20, 1);
        Player(-8, 0.5f);
        var ball = Fireball();
        // One speed per item, in order. The same ball prefab fills all four slots, so only the
        // Speed values tell the clones apart.
        var speeds = new[] { new Vector2(-2, 3), new Vector2(-1, 4), new Vector2(1, 4), new Vector2(2, 3) };
        var spawner = Prefab("spawner", g => Add<FireE10>(g, f =>
        {
            f.item = new[] { ball, ball, ball, ball };
            f.speed1 = speeds[0]; f.speed2 = speeds[1]; f.speed3 = speeds[2]; f.speed4 = speeds[3];
        }));
        Enemy<EnemyE10>(0, 0.5f, e => e.FireE10 = spawner);
        // The spawner appears between 4.4 and 4.5 s at (0, 2.05), above the thrower at y 0.5.
        World.Run(4.4f);
        Assert.Equal(0, Count("spawner(Clone)"));
        World.Run(0.1f);
        Assert.Equal(new Vector3(0, 2.05f, 0), Find("spawner(Clone)").transform.position);
        var balls = World.Objects.Where(g => g.name == "fireball(Clone)").Select(g => g.GetComponent<FireEnemyE10>()).ToList();
        // Assert.Equal compares sequences in order, so the clones as listed must carry speed1 to
        // speed4 in turn.
        Assert.Equal(speeds, balls.Select(b => b.Speed));
        World.Run(0.2f);
        // After 0.2 s, every ball has risen above 2.3, and the first and last, with x speeds -2
        // and 2, sit either side of x 0.
        Assert.All(balls, b => Assert.True(b.transform.position.y > 2.3f));
        Assert.True(balls[0].transform.position.x < -0.2f && balls[3].transform.position.x > 0.2f);
        // Two seconds later, the spawner and all its balls are gone.
        World.Run(2f);
        Assert.Equal(0, Count("spawner(Clone)") + Count("fireball(Clone)"));
    }

    [Fact]
    public void ThrowersBombsMadeWithTheirDamageBoxOnWaitForTheirFuse()
    {
        Ground(0, -0.5f, 20, 1);
        Player(-8, 0.5f);
        var bomb = Prefab("bomb", g =>
        {
            Box(g, 0.8f, 0.8f, true);
            Add<Rigidbody2D>(g, r => r.isKinematic = true);
            Add<tk2dSpriteAnimator>(g);
            // Makes an untagged child of the bomb unless a tag is given. Damage is tagged "Boom",
            // the tag that knocks an enemy out with no hit effect in the shared-rules test.
            GameObject Part(string n, string tag = "Untagged") => Obj(n, tag: tag, parent: g.transform);
            var damage = Part("Damage", "Boom");
            Box(damage, 1.5f, 1.5f, true); // on in the prefab: FireBoom.Start switches it off
            // LayerMask 1 << 8 selects the ground layer; layerCheckPlayer 1 << 9 is the same mask
            // the stomp sensors use as PlayerMask.
            var fb = Add<FireBoom>(g, f => { f.hold = Part("hold"); f.Damage = damage; f.ground = Part("ground"); f.LayerMask = 1 << 8; f.layerCheckPlayer = 1 << 9; });
            fb._controller = Add<ControllerEnemy>(g);
        });
        var spawner = Prefab("spawner", g => Add<FireE10>(g, f =>
        {
            f.item = new[] { bomb, bomb, bomb };
            f.speed1 = new Vector2(-2, 3); f.speed2 = new Vector2(0, 4); f.speed3 = new Vector2(2, 3);
        }));
        Enemy<EnemyE10>(0, 0.5f, e => e.FireE10 = spawner);
        // By 4.6 s all three bombs are out, yet none has reached boom3 and each Damage child is
        // inactive, so a fresh bomb waits before it can hurt anything.
        World.Run(4.6f);
        var bombs = World.Objects.Where(g => g.name == "bomb(Clone)").Select(g => g.GetComponent<FireBoom>()).ToList();
        Assert.Equal(3, bombs.Count);
        Assert.All(bombs, b => Assert.False(b.boom3 || b.Damage.activeSelf));
    }

    // ---- C8 crawler ----
    [Fact]
    public void CrawlerCrawlsRoundItsBlockTurningAtEachCorner()
    {
        // The ground block, 4 wide at x 0, is what the crawler circles; the player is kept out of
        // the way at (-8, 5).
        Ground(0, -0.5f, 4, 1);
        Player(-8, 5);
        var go = Obj("EnemyE12", 0, 0.3f, "Enemy");
        go.layer = 12;
        Box(go, 0.5f, 0.5f, true);
        Add<Rigidbody2D>(go, r => r.isKinematic = true);
        // PlatformMask 1 << 8 makes the ground the surface it follows, and it gets the same
        // inactive standOn child as the other enemies.
        Add<EnemyE12>(go, x => { x.speed = 2; x.tg = 0.25f; x.PlatformMask = 1 << 8; x.ground = Platform(go); });
        var t = go.transform;
        // Moving left at speed 2, it covers about a unit in the first 0.5 s. Each later check
        // finds it on the next face with its z rotation up by 90: left side at 90, underside at
        // 180, right side at 270, back on top at 0, going anticlockwise.
        World.Run(0.5f);
        Assert.InRange(t.position.x, -1, -0.9f);
        World.Run(1.2f);
        Assert.True(t.position.x < -2 && t.position.y < 0);
        Assert.Equal(90, t.eulerAngles.z, 1);
        World.Run(1.3f);
        Assert.True(t.position.y < -1 && t.position.x > -1);
        Assert.Equal(180, t.eulerAngles.z, 1);
        World.Run(1.6f);
        Assert.True(t.position.x > 2);
        Assert.Equal(270, t.eulerAngles.z, 1);
        World.Run(1.5f);
        Assert.True(t.position.y > 0 && t.position.x < 1.5f);
        Assert.Equal(0, t.eulerAngles.z, 1);
    }

    // ---- the rules the enemies share ----
    [Theory]
    [InlineData("ProjectileMain", "Fire", 1)]
    [InlineData("Kill", null, 1)]
    [InlineData("KillAll", null, 1)]
    [InlineData("BrickUp", null, 1)]
    [InlineData("Boom", null, 0)]
    public void ShotsAndKillVolumesKnockTheEnemyOutForItsPoints(string tag, string projectile, int hitEffects)
    {
        Ground(0, -0.5f, 20, 1);
        Player(-8, 0.5f);
        // EndValueDie and HightDie shape the fall after a knockout. About a second in, the enemy
        // is near (1, 1), and it is destroyed roughly a second after that.
        var e = Enemy<EnemyE10>(0, 0.5f, x => { x.EndValueDie = new Vector3(2, -3, 0); x.HightDie = 2; });
        World.Run(0.5f);
        // Placed right on the enemy at (0, 0.5), so one step brings the contact.
        Volume(tag, 0, 0.5f, projectile);
        World.Step();
        Assert.True(e.EnemyState.Die1);
        // Worth 50 points, shown by a popup at y 1.3, 0.8 above the enemy. The enemy then loses
        // its tag and layer, and the points stay at 50 through the fall.
        Assert.Equal(50, GM.Points);
        var popup = Find("points(Clone)");
        Assert.Equal(50, popup.GetComponent<MoveText>().Points);
        Assert.Equal(1.3f, popup.transform.position.y, 1);
        Assert.Equal(hitEffects, Count("hit(Clone)"));
        Assert.Equal(("Untagged", 0), (e.tag, e.gameObject.layer));
        World.Run(0.98f);
        Assert.Equal(1, e.transform.position.x, 1);
        Assert.Equal(1, e.transform.position.y, 1);
        World.Run(1.04f);
        Assert.True(e == null);
        Assert.Equal(50, GM.Points);
    }

    [Fact]
    public void StompsSquashEnemiesForADoublingChainOfPoints()
    {
        Ground(0, -0.5f, 20, 1);
        var player = Player(-8, 0.5f);
        var a = Enemy<EnemyE08C>(0, 0.5f, e => e.FireE08 = Shot());
        var b = Enemy<EnemyE08C>(4, 0.5f, e => e.FireE08 = Shot());
        World.Step();
        Stomp(player, a);
        Assert.Equal(200, GM.Points);
        Assert.Equal(new Vector3(1, 0.3f, 1), a.transform.localScale);
        Assert.Equal("Untagged", a.tag);
        Stomp(player, b);
        // The chain doubles: the first stomp scores 200 and the second 400, for 600 in all, with
        // PointDemEnemy at 400 and demEnemy at 2. Each popup shows its own stomp's score.
        Assert.Equal((600, 400, 2), (GM.Points, GM.PointDemEnemy, GM.demEnemy));
        Assert.Equal(new[] { 200, 400 }, World.Objects.Select(g => g.GetComponent<MoveText>()).Where(m => m != null).Select(m => m.Points).OrderBy(p => p));
        World.Run(0.4f);
        Assert.True(a == null && b == null);
    }

    /// Issue 7: an enemy that touches a spinning Enemy1, or a thrown frozen EnemyE16IdleBullet (whose
    /// FrozenHold the scripts read through EnemyE16), is knocked out; a frozen bullet not thrown is harmless.
    [Theory]
    [InlineData(typeof(Enemy1), true, false, false, true)]
    [InlineData(typeof(Enemy1), false, false, false, false)]
    [InlineData(typeof(EnemyE16IdleBullet), false, true, true, true)]
    [InlineData(typeof(EnemyE16IdleBullet), false, true, false, false)]
    public void AttackingOrThrownEnemiesKnockOutTheEnemiesTheyTouch(Type kind, bool spin, bool frozen, bool held, bool dies)
    {
        Ground(0, -0.5f, 20, 1);
        Player(-8, 0.5f);
        var e = Enemy<EnemyE08C>(0, 0.5f, x => x.FireE08 = Shot());
        // The toucher is a volume tagged "Enemy" on layer 12 like a real enemy, with the script
        // under test added by type. It starts 5 units away, so nothing touches before its flags
        // are set.
        var other = Volume("Enemy", 5, 0.5f);
        other.layer = 12;
        var o = other.AddComponent(kind);
        World.Step();
        // Both lines set the same three flags; whichever type pattern matches the added component
        // applies them.
        if (o is Enemy1 e1) { e1.EnemyState.Spin = spin; e1.EnemyState.Frozen = frozen; e1.FrozenHold = held; }
        if (o is EnemyE16 e16) { e16.EnemyState.Spin = spin; e16.EnemyState.Frozen = frozen; e16.FrozenHold = held; }
        // At x 0.6 it is closer to the enemy than the width of their 1-unit boxes, so the next
        // step brings contact.
        other.transform.position = new Vector3(0.6f, 0.5f, 0);
        World.Step();
        // Knockout, 50 points and a hit clone go together: all three or none.
        Assert.Equal(dies, e.EnemyState.Die1);
        Assert.Equal(dies ? 50 : 0, GM.Points);
        Assert.Equal(dies, Count("hit(Clone)") > 0);
    }

    [Fact]
    public void LavaBurnsTheEnemyAwayOffTheEnemyLayerWithNoPoints()
    {
        Ground(0, -0.5f, 20, 1);
        Player(-8, 0.5f);
        var e = Enemy<EnemyE04>(0, 0.5f, x => x.Heath = 1);
        World.Step();
        // Within 0.2 s, lava strips the tag and layer and parents a burn clone to the enemy. The
        // enemy is gone by 0.52 s and scores nothing, unlike the 50 of a knockout.
        Volume("Lava", 0, 0.5f);
        World.Run(0.2f);
        Assert.Equal(("Untagged", 0), (e.tag, e.gameObject.layer));
        Assert.Equal(e.transform, Find("burn(Clone)").transform.parent);
        World.Run(0.32f);
        Assert.True(e == null);
        Assert.Equal(0, GM.Points);
    }

    [Fact]
    public void IceShotFreezesTheShooterSixSecondsAsABlockToStandOnThenItShootsAgain()
    {
        Ground(0, -0.5f, 40, 1);
        var player = Player(-8, 0.5f);
        var e = Enemy<EnemyE08Ice>(0, 0.5f, x => x.FireE08 = Shot());
        World.Run(1f);
        var ice = Volume("ProjectileMain", 0, 0.5f, "Ice");
        World.Run(0.1f);
        UnityEngine.Object.Destroy(ice);
        Assert.True(e.frozen);
        // Frozen on layer 10, the same layer as the standOn child, with the ice cube clone
        // parented to it at (-0.03, 0.9).
        Assert.Equal(10, e.gameObject.layer);
        var cube = Find("cube(Clone)").transform;
        Assert.Equal((e.transform, new Vector3(-0.03f, 0.9f, 0)), (cube.parent, cube.position));
        // Dropped from 2.5, the player comes to rest at y 1.5 on top of the frozen enemy instead
        // of falling to the ground, and earns nothing.
        player.transform.position = new Vector3(0, 2.5f, 0);
        World.Run(1f);
        Assert.Equal(1.5f, player.transform.position.y, 2);
        Assert.Equal(0, GM.Points);
        player.transform.position = new Vector3(-8, 0.5f, 0);
        // Still frozen and silent 5.8 s after the ice is removed, thawed 0.2 s later, back on
        // layer 12 with its cube destroyed. Its first shot then comes within 3.1 s, like a fresh
        // ice shooter's.
        World.Run(4.8f);
        Assert.True(e.frozen);
        Assert.Equal(0, Count("shot(Clone)"));
        World.Run(0.2f);
        Assert.False(e.frozen);
        Assert.Equal(12, e.gameObject.layer);
        Assert.True(cube == null);
        World.Run(3.1f);
        Assert.Equal(1, Count("shot(Clone)"));
    }

    /// Issue 22: an enemy carried in one freeze and let go at its thaw is a block to stand on at its next freeze.
    [Fact]
    public void AnEnemyCarriedThroughOneFreezeIsABlockToStandOnAtTheNext()
    {
        // World.Reset runs first, so each enemy type starts from a fresh scene with no objects or
        // points left from the previous one.
        void Refreeze<T>(Action<T> set) where T : MonoBehaviour, new()
        {
            World.Reset();
            Ground(0, -0.5f, 40, 1);
            var player = Player(-8, 0.5f);
            var e = Enemy<T>(0, 0.5f, set);
            World.Run(1f);
            // After the first freeze the enemy is parented to the player and 6.5 s pass, longer
            // than the freeze lasts in the ice test, so it thaws while carried. The second ice
            // shot is placed at its current x.
            for (int i = 0; i < 2; i++)
            {
                var ice = Volume("ProjectileMain", e.transform.position.x, 0.5f, "Ice");
                World.Step();
                UnityEngine.Object.Destroy(ice);
                if (i == 0) { e.transform.SetParent(player.transform); World.Run(6.5f); }
            }
            // Landing at 1.5, as in the single-freeze test, shows the second freeze made a
            // standing block again.
            player.transform.position = e.transform.position + new Vector3(0, 2, 0);
            World.Run(1f);
            Assert.Equal(1.5f, player.transform.position.y, 2);
        }
        Refreeze<EnemyE08Ice>(x => x.FireE08 = Shot());
        Refreeze<EnemyE08C>(x => x.FireE08 = Shot());
        Refreeze<EnemyE04>(x => x.Heath = 1);
        // An empty item array means this EnemyE10's spawner launches nothing.
        Refreeze<EnemyE10>(x => x.FireE10 = Prefab("spawner", g => Add<FireE10>(g, f => f.item = new GameObject[0])));
    }

    [Fact]
    public void AFrozenHopperCarriedAndThrownKillsWhatItHitsAndBreaksOnLanding()
    {
        Ground(0, -0.5f, 20, 1);
        var player = Player(0, 0.5f);
        var e = Enemy<EnemyE04>(-3, 0.5f, x => { x.Heath = 1; x.ThrowForce = new Vector2(6, 4); });
        var victim = Enemy<EnemyE10>(4, 0.5f);
        World.Step();
        var ice = Volume("ProjectileMain", -3, 0.5f, "Ice");
        World.Step();
        UnityEngine.Object.Destroy(ice);
        World.Step();
        Assert.True(e.EnemyState.Frozen);
        e.transform.SetParent(player.transform);
        // Held at (0, 1.5) while parented to the player; it must stay exactly there for 0.2 s
        // rather than fall.
        e.transform.position = new Vector3(0, 1.5f, 0);
        World.Run(0.2f);
        Assert.Equal(new Vector3(0, 1.5f, 0), e.transform.position);
        // After SetHold(true), within 0.5 s it has no parent and is still frozen with FrozenHold
        // set. ThrowForce (6, 4) carries it right, so 0.3 s later it has reached the victim at x
        // 4: both are knocked out, for 100 points in all.
        e.SetHold(true);
        World.Run(0.5f);
        Assert.Null(e.transform.parent);
        Assert.True(e.FrozenHold && e.EnemyState.Frozen);
        World.Run(0.3f);
        Assert.True(victim.EnemyState.Die1);
        Assert.True(e.EnemyState.Die1);
        Assert.True(e.transform.position.x > 3.5f);
        Assert.Equal(100, GM.Points);
        // The cube is left unparented, playing "SmallCubeDie", and is destroyed within 0.7 s.
        var cube = Find("cube(Clone)");
        Assert.Null(cube.transform.parent);
        Assert.Equal("SmallCubeDie", cube.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
        World.Run(0.7f);
        Assert.True(cube == null);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(3)]
    [InlineData(2)]
    public void SpawnerLaunchesOneOrThreeBombsWithItsSpeeds(int items)
    {
        // No ground here; the spawner is a scene object at (0, 2), not a prefab, and its launches
        // are read after a single step.
        Player(-8, 0.5f);
        var bomb = Prefab("bomb", g =>
        {
            Box(g, 0.5f, 0.5f, true);
            Add<Rigidbody2D>(g, r => r.isKinematic = true);
            var c = Add<ControllerEnemy>(g);
            Add<tk2dSpriteAnimator>(g);
            Add<FireBoom>(g, b => { b._controller = c; b.hold = Obj("hold", parent: g.transform); b.Damage = Obj("damage", parent: g.transform); b.ground = Obj("ground", parent: g.transform); });
        });
        // Only speed1 to speed3 are set. One item launches one bomb at speed1, three launch all
        // three in order, and two launch nothing, hence the empty expected list.
        var speeds = new[] { new Vector2(1, 2), new Vector2(2, 3), new Vector2(3, 4) };
        Add<FireE10>(Obj("spawner", 0, 2), f =>
        {
            f.item = Enumerable.Repeat(bomb, items).ToArray();
            f.speed1 = speeds[0]; f.speed2 = speeds[1]; f.speed3 = speeds[2];
        });
        World.Step();
        // Reads Speed from every object that has a FireBoom, compared in order against the
        // expected list.
        var launched = World.Objects.Select(g => g.GetComponent<FireBoom>()).Where(b => b != null).Select(b => b.Speed);
        Assert.Equal(items == 2 ? new Vector2[0] : speeds.Take(items), launched);
    }
}
