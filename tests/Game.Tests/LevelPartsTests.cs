/*
 * Builds small scenes out of ground boxes, trigger zones, cameras, a player and the level
 * components under test. It drives them with World.Step, World.Run and scripted Input, then
 * asserts on positions, flags, animation clips and component state. The static helpers compose on
 * one another: Solid and Zone add colliders through Box, Pipes wires an entry pipe, an exit pipe
 * and the UI together, and AngryCloud, JumpPad and TutorialLevel each set up one recurring scene.
 * Objects are created before the world is stepped, and most tests step once before pressing
 * anything. UIManager.Instance, the PersistentSingleton managers and PlayerPrefs are shared beyond
 * a single scene; TutorialLevel relies on PlayerPrefs surviving World.Reset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelPartsTests : SceneTest
{
    static MainCharacter Player(float x, float y) => PlayerAt(x, y);

    /// <summary>
    /// Solid, non-trigger ground box of w by h. Plain ground uses the default layer 8, pipes pass
    /// 11 and moving platforms pass 10.
    /// </summary>
    static GameObject Solid(float x, float y, float w, float h = 1, int layer = 8)
    {
        var g = Obj("ground", x, y);
        g.layer = layer;
        Box(g, w, h);
        return g;
    }

    /// <summary>
    /// A single object tagged "LevelBounds" holds the four limits. The camera tests expect every
    /// camera position to stay within these limits.
    /// </summary>
    static void Limits(float left, float right, float bottom, float top) => Add<LevelLimits>(Obj("bounds", tag: "LevelBounds"),
        l => { l.LeftLimit = left; l.RightLimit = right; l.BottomLimit = bottom; l.TopLimit = top; });

    static GameObject Camera(float x, float y)
    {
        // Tagged "MainCamera" so that UnityEngine.Camera.main finds it, which the angry cloud test
        // uses to move the view. The z of -10 is set explicitly after creation.
        var cam = Obj("camera", x, y, "MainCamera");
        cam.transform.position = new Vector3(x, y, -10);
        Add<Camera>(cam);
        return cam;
    }

    /// <summary>
    /// The black image and the tutorial panel start inactive, so the tests can see them being
    /// switched on. Three sprites make indexes 1 and 2, which the tutorial tests read, valid.
    /// </summary>
    static UIManager Ui() => Add<UIManager>(Obj("ui"), u =>
    {
        u.BlackImage = Obj("black"); u.BlackImage.SetActive(false);
        u.UITutorial = Obj("tutorial"); u.UITutorial.SetActive(false);
        u.ImageTutorial = Add<Image>(Obj("picture"));
        u.SpriteTutorial = new[] { new Sprite(), new Sprite(), new Sprite() };
    });

    /// A trigger zone of w by h holding a T.
    static T Zone<T>(string name, float x, float y, float w, float h, System.Action<T> set = null, Transform parent = null) where T : Component, new()
    {
        var g = Obj(name, x, y, parent: parent);
        // The last argument makes the box a trigger, so the player passes through the zone instead
        // of standing on it.
        Box(g, w, h, true);
        return Add(g, set);
    }

    /// <summary>
    /// Reads the name of the current tk2d animation clip, so the cloud tests can tell its states
    /// apart by clip name.
    /// </summary>
    static string Clip(Component c) => c.GetComponent<tk2dSpriteAnimator>().CurrentClip.name;

    // ---- B1 pipes ----

    /// A pipe facing `entry` the player stands on at the origin, its exit at (20, 0) facing `exit`.
    static (MainCharacter mc, GameObject pipeIn, GameObject pipeOut) Pipes(string exit, string entry = "Down")
    {
        // The player starts at (0, 1), on top of the 2 by 1 entry pipe at the origin.
        var mc = Player(0, 1);
        var pipeIn = Solid(0, 0, 2, 1, 11);
        var pipeOut = Solid(20, 0, 2, 1, 11);
        // Only the entry pipe is solid at the start; the exit's collider is switched off.
        pipeOut.GetComponent<BoxCollider2D>().enabled = false;
        var ground = Obj("exitGround", 20, 1);
        // Each direction flag is set by comparing against one string, so any of "Down", "Up",
        // "Left" or "Right" sets exactly one flag, and any other string sets none.
        Add<Teleporter>(pipeOut, t => { t.Ground = ground; t.Left = exit == "Left"; t.Right = exit == "Right"; });
        Add<TelePortOut>(pipeOut, t =>
        {
            t.Down = exit == "Down"; t.Up = exit == "Up"; t.Left = exit == "Left"; t.Right = exit == "Right";
            // 1 << 9 is a mask with only layer 9 set.
            t.rayLength = 2; t.offSet = 0.4f; t.LayerMask = 1 << 9;
        });
        Add<TelePortIn>(pipeIn, t =>
        {
            t.Down = entry == "Down"; t.Up = entry == "Up"; t.Left = entry == "Left"; t.Right = entry == "Right";
            // The entry's ray is longer than the exit's (3 against 2), and its offset is 0.6
            // against 0.4.
            t.GameObjOut = pipeOut; t.rayLength = 3; t.offSet = 0.6f; t.LayerMask = 1 << 9;
        });
        Ui();
        return (mc, pipeIn, pipeOut);
    }

    [Fact]
    public void PipeTakesThePlayerThroughToTheExitAndGivesControlBack()
    {
        var (mc, pipeIn, pipeOut) = Pipes("Down");
        Limits(-100, 100, -50, 50);
        var cam = Add<CameraController>(Camera(0, 0));
        // One frame with no input runs the scene before the press.
        World.Step();
        Input.SetAxis("Vertical", -1);
        World.Step();
        // A single frame of pressing down on the pipe is enough to take control away, turn on
        // NeverDie, stop the camera following and show the black image.
        Assert.False(mc.BehaviorState.CanMoveFreely);
        Assert.True(mc.NeverDie);
        Assert.False(cam.FollowsPlayer);
        Assert.True(UIManager.Instance.BlackImage.activeSelf);
        // The camera position is saved so the test can prove it stays frozen while the player
        // sinks below y = -1 during the first second.
        var camAt = cam.transform.position;
        World.Run(1f);
        Assert.True(mc.transform.position.y < -1);
        Assert.Equal(camAt, cam.transform.position);
        // By 2.5 s in total the player is at the exit's x of 20 and the camera follows again. The
        // entry pipe is still on layer 11 and the exit's Ground object is hidden.
        World.Run(1.5f);
        Assert.True(cam.FollowsPlayer);
        Assert.Equal(11, pipeIn.layer);
        Assert.False(pipeOut.GetComponent<Teleporter>().Ground.activeSelf);
        Assert.Equal(20, mc.transform.position.x, 3);
        // By 3.1 s the black image is gone and the player is above y = 0.65, pushed up out of the
        // exit at y = 0. Control and jumping are back, NeverDie is off, and the camera has moved
        // past x = 5 toward x = 20.
        World.Run(0.6f);
        Assert.False(UIManager.Instance.BlackImage.activeSelf);
        Assert.True(mc.transform.position.y > 0.65f);
        Assert.True(mc.BehaviorState.CanMoveFreely && mc.BehaviorState.CanJump && mc.JumpEnabled);
        Assert.False(mc.NeverDie);
        Assert.True(cam.transform.position.x > 5);
    }

    /// <summary>
    /// dx and dy give the unit direction in which each exit should push the player. A "Down" exit
    /// pushes up (0, 1), "Up" pushes down, "Left" pushes toward +x, and "Right" pushes toward -x.
    /// </summary>
    [Theory]
    [InlineData("Down", 0, 1)]
    [InlineData("Up", 0, -1)]
    [InlineData("Left", 1, 0)]
    [InlineData("Right", -1, 0)]
    public void PipeExitPushesThePlayerOutAndGivesControlAndGravityBack(string exit, int dx, int dy)
    {
        var (mc, _, pipeOut) = Pipes(exit);
        World.Step();
        Input.SetAxis("Vertical", -1);
        World.Run(2.5f);
        Input.SetAxis("Vertical", 0);
        // The loop steps until NeverDie clears, capped at 100 frames, so a transition that never
        // ends fails on the asserts below instead of looping forever.
        for (int i = 0; i < 100 && mc.NeverDie; i++) World.Step();
        var away = mc.transform.position - pipeOut.transform.position;
        // The offset from the exit is projected onto the push direction. For "Left", an offset of
        // (0.8, 0) gives 0.8 * 1 + 0 = 0.8, which passes the 0.69 threshold.
        Assert.True(away.x * dx + away.y * dy > 0.69f, $"{exit}: released at {away}");
        Assert.False(mc.NeverDie);
        Assert.True(mc.BehaviorState.CanMoveFreely && mc.BehaviorState.CanJump && mc.BehaviorState.CanShoot && mc.JumpEnabled);
        Assert.True(mc._controller.UseGravity);
        // Walking right one frame after release must give exactly WalkSpeed, so no pipe movement
        // is left in the controller's speed.
        Input.SetAxis("Horizontal", 1);
        World.Step();
        Assert.Equal(mc.WalkSpeed, mc._controller.Speed.x);
    }

    /// <summary>
    /// The entry side is paired with the axis and sign that point into it: Down with Vertical -1,
    /// Up with Vertical +1, Left with Horizontal -1, and Right with Horizontal +1. The last two
    /// rows press away from the pipe and must not enter.
    /// </summary>
    [Theory]
    [InlineData("Down", "Vertical", -1, true)]
    [InlineData("Up", "Vertical", 1, true)]
    [InlineData("Left", "Horizontal", -1, true)]
    [InlineData("Right", "Horizontal", 1, true)]
    [InlineData("Down", "Vertical", 1, false)]
    [InlineData("Right", "Horizontal", -1, false)]
    public void PipeTakesThePlayerInOnlyWhenPressedTowardIt(string side, string axis, float press, bool enters)
    {
        // The exit is always "Down" here, because only the entry's reaction to the press is
        // checked. The player still starts on top of the pipe whatever the entry side.
        var (mc, _, _) = Pipes("Down", side);
        World.Step();
        Input.SetAxis(axis, press);
        World.Step();
        // Entering shows up as NeverDie turning on and CanMoveFreely turning off, so the two
        // asserts mirror each other.
        Assert.Equal(enters, mc.NeverDie);
        Assert.Equal(!enters, mc.BehaviorState.CanMoveFreely);
    }

    [Fact]
    public void CameraSwitchPipeHandsTheBackgroundsToTheNewCamera()
    {
        var mc = Player(0, 1);
        Limits(-100, 100, -50, 50);
        // The tank camera at the origin is Camera1. The second camera at x = 40 starts inactive
        // and is Camera2, to be switched to at the exit.
        var tank = Add<CameraTank>(Camera(0, 0));
        var cam2 = Camera(40, 0);
        Add<CameraController>(cam2);
        cam2.SetActive(false);
        // The strip is a BackGround child of the object holding FindCamera, and is expected to
        // follow whichever camera is active after the switch.
        var backs = Obj("backgrounds");
        Add<FindCamera>(backs);
        var strip = Obj("strip", 0, 3, parent: backs.transform);
        Add<MeshRenderer>(strip);
        Add<BackGround>(strip);
        var exit = Obj("exit", 40, 0);
        // Box returns the collider, so the exit object has a disabled box, matching the exit pipe
        // in Pipes.
        Box(exit).enabled = false;
        Add<Teleporter>(exit, t => t.Ground = Obj("exitGround"));
        Add<TelePortIn>(Solid(0, 0, 2, 1, 11), t =>
        {
            t.Down = true; t.GameObjOut = exit; t.CameraDownOut = true; t.Camera1 = tank.gameObject; t.Camera2 = cam2;
            t.BackGround = backs; t.rayLength = 3; t.offSet = 0.4f; t.LayerMask = 1 << 9;
        });
        Ui();
        World.Step();
        Input.SetAxis("Vertical", -1);
        World.Step();
        Assert.False(tank.FollowsPlayer);
        // After 2.6 s the first camera is deactivated, the second one follows the player, and the
        // player stands at the exit's x of 40.
        World.Run(2.6f);
        Assert.False(tank.gameObject.activeSelf);
        Assert.True(cam2.GetComponent<CameraController>().FollowsPlayer);
        Assert.Equal(40, mc.transform.position.x, 3);
        // One more frame is needed before the strip's x matches the new camera's x, to three
        // decimals.
        World.Step();
        Assert.Equal(cam2.transform.position.x, strip.transform.position.x, 3);
    }

    [Fact]
    public void CameraSwitchPipeToASideExitGivesGravityBackAndTakesThePlayerInAgain()
    {
        // The camera switch is turned on for a sideways exit, with two bare objects as cameras.
        // The floor at y = -2 under the exit gives the released player something to land on.
        var (mc, pipeIn, _) = Pipes("Right");
        Solid(20, -2, 10);
        var t = pipeIn.GetComponent<TelePortIn>();
        t.CameraDownOut = true; t.Camera1 = Obj("camera1"); t.Camera2 = Obj("camera2");
        World.Step();
        Input.SetAxis("Vertical", -1);
        World.Run(2.5f);
        Input.SetAxis("Vertical", 0);
        World.Run(1f);
        Assert.False(mc.NeverDie);
        float y = mc.transform.position.y;
        Assert.True(mc._controller.State.IsGrounded);
        // Holding Jump for 1.5 s is expected to leave the player grounded and at the same height,
        // to two decimals.
        Input.SetButton("Jump", true);
        World.Run(1.5f);
        Assert.True(mc._controller.State.IsGrounded);
        Assert.Equal(y, mc.transform.position.y, 2);
        Input.SetButton("Jump", false);
        // Moving the player back onto the entry pipe checks that it still accepts the player after
        // the first trip.
        mc.transform.position = new Vector3(0, 1, 0); // back on the pipe, it takes the player in again
        World.Step();
        Input.SetAxis("Vertical", -1);
        World.Step();
        Assert.True(mc.NeverDie);
        Assert.False(mc.BehaviorState.CanMoveFreely);
    }

    [Fact]
    public void PlayerFacesTheWayItWalks()
    {
        var mc = Player(0, 1);
        Solid(0, 0, 20);
        Input.SetAxis("Horizontal", -1);
        World.Step();
        Assert.Equal(-1, mc.transform.localScale.x);
        Input.SetAxis("Horizontal", 0);
        World.Step();
        Assert.Equal(-1, mc.transform.localScale.x);
        Input.SetAxis("Horizontal", 1);
        World.Step();
        Assert.Equal(1, mc.transform.localScale.x);
    }

    // ---- B2 to B9 level parts ----

    [Fact]
    public void SeesawTiltsUnderThePlayerHoldsAndLevelsOnceLeft()
    {
        Solid(0, -0.5f, 30);
        // The board is a 4-wide trigger centred at x = 0, so its halves span -2 to 0 and 0 to 2.
        // The CheckBapBenh zone covers only the right half.
        var board = Add<BapBenh>(Obj("seesaw", 0, 0.5f));
        Box(board.gameObject, 4, 1, true);
        Zone<CheckBapBenh>("right", 1, 0.5f, 2, 1, c => { c.bapBenh = board; c.x = 1; c.y = 0; c.z = 0.01f; c.Force = 0.1f; });
        var mc = Player(1, 0.5f);
        World.Run(1.2f);
        // After 1.2 s on the right half, the board reads 315 degrees, which is -45 degrees as
        // eulerAngles wraps into 0 to 360. The player is carried along with SmoothMovement and
        // slides past x = 1.1.
        Assert.Equal(315, board.transform.eulerAngles.z, 1);
        Assert.True(mc.SmoothMovement);
        Assert.True(mc.transform.position.x > 1.1f);
        mc.transform.position = new Vector3(10, 0.5f, 0);
        World.Run(0.2f);
        Assert.False(mc.SmoothMovement);
        // After 0.2 s away, the player is put on the left half at x = -1.2, outside the right
        // zone. The tilt has already eased to between 316 and 320 degrees, and it must not change
        // at all over the next second while the player stands there.
        mc.transform.position = new Vector3(-1.2f, 0.5f, 0);
        World.Step();
        var held = board.transform.eulerAngles.z;
        Assert.InRange(held, 316, 320);
        World.Run(1f);
        Assert.Equal(held, board.transform.eulerAngles.z);
        mc.transform.position = new Vector3(10, 0.5f, 0);
        World.Run(2.5f);
        var z = board.transform.eulerAngles.z;
        // Level is checked on both sides of the wrap, because a board just short of 0 degrees
        // reads as about 359.x.
        Assert.True(z < 0.5f || z > 359.5f, $"tilt {z}");
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void LiftSideStoodOnSinksTheOtherRisesThenThePlanksDrop(int stood)
    {
        // The chain prefab is tagged "String"; the test later counts chain links by that tag.
        var chain = World.MakePrefab(Obj("chain", tag: "String"));
        Box(chain, 0.2f, 0.2f, true);
        var planks = new[] { -3, 3 }.Select(x =>
        {
            var p = Add<VanXichDu>(Obj("plank", x, -4));
            Add<Rigidbody2D>(p.gameObject, r => r.isKinematic = true);
            return p;
        }).ToArray();
        // Each side gets a weight zone that moves with it as a child, and a separate pulley zone
        // that does not move.
        var sides = new XichDu[2];
        var weights = new checkDayXichDu[2];
        for (int s = 0; s < 2; s++)
        {
            var side = Solid(s == 0 ? -3 : 3, 0, 2, 0.5f);
            Add<Rigidbody2D>(side, r => r.isKinematic = true);
            sides[s] = side.AddComponent<XichDu>();
            weights[s] = Zone<checkDayXichDu>("weight", side.transform.position.x, 0.5f, 2, 0.5f, parent: side.transform);
            Zone<checkXichDu2>("pulley", side.transform.position.x, 0.5f, 1, 0.2f, c => c.xichDu = sides[s]);
        }
        // A second loop wires the components, because each side needs the other side's component,
        // and both only exist after the first loop.
        for (int s = 0; s < 2; s++)
        {
            var x = sides[s];
            x.DayXichDu = chain; x.DoDaiDayXichDu = 5; x.DoDaiDayBanDau = 2; x.speedKhoiTaoDay = new Vector2(0, -1);
            x.speedDayKhiVaCham = new Vector2(0, 1); x.vanXichDu1 = planks[0]; x.vanXichDu2 = planks[1];
            x.checkdayxichdu1 = weights[0]; x.checkdayxichdu2 = weights[1]; x.XichDuConLai = sides[1 - s];
            x.movingplatforms = x.gameObject.AddComponent<MovingPlatforms>();
            weights[s].xichDu = x; weights[s].ChangspeedXichDuKhac = sides[1 - s];
        }
        // With nobody on them, both sides settle at about y = -1.42. With one decimal of
        // precision, this means within 0.05.
        World.Run(3.6f);
        Assert.All(sides, x => Assert.Equal(-1.42f, x.transform.position.y, 1));
        Player(sides[stood].transform.position.x, sides[stood].transform.position.y + 0.8f);
        World.Run(1.6f);
        XichDu down = sides[stood], up = sides[1 - stood];
        // The stood side sinks to -2.8 and the other rises back to 0. A total of 4 chain links
        // ends up under the sunk side and none under the risen one.
        Assert.Equal(-2.8f, down.transform.position.y, 1);
        Assert.Equal(0, up.transform.position.y, 1);
        // GetComponentsInChildren also returns the side's own transform, but the side is not
        // tagged "String", so only chain links are counted.
        int Links(XichDu x) => x.GetComponentsInChildren<Transform>().Count(t => t.tag == "String");
        Assert.Equal(4, Links(down));
        Assert.Equal(0, Links(up));
        // One second later both planks have turned dynamic and fallen below -4.5, and both sides
        // have their colliders off.
        World.Run(1f);
        Assert.All(planks, p => Assert.False(p.GetComponent<Rigidbody2D>().isKinematic));
        Assert.All(planks, p => Assert.True(p.transform.position.y < -4.5f));
        Assert.All(sides, x => Assert.False(x.GetComponent<BoxCollider2D>().enabled));
        World.Run(2.5f);
        // A destroyed Unity object compares equal to null, so this checks that both planks are
        // gone 2.5 s later.
        Assert.All(planks, p => Assert.True(p == null));
    }

    [Fact]
    public void SinkingCloudCarriesItsRiderDownAndBack()
    {
        var cloud = Solid(0, 5, 2, 0.5f, 10);
        // The cloud moves down at speed 1 over a Length of 2, so starting from y = 5 its lowest
        // point should be 3.
        var mover = Add<Cloud>(cloud, c => { c.Speed = new Vector3(0, -1, 0); c.Length = 2; c.movingplatforms = Add<MovingPlatforms>(cloud); });
        Zone<checkCloud>("top", 0, 5.5f, 2, 0.5f, c => c.cloud = mover, cloud.transform);
        var rider = Player(0, 7).GetComponent<Controller>();
        float lowest = 5;
        // The rider is dropped from y = 7. The first 20 frames are skipped so it can land before
        // the gap is checked. While the cloud is moving, the rider must stay 0.7 to 0.8 above the
        // cloud's centre.
        for (int i = 0; i < 300; i++)
        {
            World.Step();
            lowest = Mathf.Min(lowest, cloud.transform.position.y);
            if (i > 20 && mover.start) Assert.InRange(rider.transform.position.y - cloud.transform.position.y, 0.7f, 0.8f);
        }
        // The cloud reaches y = 3 = 5 - Length, then stops with start false and returns to 5 or
        // above, still carrying the rider at the same gap.
        Assert.Equal(3, lowest, 1);
        Assert.False(mover.start);
        Assert.True(cloud.transform.position.y >= 5);
        Assert.InRange(rider.transform.position.y - cloud.transform.position.y, 0.7f, 0.8f);
    }

    [Fact]
    public void PlatformDipsUnderALandingPlayerAndComesBack()
    {
        var platform = Solid(0, 0, 2, 0.5f, 10);
        Zone<CloudTransfer>("dip", 0, 0.5f, 2, 0.5f, parent: platform.transform);
        Player(0, 2);
        float lowest = 0;
        // The dip zone is a child of the platform. A landing player pushes the platform down to
        // -0.3, and within 50 frames it comes back to 0.
        for (int i = 0; i < 50; i++) { World.Step(); lowest = Mathf.Min(lowest, platform.transform.position.y); }
        Assert.Equal(-0.3f, lowest, 2);
        Assert.Equal(0, platform.transform.position.y, 3);
    }

    static cloudGreen AngryCloud()
    {
        Solid(0, -0.5f, 40);
        // The camera at the origin keeps the cloud on screen; the off-screen test later moves this
        // camera away.
        Camera(0, 0);
        var cloud = Obj("cloud", 0, 0.5f);
        Box(cloud, 2, 1, true);
        Add<MeshRenderer>(cloud); Add<tk2dSpriteAnimator>(cloud); Add<tk2dSprite>(cloud);
        return Add<cloudGreen>(cloud, c => c.timeDestroy = 10);
    }

    [Fact]
    public void AngryCloudDiesAfterTimeDestroyFramesUnderThePlayer()
    {
        var cloud = AngryCloud();
        Player(0, 0.5f);
        // About 0.1 s on the cloud turns it angry, and by 0.2 s it plays its dying clip. By 0.7 s
        // the object is destroyed.
        World.Run(0.1f);
        Assert.Equal("CloudAngry", Clip(cloud));
        World.Run(0.1f);
        Assert.Equal("CloudDie", Clip(cloud));
        World.Run(0.5f);
        Assert.True(cloud == null);
    }

    [Fact]
    public void AngryCloudStartsOverWhenLeftEarlyAndCountsNothingOffScreen()
    {
        var cloud = AngryCloud();
        var player = Player(0, 0.5f);
        World.Run(0.16f);
        // Leaving at 0.16 s, short of the 0.2 s that killed the cloud above, returns it to the
        // green clip on the next frame.
        player.transform.position = new Vector3(8, 0.5f, 0);
        World.Step();
        Assert.Equal("CloudGreen", Clip(cloud));
        player.transform.position = new Vector3(0, 0.5f, 0);
        // Another 0.16 s only makes the cloud angry, not dying, so the count restarted when the
        // player left.
        World.Run(0.16f);
        Assert.Equal("CloudAngry", Clip(cloud));
        var cam = UnityEngine.Camera.main.transform;
        // With the camera at x = 100 the cloud is off screen. It disables itself and stays angry
        // through a full second instead of dying.
        cam.position = new Vector3(100, 0, -10);
        World.Run(1f);
        Assert.Equal("CloudAngry", Clip(cloud));
        Assert.False(cloud.enabled);
        // Back on screen, it dies within 0.1 s.
        cam.position = new Vector3(0, 0, -10);
        World.Run(0.1f);
        Assert.Equal("CloudDie", Clip(cloud));
    }

    static (Controller body, Transform spring) JumpPad(float playerY)
    {
        Solid(0, -0.5f, 20);
        var spring = Add<JumpPlatform>(Obj("spring", 0, 0));
        // The player is launched with forcePlayer (0, 12), or with ForceJump 20 when Jump counts.
        // An enemy is pushed with forceEnemy (2, 0).
        var pad = Zone<checkJumpPlatform>("pad", 0, 0.5f, 2, 0.5f, j => { j.forcePlayer = new Vector2(0, 12); j.ForceJump = 20; j.check = true; j.forceEnemy = new Vector2(2, 0); });
        Add<CheckPlayerJumpPlatform>(pad.gameObject, c => c.jumpPlatform = spring);
        return (Player(0, playerY).GetComponent<Controller>(), spring.transform);
    }

    [Fact]
    public void JumpPadLaunchesThePlayerBouncesAndPushesAnEnemy()
    {
        var (body, spring) = JumpPad(3);
        // The enemy starts at x = -0.5, inside the 2-wide pad centred at 0, and is tagged "Enemy"
        // so the pad pushes it.
        var enemy = Obj("enemy", -0.5f, 0.5f, "Enemy");
        Box(enemy, 0.5f, 0.5f);
        Add<Rigidbody2D>(enemy, r => r.isKinematic = true);
        float fastest = 0, highest = 0;
        for (int i = 0; i < 30; i++)
        {
            World.Step();
            fastest = Mathf.Max(fastest, body.Speed.y);
            highest = Mathf.Max(highest, spring.position.y);
        }
        // The peak upward speed equals forcePlayer.y, 12, exactly. The spring peaks at 0.3, and
        // the enemy ends about 1 to the right, at x = 0.5.
        Assert.Equal(12, fastest);
        Assert.Equal(0.3f, highest, 2);
        Assert.Equal(0.5f, enemy.transform.position.x, 1);
        Assert.True(body.transform.position.y > 2);
    }

    [Theory]
    [InlineData(3, 20)]
    [InlineData(6, 12)]
    public void JumpPadLaunchesHigherOnlyWithJumpPressedWithinHalfASecond(float dropFrom, float launch)
    {
        var (body, _) = JumpPad(dropFrom);
        Input.SetButton("Jump", true);
        float fastest = 0;
        for (int i = 0; i < 40; i++) { World.Step(); fastest = Mathf.Max(fastest, body.Speed.y); }
        Assert.Equal(launch, fastest);
    }

    [Fact]
    public void ConveyorPushesThePlayerAndEnemiesOnIt()
    {
        Solid(0, -0.5f, 40);
        // The belt is an 8-wide trigger, spanning -4 to 4, with a force of 0.5.
        Zone<checkTransfer>("belt", 0, 0.5f, 8, 1, c => c.force = 0.5f);
        var mc = Player(0, 0.5f);
        var enemy = Obj("enemy", -2, 0.5f, "Enemy");
        Box(enemy);
        Add<Rigidbody2D>(enemy, r => r.isKinematic = true);
        Add<ControllerEnemy>(enemy);
        // Within half a second the player is in SmoothMovement and has moved right past 0.5, and
        // the enemy has moved right past -1.5.
        World.Run(0.5f);
        Assert.True(mc.SmoothMovement);
        Assert.True(mc.transform.position.x > 0.5f);
        Assert.True(enemy.transform.position.x > -1.5f);
        // Moving the player to x = 15, off the belt, clears SmoothMovement within one frame.
        mc.transform.position = new Vector3(15, 0.5f, 0);
        World.Step();
        Assert.False(mc.SmoothMovement);
    }

    [Fact]
    public void VineBuildsItsSegmentsAsChildren()
    {
        var segment = World.MakePrefab(Obj("segment"));
        Add<MeshRenderer>(segment);
        var vine = Obj("vine", 2, 0);
        var box = Box(vine, trigger: true);
        // The vine has three segments, each 1.2 high, with a texture scroll rate of 1.
        Add<VineTransfer>(vine, v => { v.vineTransfer = segment; v.sizeVineTransfer = 3; v.sizeY = 1.2f; v.rate = 1; });
        World.Run(0.2f);
        // Segment i is placed i * 1.2 above the vine, so the third one (index 2) sits at (2, 2.4,
        // 0). The vine's box is stretched to 2.4 * 3 = 7.2, and the first segment's texture has
        // already scrolled upward.
        Assert.Equal(3, vine.transform.childCount);
        Assert.Equal(new Vector3(2, 2.4f, 0), vine.transform.GetChild(2).position);
        Assert.Equal(2.4f * 3, box.size.y, 3);
        Assert.True(vine.transform.GetChild(0).GetComponent<Renderer>().material.mainTextureOffset.y > 0);
    }

    [Fact]
    public void SpikeTurnsOnceAtStart()
    {
        // A Rotate of 90 is expected to leave the spike at exactly 90 degrees on z after start.
        var s = Add<spike>(Obj("spike"), x => x.Rotate = 90);
        World.Run(0.2f);
        Assert.Equal(90, s.transform.eulerAngles.z);
    }

    [Theory]
    [InlineData(1.5f, 1.5f, 0, 1, 0, null)]
    [InlineData(5, 3, 2, 0, 1, null)]
    [InlineData(8, 2, 4, -1, 0, "bend")]
    [InlineData(13, 0, 1, 0, -1, "bend")]
    [InlineData(19, 3, 2, 0, 1, null)]
    public void RouteMapsADistanceToAPointAndDirectionOnItsLoop(float distance, float x, float y, float tx, float ty, string info)
    {
        // The four nodes form a 3 by 4 loop: 3 + 4 + 3 + 4 = 14.
        var road = Add<RoadManager>(Obj("road"));
        // Traced rows: 5 = 3 + 2 gives (3, 2) heading up. 8 = 7 + 1 gives (2, 4) heading left. 13
        // = 10 + 3 gives (0, 1) heading down. 19 wraps to 19 - 14 = 5, the same as the second row.
        foreach (var (px, py) in new[] { (0, 0), (3, 0), (3, 4), (0, 4) }) road.Points.Add(Obj("node", px, py));
        Add<RoadNodeInfo>(road.Points[2], n => n.CustomInfo = "bend");
        // The list is copied before Init, so the original node objects can still be checked after
        // the road replaces or removes them.
        var nodes = road.Points.ToList();
        road.Init();
        World.Step();
        // After Init and one frame, every original node object is destroyed.
        Assert.All(nodes, n => Assert.True(n == null));
        Assert.Equal(14, road.GetTotalDistance(), 3);
        var at = road.GetPointInfo(distance, out object[] nodeInfo);
        Assert.Equal(x, at[0].x, 3); Assert.Equal(y, at[0].y, 3);
        Assert.Equal(tx, at[1].x, 3); Assert.Equal(ty, at[1].y, 3);
        // Entries 2 and 3 of the returned array are the forward and right vectors, both of unit
        // length.
        Assert.Equal(1, at[2].magnitude, 3); Assert.Equal(1, at[3].magnitude, 3); // forward and right
        // nodeInfo can be null, so the ?. turns a missing entry into null, which matches the rows
        // without "bend".
        Assert.Equal(info, (string)nodeInfo?[1]);
    }

    // ---- B12 to B15 cameras ----

    [Fact]
    public void FollowCameraFollowsTheRunningPlayerAndZoomsOut()
    {
        Limits(-100, 100, -50, 50);
        var cam = Add<CameraController>(Camera(0, 0)); // made before the player: its Start still finds it
        Solid(0, -0.5f, 200);
        var player = Player(0, 0.5f);
        World.Step();
        Input.SetAxis("Horizontal", 1);
        // Running right for 2 s takes the player past x = 11. The camera must sit within 2 of the
        // player's x plus 1, keep z at -10 and zoom out past an orthographic size of 5.5.
        World.Run(2f);
        var p = cam.transform.position;
        Assert.True(player.transform.position.x > 11);
        Assert.True(Mathf.Abs(p.x - player.transform.position.x - 1) < 2, $"camera {p}");
        Assert.Equal(-10, p.z, 3);
        Assert.True(cam.GetComponent<Camera>().orthographicSize > 5.5f);
    }

    [Theory]
    [InlineData(95, 0.5f)]
    [InlineData(-95, 0.5f)]
    [InlineData(0, 9)]
    [InlineData(0, -9)]
    public void ShakenFollowCameraStaysInsideTheLevelLimits(float px, float py)
    {
        Limits(-100, 100, -10, 10);
        Solid(px, py - 1, 20);
        Player(px, py);
        var cam = Add<CameraController>(Camera(px, py));
        Zone<TestCamera>("shaker", px, py, 1, 1, t => { t._camera = cam.GetComponent<Camera>(); t.shake = new Vector3(0.5f, 1, 1); });
        // The bounds assume a half-height of 5 and a 16:9 view. xMax = 100 - 5 * 16 / 9, about
        // 91.11, and yMax = 10 - 5 = 5.
        float xMax = 100 - 5 * 16f / 9, yMax = 5;
        var seen = new List<Vector3>();
        for (int i = 0; i < 40; i++) { World.Step(); seen.Add(cam.transform.position); }
        // The 1e-4 slack only absorbs float rounding; a camera clamped exactly at the edge passes.
        Assert.All(seen, p => Assert.True(Mathf.Abs(p.x) <= xMax + 1e-4f && Mathf.Abs(p.y) <= yMax + 1e-4f, $"{p}"));
        bool sideways = Mathf.Abs(px) > 1;
        // Multiplying by the sign of the player's side folds both edges into one check. At px =
        // -95, a camera at x = -91.11 gives 91.11.
        var edge = sideways ? seen.Select(p => p.x * Mathf.Sign(px)) : seen.Select(p => p.y * Mathf.Sign(py));
        Assert.Equal(sideways ? xMax : yMax, edge.Max(), 3);
        var free = sideways ? seen.Select(p => p.y) : seen.Select(p => p.x);
        // The axis not pressed against the limit must still move by more than 0.05, so the shake
        // is clamped, not removed.
        Assert.True(free.Max() - free.Min() > 0.05f, "no shake");
    }

    [Fact]
    public void BossCameraShakesThenSlidesBackToItsPlace()
    {
        Limits(-100, 100, -50, 50);
        Player(3, 0);
        // The boss camera's home is (0, 2, -10); ResetSpeed sets how fast it slides back after a
        // shake.
        var boss = Add<CameraBoss>(Camera(0, 2), b => { b.startPos = new Vector3(0, 2, -10); b.ResetSpeed = 5; });
        World.Step();
        boss.Shake(new Vector3(0.5f, 1, 2));
        World.Run(0.3f);
        // After 0.3 s the shake has moved it off home, and 1.5 s later it is back exactly, with no
        // float slack allowed.
        Assert.NotEqual(new Vector3(0, 2, -10), boss.transform.position);
        World.Run(1.5f);
        Assert.Equal(new Vector3(0, 2, -10), boss.transform.position);
    }

    [Fact]
    public void TankCameraScrollsOnItsOwnFollowsThePlayerUpAndHoldsWhenFrozen()
    {
        Limits(-100, 100, -50, 50);
        Solid(0, 2.5f, 200);
        Player(0, 3.5f);
        // The player stands on a floor at 2.5, so following the player lifts the camera above 2.5
        // while its speed of (5, 0) scrolls it right.
        var tank = Add<CameraTank>(Camera(0, 0), t => t.speed = new Vector2(5, 0));
        World.Run(2f);
        var p = tank.transform.position;
        Assert.True(p.x > 0.3f, $"{p}");
        Assert.True(p.y > 2.5f, $"{p}");
        // With FollowsPlayer off, the camera must not move at all for half a second.
        tank.FollowsPlayer = false;
        World.Run(0.5f);
        Assert.Equal(p, tank.transform.position);
    }

    [Fact]
    public void MapCameraPansOnADragAndZoomsOnAPinchWithinTheLimits()
    {
        Limits(-20, 20, -10, 10);
        var cam = Camera(0, 0);
        Add<CameraMap>(cam, m => { m._camera = cam.GetComponent<Camera>(); m.minZoom = 3; m.MaxZoom = 8; });
        World.Step();
        // A one-finger drag of (50, -25) moves the camera to (-1, 0.5): the opposite way, at 1/50
        // of the pixel delta.
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(50, -25) });
        World.Step();
        Assert.Equal(new Vector3(-1, 0.5f, -10), cam.transform.position);
        Touch Finger(float x, float dx) => new Touch { phase = TouchPhase.Moved, position = new Vector2(x, 0), deltaPosition = new Vector2(dx, 0) };
        // Two fingers 300 apart, moving 10 toward each other, take the size from its start to 6 in
        // one frame. The pinch keeps going and stops at MaxZoom, 8.
        Input.SetTouches(Finger(100, 10), Finger(400, -10));
        World.Step();
        Assert.Equal(6, cam.GetComponent<Camera>().orthographicSize, 3);
        World.Run(0.1f);
        Assert.Equal(8, cam.GetComponent<Camera>().orthographicSize, 3);
        // A huge drag is clamped so the view's right edge stays at the 20 limit: 20 - 8 * 16 / 9,
        // about 5.78.
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(-5000, 0) });
        World.Step();
        Assert.Equal(20 - 8 * 16f / 9, cam.transform.position.x, 3);
    }

    // ---- B16 to B23 background, sound, UI ----

    [Fact]
    public void BackgroundStaysCentredOnTheCameraAndScrollsItsTexture()
    {
        var cam = Obj("camera", 3, 4, "MainCamera");
        Add<Camera>(cam);
        var bg = Obj("bg", 0, 1);
        var r = Add<MeshRenderer>(bg);
        Add<BackGround>(bg, b => { b.rate = 0.1f; b.numberLayer = 2; });
        // After 1 s the background takes the camera's x of 3 but keeps its own y of 1 and z of 0.
        // Its sorting order is numberLayer, and its texture offset is rate * time = 0.1.
        World.Run(1f);
        Assert.Equal(new Vector3(3, 1, 0), bg.transform.position);
        Assert.Equal(2, r.sortingOrder);
        Assert.Equal(0.1f, r.material.mainTextureOffset.x, 3);
        cam.transform.position = new Vector3(7, 4, 0);
        World.Step();
        Assert.Equal(7, bg.transform.position.x);
    }

    [Fact]
    public void UiCloudsOffsetGrowsWithTime()
    {
        var img = Add<Image>(Obj("clouds"), i => i.material = new Material());
        Add<CloudUITransfer>(img.gameObject, c => c.rate = 0.5f);
        // The offset is rate * elapsed time and is not wrapped: 0.5 after one second and 1.0 after
        // two.
        World.Run(1f);
        Assert.Equal(0.5f, img.material.mainTextureOffset.x, 3);
        World.Run(1f);
        Assert.Equal(1f, img.material.mainTextureOffset.x, 3);
    }

    [Fact]
    public void MusicStartsThroughTheSoundManagerAndFollowsItsVolume()
    {
        var theme = new AudioClip("theme");
        var music = Add<BackgroundMusic>(Obj("music"), m => m.SoundClip = theme);
        World.Step();
        var source = music.GetComponent<AudioSource>();
        // Played lists the clips that were started, so the theme must be the only one. It must
        // play looping and not on awake.
        Assert.Equal(new[] { theme }, AudioSource.Played);
        Assert.True(source.isPlaying && source.loop && !source.playOnAwake);
        // The volume is read from SoundsManager on the next frame, so one step carries the 0.3
        // over to the source.
        PersistentSingleton<SoundsManager>.Instance.MusicVolume = 0.3f;
        World.Step();
        Assert.Equal(0.3f, source.volume);
    }

    [Theory]
    [InlineData(50, false, 1, 20)]
    [InlineData(29, false, 0, 29)]
    [InlineData(50, true, 0, 50)]
    public void ShopDialogBuysThePendingItemWithCoinsOnlyOnOk(int coins, bool cancelFirst, int bought, int coinsLeft)
    {
        var shop = Add<ShopManager>(Obj("shop"), s => s.Prices = new[] { 10, 20, 30, 40, 50, 60, 70, 80, 90 });
        var dialog = Add<UIXacNhan>(Obj("dialog"), d =>
        {
            d.textBuy = Add<Text>(Obj("text")); d.imageBoard = Add<Image>(Obj("board"));
            d.imageTitle = Add<Image>(Obj("title")); d.imageWhite = Add<Image>(Obj("white"));
            d.ButtonOK = Obj("ok"); d.ButtonKO = Obj("ko");
        });
        var gm = PersistentSingleton<GameManager>.Instance;
        gm.AddCoin(coins);
        World.Step();
        // check2 is set before the dialog is shown, as SetActiveUIXacNhan is expected to read it.
        dialog.check2 = true;
        dialog.SetActiveUIXacNhan(true);
        Assert.True(dialog.ButtonOK.activeSelf && dialog.textBuy.enabled);
        if (cancelFirst) dialog.PressButtonKO();
        dialog.PressButtonOK();
        Assert.Equal(bought, shop.Bought[2]);
        Assert.Equal(coinsLeft, gm.Coins);
        // Whether or not anything was bought, OK hides the button, the text and the board.
        Assert.False(dialog.ButtonOK.activeSelf || dialog.textBuy.enabled || dialog.imageBoard.enabled);
    }

    [Fact]
    public void DiamondSlotShowsTheFullDiamondHalfASecondAfterSetDiamond()
    {
        var empty = Add<Image>(Obj("empty")); Add<Animator>(empty.gameObject);
        var full = Add<Image>(Obj("full"));
        var slot = Add<UiDiamondIcon>(Obj("slot"), u => { u.DiamondEmty = empty; u.DiamondFull = full; });
        World.Step();
        Assert.False(full.enabled);
        // At 0.3 s the full icon is still hidden and the empty icon's Animator runs. By 0.6 s the
        // full icon shows and the empty one is destroyed.
        slot.SetDiamond(true);
        World.Run(0.3f);
        Assert.False(full.enabled);
        Assert.True(empty.GetComponent<Animator>().enabled);
        World.Run(0.3f);
        Assert.True(full.enabled);
        Assert.True(empty == null);
    }

    /// A fresh level with the player standing in tutorial spot `number`; PlayerPrefs carry over.
    static UIManager TutorialLevel(int number)
    {
        World.Reset();
        Solid(0, -0.5f, 20);
        var ui = Ui();
        Zone<TurnOnUITutorial>("spot", 0, 0.5f, 1, 1, t => t.NumberSprite = number);
        Player(0, 0.5f);
        // One frame lets the player, placed inside the spot, register in the trigger.
        World.Step();
        return ui;
    }

    [Fact]
    public void TutorialPictureShowsOncePerDevice()
    {
        // The first visit to spot 2 shows sprite 2 and stores 1 under "Tutorial2". A fresh level
        // at the same spot then stays hidden, while spot 1 uses its own key and still shows.
        var ui = TutorialLevel(2);
        Assert.True(ui.UITutorial.activeSelf);
        Assert.Same(ui.SpriteTutorial[2], ui.ImageTutorial.sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial2"));
        ui = TutorialLevel(2);
        Assert.False(ui.UITutorial.activeSelf);
        ui = TutorialLevel(1);
        Assert.True(ui.UITutorial.activeSelf);
        Assert.Same(ui.SpriteTutorial[1], ui.ImageTutorial.sprite);
    }

    [Fact]
    public void BackKeyQuitsTheGameWhenNoAdIsShown()
    {
        // The first frame runs with no key, so no quit may happen before Escape is released.
        Add<StartAppBackPlugin>(Obj("ads"));
        World.Step();
        Assert.False(Application.quitRequested);
        // The quit is triggered on the release of Escape.
        Input.ReleaseKey(KeyCode.Escape);
        World.Step();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void DebugTriggerAdoptsKillObjectsAndOnlyLogsEnemies()
    {
        // The Test zone is a 2 by 2 trigger at the origin, and both bodies start inside it at x =
        // 0.5.
        var test = Zone<Test>("test", 0, 0, 2, 2);
        GameObject Body(string tag)
        {
            var g = Obj(tag, 0.5f, 0, tag);
            Box(g);
            Add<Rigidbody2D>(g, r => r.isKinematic = true);
            return g;
        }
        var kill = Body("Kill");
        var enemy = Body("Enemy");
        World.Step();
        // The body tagged "Kill" is reparented under the zone, the "Enemy" one stays at the root,
        // and the exact string checked below must be among the logged lines.
        Assert.Same(test.transform, kill.transform.parent);
        Assert.Null(enemy.transform.parent);
        Assert.Contains("ssssssss", Debug.Lines);
    }
}
