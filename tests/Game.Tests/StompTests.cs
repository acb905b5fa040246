/*
 * Tests two enemy behaviours in a physics scene: how stomp sensors react to a player landing on
 * top, rising through, or pressing against the side, and how the simple walker patrols, turns and
 * falls. Each test builds its objects through the SceneTest helpers, then advances time with
 * World.Step (one frame) or World.Run (seconds) and asserts on sensor flags, positions and the
 * player's vertical speed. A stomp is detected by comparing the player's speed after landing with
 * Knockback. Layer 8 is ground (the walker's PlatformMask), layer 12 holds enemies, and sensors
 * look for the player through a mask for layer 9.
 */
using UnityEngine;
using Xunit;

/// <summary>C1 the walker (AISimpleWalk) and C2 the nine stomp sensors.</summary>
public class StompTests : SceneTest
{
    /// <summary>
    /// Vertical speed a bounced player ends up with; Land and the tests compare it exactly, so a
    /// near value counts as no bounce.
    /// </summary>
    const float Knockback = 15;

    /// <summary>
    /// Static ground box on layer 8, centred on (x, y); Ground(0, -1, 20) spans x from -10 to 10
    /// with its top at y = -0.5.
    /// </summary>
    static void Ground(float x, float y, float w, float h = 1) { var g = Obj("ground", x, y); g.layer = 8; Box(g, w, h); }

    static Controller Player(float x, float y) => PlayerAt(x, y).GetComponent<Controller>();

    /// <summary>An enemy 1x1 at the origin, standing on ground, with the named sensor and the enemy class it reads.</summary>
    static dynamic Enemy(string kind)
    {
        // Ground top at y = -0.5 meets the bottom of the 1x1 enemy centred at the origin.
        Ground(0, -1, 20);
        var e = Obj("enemy", 0, 0, "Enemy");
        e.layer = 12;
        Box(e);
        Add<Rigidbody2D>(e, r => r.isKinematic = true);
        LayerMask p = 1 << 9;
        // The result is returned as dynamic so every test can read hit, hitSleep, hitSpin, hitLeft
        // and hitRight across sensor classes that share no declared type; the default arm builds
        // StompableEnemyE01Bullet for that name or any other string. Stompable2 and StompableBig
        // get no enemy component, so SetState is never called with them.
        MonoBehaviour s = kind switch
        {
            "Stompable" => Add<Stompable>(e, x => { x.enemy = Add<Enemy1>(e); x.PlayerMask = x.PlayerMask1 = p; }),
            "Stompable2" => Add<Stompable2>(e, x => x.PlayerMask = x.PlayerMask1 = p),
            "StompableB01" => Add<StompableB01>(e, x => { x.enemy = Add<EnemyBossB01>(e); x.PlayerMask = x.PlayerMask1 = p; }),
            "StompableBig" => Add<StompableBig>(e, x => x.PlayerMask = x.PlayerMask1 = p),
            "StompableE01" => Add<StompableE01>(e, x => { x.enemy = Add<EnemyE01>(e); x.PlayerMask = x.PlayerMask1 = p; }),
            "StompableE03Bullet" => Add<StompableE03Bullet>(e, x => { x.enemy = Add<EnemyE03IdleBullet>(e); x.PlayerMask = x.PlayerMask1 = p; }),
            "StompableE16" => Add<StompableE16>(e, x => { x.enemy = Add<EnemyE16>(e); x.PlayerMask = x.PlayerMask1 = p; }),
            "StompableE16Bullet" => Add<StompableE16Bullet>(e, x => { x.enemy = Add<EnemyE16IdleBullet>(e); x.PlayerMask = x.PlayerMask1 = p; }),
            _ => Add<StompableEnemyE01Bullet>(e, x => { x.enemy = Add<EnemyE01IdleBullet>(e); x.PlayerMask = x.PlayerMask1 = p; }),
        };
        World.Step(); // Awake and Start, as in a loaded scene
        return s;
    }

    static void SetState(dynamic s, string flags)
    {
        // Sleep, Spin and WakeUp are reassigned on every call, so a later call clears what an
        // earlier one set; RunFast is only ever switched on.
        dynamic st = s.enemy.EnemyState;
        st.Sleep = flags.Contains("Sleep"); st.Spin = flags.Contains("Spin");
        st.WakeUp = flags.Contains("WakeUp");
        if (flags.Contains("RunFast")) st.RunFast = true;
    }

    /// <summary>Puts the player just touching the top, falling, and runs one frame; true when it was bounced.</summary>
    static bool Land(Controller p)
    {
        // Enemy top is at y = 0.5, so the player starts one unit above the enemy's centre while
        // moving down.
        p.transform.position = new Vector3(0, 1, 0);
        p.Speed = new Vector2(0, -1);
        World.Step();
        bool bounced = p.Speed.y == Knockback;
        p.transform.position = new Vector3(10, 10, 0); // out of reach until the next landing
        p.Speed = Vector2.zero;
        return bounced;
    }

    // ---------- C2: the stomp sensors ----------

    [Theory]
    [InlineData("Stompable", 0.01f)]
    [InlineData("Stompable2", 0.01f)]
    [InlineData("StompableB01", 0.01f)]
    [InlineData("StompableBig", 0.01f)]
    [InlineData("StompableE01", 0.1f)]
    [InlineData("StompableE03Bullet", 0.1f)]
    [InlineData("StompableE16", 0.01f)]
    [InlineData("StompableE16Bullet", 0.01f)]
    [InlineData("StompableEnemyE01Bullet", 0.01f)]
    public void FallingPlayerLandingOnTopRaisesHitForAMomentAndBounces(string kind, float pulse)
    {
        // Player starts at y = 3 and falls onto the enemy; the loop stops at the first frame the
        // sensor reports hit, or after 60 frames.
        var s = Enemy(kind);
        var p = Player(0, 3);
        for (int i = 0; i < 60 && !s.hit; i++) World.Step();
        Assert.True(s.hit);
        Assert.Equal(Knockback, p.Speed.y);
        // The two waits put the checks at 0.03 s before and 0.01 s after the pulse length, so hit
        // must drop within that window.
        World.Run(pulse - 0.03f);   // still up just before the pulse ends
        Assert.True(s.hit);
        World.Run(0.04f);
        Assert.False(s.hit);
        World.Run(0.2f);
        // 0.2 s after the pulse the bounced player is above its starting height.
        Assert.True(p.transform.position.y > 3);
    }

    /// <summary>
    /// Player starts inside the enemy's top half moving up at 8 and is checked for 12 frames.
    /// </summary>
    [Theory]
    [InlineData("Stompable", "")]
    [InlineData("Stompable", "Sleep")]
    [InlineData("Stompable", "Spin")]
    [InlineData("Stompable2", "")]
    [InlineData("StompableE01", "")]
    [InlineData("StompableE01", "Sleep")]
    [InlineData("StompableE03Bullet", "")]
    [InlineData("StompableE03Bullet", "Sleep")]
    [InlineData("StompableE16", "")]
    [InlineData("StompableE16", "Sleep")]
    [InlineData("StompableE16Bullet", "")]
    [InlineData("StompableE16Bullet", "Sleep")]
    [InlineData("StompableE16Bullet", "Spin")]
    [InlineData("StompableEnemyE01Bullet", "")]
    [InlineData("StompableEnemyE01Bullet", "Sleep")]
    [InlineData("StompableEnemyE01Bullet", "Spin")]
    public void APlayerRisingThroughTheTopIsNoStomp(string kind, string state)
    {
        var s = Enemy(kind);
        if (state != "") SetState(s, state);
        var p = Player(0, 0.2f);
        p.Speed = new Vector2(0, 8);
        for (int i = 0; i < 12; i++)
        {
            World.Step();
            // hitSleep and hitSpin are checked only in rows that set a state.
            Assert.False(s.hit || (state != "" && (s.hitSleep || s.hitSpin)));
            Assert.NotEqual(Knockback, p.Speed.y);
        }
    }

    /// <summary>
    /// Each row gives the expected state flag (empty for none) and whether the landing bounces; hit
    /// stays down in every case.
    /// </summary>
    [Theory]
    [InlineData("Stompable", "Sleep", "hitSleep", true)]
    [InlineData("Stompable", "Sleep,WakeUp", "hitSleep", false)]
    [InlineData("Stompable", "Spin", "hitSpin", true)]
    [InlineData("Stompable", "RunFast", "", false)]
    [InlineData("StompableE01", "Sleep", "hitSleep", true)]
    [InlineData("StompableE03Bullet", "Sleep", "hitSleep", true)]
    [InlineData("StompableE16", "Sleep,WakeUp", "hitSleep", true)]
    [InlineData("StompableE16", "Spin", "hitSpin", true)]
    [InlineData("StompableE16Bullet", "Sleep,WakeUp", "hitSleep", false)]
    [InlineData("StompableE16Bullet", "Spin", "hitSpin", true)]
    [InlineData("StompableEnemyE01Bullet", "Sleep", "hitSleep", true)]
    [InlineData("StompableEnemyE01Bullet", "Spin", "hitSpin", true)]
    public void TheEnemysStateChoosesTheFlagAndWhetherThePlayerBounces(string kind, string state, string flag, bool bounce)
    {
        var s = Enemy(kind);
        SetState(s, state);
        var p = Player(10, 10);
        Assert.Equal(bounce, Land(p));
        Assert.False(s.hit);
        Assert.Equal(flag == "hitSleep", (bool)s.hitSleep);
        Assert.Equal(flag == "hitSpin", (bool)s.hitSpin);
    }

    /// <summary>
    /// A landing while spinning neither bounces nor sets hitSpin until a landing while asleep has
    /// come first; the 0.3 s wait lets that first stomp's cooldown run out.
    /// </summary>
    [Theory]
    [InlineData("StompableE01")]
    [InlineData("StompableE03Bullet")]
    public void ShellSpinStompCountsOnlyOnceATopContactWhileAsleepHasArmedIt(string kind)
    {
        var s = Enemy(kind);
        var p = Player(10, 10);
        SetState(s, "Spin");
        Assert.False(Land(p));
        Assert.False(s.hitSpin);
        SetState(s, "Sleep");
        Assert.True(Land(p));
        World.Run(0.3f);
        SetState(s, "Spin");
        Assert.True(Land(p));
        Assert.True(s.hitSpin);
    }

    /// <summary>
    /// Example for cooldown 0.2: the second landing comes about 0.14 s after the first and is
    /// ignored, and the third, about 0.22 s after, bounces again.
    /// </summary>
    [Theory]
    [InlineData("Stompable", "", 0.2f)]
    [InlineData("Stompable", "Sleep", 0.1f)]
    [InlineData("Stompable2", "", 0.3f)]
    [InlineData("StompableB01", "", 1f)]
    [InlineData("StompableBig", "", 1f)]
    [InlineData("StompableE01", "", 0.1f)]
    [InlineData("StompableE03Bullet", "", 0.1f)]
    [InlineData("StompableE16", "", 0.3f)]
    [InlineData("StompableE16", "Spin", 0.5f)]
    [InlineData("StompableE16Bullet", "", 0.2f)]
    [InlineData("StompableE16Bullet", "Sleep", 1f)]
    [InlineData("StompableEnemyE01Bullet", "", 0.2f)]
    [InlineData("StompableEnemyE01Bullet", "Spin", 1f)]
    public void ASecondLandingWithinTheCooldownIsIgnored(string kind, string state, float cooldown)
    {
        var s = Enemy(kind);
        if (state != "") SetState(s, state);
        var p = Player(10, 10);
        Assert.True(Land(p));
        World.Run(cooldown - 0.06f);
        Assert.False(Land(p));
        World.Run(0.08f);
        Assert.True(Land(p));
    }

    [Theory]
    [InlineData("Stompable")]
    [InlineData("Stompable2")]
    [InlineData("StompableB01")]
    [InlineData("StompableBig")]
    [InlineData("StompableE01")]
    [InlineData("StompableE03Bullet")]
    [InlineData("StompableE16")]
    [InlineData("StompableE16Bullet")]
    [InlineData("StompableEnemyE01Bullet")]
    public void NoStompWhileTeenIsOff(string kind)
    {
        var s = Enemy(kind);
        // With setTeen(false) every sensor kind must ignore a landing that would otherwise bounce.
        s.setTeen(false);
        var p = Player(10, 10);
        Assert.False(Land(p));
        Assert.False(s.hit);
    }

    [Fact]
    public void Stompable2IgnoresADeadPlayer()
    {
        var s = Enemy("Stompable2");
        var p = Player(10, 10);
        // One frame runs before the player is marked dead and then lands.
        World.Step();
        p.GetComponent<MainCharacter>().BehaviorState.IsDead = true;
        Assert.False(Land(p));
        Assert.False(s.hit);
    }

    [Theory]
    [InlineData("Stompable", 1)]
    [InlineData("Stompable", -1)]
    [InlineData("StompableE16", 1)]
    [InlineData("StompableE16", -1)]
    [InlineData("StompableE16Bullet", 1)]
    [InlineData("StompableEnemyE01Bullet", -1)]
    public void APlayerAgainstASideRaisesThatSidesFlagAndNoStomp(string kind, int side)
    {
        var s = Enemy(kind);
        // At x = ±1.05 the player is just off the side of the enemy's box, which spans -0.5 to
        // 0.5.
        var p = Player(side * 1.05f, 0);
        World.Run(0.1f);
        Assert.Equal(side > 0, (bool)s.hitRight);
        Assert.Equal(side < 0, (bool)s.hitLeft);
        Assert.False(s.hit);
        Assert.NotEqual(Knockback, p.Speed.y);
        // Moved away to x = ±3, the side flag must clear within 0.32 s.
        p.transform.position = new Vector3(side * 3, 0, 0);
        World.Run(0.32f);
        Assert.False(s.hitRight || s.hitLeft);
    }

    // ---------- C1: the walker ----------

    static AISimpleWalk Walker(float speed, float x = 0, float width = 1)
    {
        var w = Obj("walker", x, 0, "Enemy");
        w.layer = 12;
        Box(w, width, 1);
        Add<Rigidbody2D>(w, r => r.isKinematic = true);
        Add<ControllerEnemy>(w);
        // Walker on layer 12 with a kinematic body, sensing only layer 8 as ground; SetSpeedRun
        // gives its speed in units per second.
        var ai = Add<AISimpleWalk>(w, a => a.PlatformMask = 1 << 8);
        ai.SetSpeedRun(speed);
        return ai;
    }

    [Fact]
    public void WalkerWalksAndTurnsAtAWall()
    {
        Ground(0, -1, 20);
        // Wall spans x 2.5 to 3.5 and y -0.5 to 2.5.
        Ground(3, 1, 1, 3);   // a wall from x = 2.5
        var w = Walker(2);
        World.Run(0.5f);
        // Moving right at 2 for 0.5 s takes it from 0 to x = 1.
        Assert.Equal(1, w.transform.position.x, 1);
        Assert.Equal(-1, w.transform.localScale.x);   // the art faces left
        // Its right edge, at x + 0.5, meets the wall at x = 1.5 after about 0.75 s; it then walks
        // left, so it ends up left of 1.5, scale flipped, on the ground.
        World.Run(1f);
        Assert.Equal(-1, w._direction.x);
        Assert.Equal(1, w.transform.localScale.x);
        Assert.True(w.transform.position.x < 1.5f);
        Assert.Equal(0, w.transform.position.y, 3);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void WalkerTurnsAtALedgeOnlyWhenItAvoidsFalling(bool avoid)
    {
        // Ground spans x -9.5 to 1.5, so the walker moving right from 0 meets the edge in under a
        // second.
        Ground(-4, -1, 11);   // ends at x = 1.5
        var w = Walker(2);
        w.AvoidFalling = avoid;
        World.Run(2f);
        if (avoid)
        {
            Assert.Equal(0, w.transform.position.y, 3);
            // Without AvoidFalling it walks off the edge and drops below y = -1.
            Assert.InRange(w.transform.position.x, -1.6f, -1f);   // turned at the edge, 2.6 back
        }
        else Assert.True(w.transform.position.y < -1);
    }

    [Theory]
    [InlineData("Brick", true)]
    [InlineData("Untagged", false)]
    public void WalkerTurnsOnceOnEnteringABricksTrigger(string tag, bool turns)
    {
        Ground(0, -1, 20);
        // Trigger box spans x 1 to 2; the walker's right edge reaches it after 0.25 s.
        var brick = Obj("brick", 1.5f, 0.2f, tag);
        Box(brick, 1, 0.6f, trigger: true);
        var w = Walker(2);
        World.Run(1.5f);
        Assert.Equal(turns ? -1 : 1, w._direction.x);
        // Turning, it is back left of 0 after 1.5 s; not turning, it walks on to about x = 3.
        Assert.True(turns ? w.transform.position.x < 0 : w.transform.position.x > 2.5f);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void WalkerTurnsAtAnEnemyAheadWhenItChecksForThem(bool check)
    {
        Ground(0, -1, 20);
        // The other enemy spans x 1 to 2; the walker is 0.8 wide here.
        var other = Obj("other", 1.5f, 0, "Enemy");
        other.layer = 12;
        Box(other);
        Add<Enemy1>(other);
        var w = Walker(2, 0, 0.8f);
        w.LayerMaskEnemy = 1 << 12;
        w.SetCheckFlipEnemy(check);
        World.Run(1.5f);
        // Its left-or-right outcome matches the brick test: back left of 0 with the check on, past
        // 2.5 with it off.
        Assert.Equal(check ? -1 : 1, w._direction.x);
        Assert.True(check ? w.transform.position.x < 0 : w.transform.position.x > 2.5f);
    }

    [Fact]
    public void WalkerPushedPastItsRangeTurnsOnceAndWalksBack()
    {
        Ground(0, -1, 40);
        var w = Walker(2);
        // With the range check on, the walker keeps within rangerMove of where it started, x = 0.
        w.rangerMove = 3;
        w.SetCheckRangerMove(true);
        World.Step();
        // Placed 6 units from the start, it has to walk back; after 1.5 s at 2 units per second it
        // is near x = 3, still heading left.
        w.transform.position = new Vector3(6, 0, 0);   // carried off, beyond the range
        World.Run(1.5f);
        Assert.Equal(-1, w._direction.x);
        Assert.InRange(w.transform.position.x, 2.8f, 3.4f);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void WalkerPatrolsWithinRangerMoveOfItsStart(bool checkRange)
    {
        Ground(0, -1, 40);
        // Starts at x = 1 with range 3; the ground spans -20 to 20, so no edge interferes.
        var w = Walker(2, 1);
        w.rangerMove = 3;
        w.SetCheckRangerMove(checkRange);
        // Extremes of x over 300 frames, both starting at 1.
        float min = 1, max = 1;
        for (int i = 0; i < 300; i++)
        {
            World.Step();
            min = Mathf.Min(min, w.transform.position.x);
            max = Mathf.Max(max, w.transform.position.x);
        }
        if (checkRange)
        {
            Assert.InRange(max, 4f, 4.1f);    // turns just past 3 from x = 1 ...
            Assert.InRange(min, -2.1f, -2f);  // ... and, 2 s on, can turn again at the other end
        }
        else Assert.Equal(13, max, 0);
    }
}
