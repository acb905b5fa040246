/*
 * Scene tests for the level's blocks, coins, keys, ice cubes, explosions, bumps and goal. Each
 * test builds a small scene from the static helpers at the bottom, drives it with World.Step,
 * World.Run and Input, and asserts positions, counts of "(Clone)" objects, scores on
 * GameManager.Instance and sounds in AudioSource.Played. Block puts a solid block at y 3.5 with a
 * thin trigger just under it, so a player jumping from the ground hits it; ItemBrick,
 * BreakableBrick and the ice builders wire their behaviours, bottom sensors and side sensors onto
 * that shape. Hitter spawns bombs, shots and running or spinning enemies where they touch the
 * block's top or its right side sensor, and Peak samples the highest y reached while stepping,
 * which is how 0.3 bumps are measured. A clip name never passed to tk2dSpriteAnimator.AddClip
 * plays as a loop, so it stays reported as playing.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BricksTests : SceneTest
{
    [Fact]
    public void CheckUpMarkerIsGoneAfterHalfASecond()
    {
        // The marker is added straight into the scene; the test expects it alive after 0.4 s and
        // destroyed by 0.52 s, which pins a lifetime of about half a second.
        var marker = Add<checkUpBrick>(Obj("checkUp"));
        World.Run(0.4f);
        // A destroyed object compares equal to null through UnityEngine.Object's ==, which is what
        // these null checks rely on.
        Assert.False(marker == null);
        World.Run(0.12f);
        Assert.True(marker == null);
    }

    // ---- A1 item brick ----

    [Fact]
    public void ItemBrickHitFromBelowBumpsGivesItsCoinAndTurnsUsed()
    {
        var player = Player();
        var brick = ItemBrick(CoinPrefab());
        // Taken before the hit because the last item removes this sensor; the local keeps the
        // reference so the later null check can see it destroyed.
        var sensor = brick.CheckBrickDisable;
        PressJump();
        // From the brick's rest at 3.5 the bump must top out at 3.8 within 0.3 s, checked to two
        // decimals.
        float top = Peak(brick.transform, 0.3f);
        Assert.Equal(3.8f, top, 2);
        Assert.Single(Clones("checkUp"));
        // The checkUp marker spawns at the brick's own position, (0, 3.5).
        Near(new Vector3(0, 3.5f, 0), Clones("checkUp")[0].transform.position);
        // A coin item pays at once: one coin and 200 points on the game manager, and one coin on
        // the player.
        Assert.Equal(1, GameManager.Instance.Coins);
        Assert.Equal(200, GameManager.Instance.Points);
        Assert.Equal(1, player.Coin);
        // BrickDisable is never given to AddClip, so the animator plays it as a looping
        // placeholder that stays reported as playing.
        Assert.True(brick.GetComponent<tk2dSpriteAnimator>().IsPlaying("BrickDisable"));
        Assert.True(sensor == null);
        // After 0.65 s more the bump has settled back to 3.5, and both the coin and the marker
        // have removed themselves.
        World.Run(0.65f);
        Assert.Equal(3.5f, brick.transform.position.y, 3);
        Assert.Empty(Clones("coin"));
        Assert.Empty(Clones("checkUp"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ItemBrickGivesItsItemsInOrderThenTurnsUsed(bool checkItem)
    {
        // checkItem decides when the first item appears: true puts it out at once at the brick,
        // false a little later above the bumping brick. Both runs then check that items come out
        // in array order and that only the last one disables the brick.
        Player();
        var brick = ItemBrick(Prefab("mushroom"), Prefab("star"));
        brick.checkItem = checkItem;
        var anim = brick.GetComponent<tk2dSpriteAnimator>();
        PressJump();
        World.Run(0.14f); // the player has reached the brick
        // At 0.14 s only the checkItem run has spawned the mushroom.
        Assert.Equal(checkItem ? 1 : 0, Clones("mushroom").Length);
        World.Run(0.5f);
        var first = Assert.Single(Clones("mushroom")).transform.position;
        if (checkItem) Assert.Equal(3.5f, first.y, 3); // at once, at the brick
        else Assert.InRange(first.y, 3.7f, 4.0f);        // 0.1 s later, 0.2 above the bumping brick
        // With the star still inside, the brick is not disabled and keeps its bottom sensor.
        Assert.False(anim.IsPlaying("BrickDisable"));
        Assert.False(brick.CheckBrickDisable == null);
        // The second hit releases the star, the last item, and the brick turns used.
        PressJump();
        World.Run(0.6f);
        Assert.Single(Clones("star"));
        Assert.True(anim.IsPlaying("BrickDisable"));
        Assert.True(brick.CheckBrickDisable == null);
        // A third hit on a used brick must not bump it at all (the peak stays 3.5), and it
        // releases nothing more.
        PressJump();
        Assert.Equal(3.5f, Peak(brick.transform, 0.6f), 3);
        Assert.Single(Clones("mushroom"));
        Assert.Single(Clones("star"));
    }

    [Theory]
    [InlineData("Boom")]
    [InlineData("Kill")]
    public void BombOrKillerReleasesTheBricksItemsUntilTheyAreOut(string kind)
    {
        // The hitter sits at (0, 4.2): its 1 by 1 box spans y 3.7 to 4.7 and overlaps the brick's
        // top at 4.0, so it hits from above without any player.
        var brick = ItemBrick(Prefab("mushroom"));
        var bomb = Hitter(kind, 0, 4.2f);
        Assert.Equal(3.8f, Peak(brick.transform, 0.3f), 2);
        Assert.Single(Clones("mushroom"));
        Assert.True(brick.GetComponent<tk2dSpriteAnimator>().IsPlaying("BrickDisable"));
        // Lifting the bomb away for 0.1 s and putting it back makes a fresh contact, which must
        // neither bump the used brick nor release another mushroom.
        bomb.transform.position = new Vector3(0, 8, 0);
        World.Run(0.1f);
        bomb.transform.position = new Vector3(0, 4.2f, 0);
        Assert.Equal(3.5f, Peak(brick.transform, 0.4f), 3);
        Assert.Single(Clones("mushroom"));
    }

    [Fact]
    public void TwoHitsAtOnceOnTheLastItemReleaseItOnce()
    {
        // A one-item brick hit by two hitters in the same frame must still release only one
        // mushroom.
        var brick = ItemBrick(Prefab("mushroom"));
        Hitter("Boom", 0, 4.2f);
        Hitter("Kill", 0, 4.2f);
        World.Run(0.3f);
        Assert.Single(Clones("mushroom"));
        Assert.True(brick.GetComponent<tk2dSpriteAnimator>().IsPlaying("BrickDisable"));
    }

    [Theory]
    [InlineData("E00 RunFast", true)]
    [InlineData("Enemy1 RunFast", true)]
    [InlineData("Enemy1 Spin", true)]
    [InlineData("E01 Spin", true)]
    [InlineData("E16 Spin", true)]
    [InlineData("Enemy1 walking", false)]
    public void ItemBrickSideSensorTakesOnlyRunningOrSpinningEnemies(string kind, bool gives)
    {
        // Each enemy starts at x 1.2, so its 1-wide box spans 0.7 to 1.7: it overlaps the right
        // side sensor (0.55 to 0.75) and stays clear of the brick's edge at 0.5.
        var brick = ItemBrick(Prefab("mushroom"), Prefab("star"));
        // One step lets the brick run a frame before the enemy appears.
        World.Step();
        Hitter(kind, 1.2f, 3.5f);
        float top = Peak(brick.transform, 0.3f);
        // A running or spinning enemy bumps the brick to 3.8 and gets only the first item out; a
        // walking one does nothing.
        Assert.Equal(gives ? 3.8f : 3.5f, top, 2);
        Assert.Equal(gives ? 1 : 0, Clones("mushroom").Length);
        Assert.Empty(Clones("star"));
    }

    // ---- A2 breakable brick ----

    [Fact]
    public void PoweredPlayerBreaksTheBrickIntoFourFlyingFragmentsWithItsSound()
    {
        Player(status: 1);
        var brick = BreakableBrick();
        // Captured first so the test can see the side sensor destroyed together with the brick.
        var side = brick.checkEnemy1;
        PressJump();
        World.Run(0.3f);
        Assert.True(brick == null);
        Assert.True(side == null);
        Assert.Contains(AudioSource.Played, c => c.name == "crash");
        // Each of frag0 to frag3 must be spawned exactly once, and frag0 starts rotated.
        var frags = Enumerable.Range(0, 4).Select(i => Assert.Single(Clones("frag" + i)).transform).ToArray();
        Assert.NotEqual(0f, frags[0].eulerAngles.z);
        World.Run(1.5f);
        // After 1.5 s more the first two fragments are 2.5 to the left and the last two 2.5 to the
        // right, all 15 below the brick's 3.5.
        Near(new Vector3(-2.5f, -11.5f, 0), frags[0].position);
        Near(new Vector3(-2.5f, -11.5f, 0), frags[1].position);
        Near(new Vector3(2.5f, -11.5f, 0), frags[2].position);
        Near(new Vector3(2.5f, -11.5f, 0), frags[3].position);
    }

    [Fact]
    public void SmallPlayerOnlyBumpsTheBreakableBrick()
    {
        // A small player (status 0) gets the same bump and checkUp marker as from an item brick,
        // but the brick stays, no fragment appears and no sound plays.
        Player(status: 0);
        var brick = BreakableBrick();
        PressJump();
        Assert.Equal(3.8f, Peak(brick.transform, 0.3f), 2);
        Assert.Single(Clones("checkUp"));
        World.Run(0.5f);
        Assert.False(brick == null);
        Assert.Equal(3.5f, brick.transform.position.y, 3);
        Assert.Empty(Clones("frag0"));
        Assert.Empty(AudioSource.Played);
    }

    [Theory]
    [InlineData("Boom", true)]
    [InlineData("Kill", true)]
    [InlineData("BomBoss", true)]
    [InlineData("RunFast", true)]
    [InlineData("Enemy1 RunFast", true)]
    [InlineData("Enemy1 Spin", true)]
    [InlineData("E01 Spin", true)]
    [InlineData("E16 Spin", true)]
    [InlineData("Enemy1 walking", false)]
    public void BreakableBrickBreaksForBombsAndDashingOrSpinningEnemies(string kind, bool breaks)
    {
        var brick = BreakableBrick();
        World.Step();
        // Boom, Kill and BomBoss are bombs; RunFast alone has no space, so Hitter gives it its own
        // tag instead of making an enemy.
        bool bomb = kind is "Boom" or "Kill" or "BomBoss";
        Hitter(kind, bomb ? 0 : 1.2f, bomb ? 4.2f : 3.5f); // bombs on the brick, enemies at its side sensor
        World.Run(0.2f);
        Assert.Equal(breaks, brick == null);
        // frag3, the last fragment, stands for the whole set of four.
        Assert.Equal(breaks ? 1 : 0, Clones("frag3").Length);
    }

    // ---- A3 multi-coin brick ----

    [Fact]
    public void GoldBrickGivesOneItemPerHitThenTurnsUsedAndLosesItsSensor()
    {
        Player();
        // Built by hand on Block: an animator, the GoldBrick with three coin prefabs, and its
        // sensor under the block.
        var b = Block("gold", out var below);
        var anim = Add<tk2dSpriteAnimator>(b);
        var gold = Add<GoldBrick>(b, g => g.item = new[] { Prefab("coin0"), Prefab("coin1"), Prefab("coin2") });
        var sensor = Add<check_GoldBrick>(below, s => s.brick = gold);
        // Each pass is one hit: hit n spawns coin n at (0, 4.6), and the total of coin clones
        // becomes n + 1, so hits 0, 1 and 2 give 1, 2 and 3 coins.
        for (int hit = 0; hit < 3; hit++)
        {
            Assert.False(anim.IsPlaying("BrickDisable"));
            PressJump();
            World.Run(0.6f);
            Near(new Vector3(0, 4.6f, 0), Assert.Single(Clones("coin" + hit)).transform.position);
            Assert.Equal(hit + 1, Enumerable.Range(0, 3).Sum(i => Clones("coin" + i).Length));
        }
        // After the third coin the brick plays BrickDisable and its sensor has been destroyed.
        Assert.True(anim.IsPlaying("BrickDisable"));
        Assert.True(sensor == null);
        // A fourth hit adds nothing, and the total stays 3.
        PressJump();
        World.Run(0.6f);
        Assert.Equal(3, Enumerable.Range(0, 3).Sum(i => Clones("coin" + i).Length));
    }

    // ---- A4 hidden brick ----

    [Theory]
    [InlineData(0, 1.5f, 0, 4, true)]    // rising into it from below
    [InlineData(0, 5.5f, 0, -4, false)]  // falling into it from above
    [InlineData(2.2f, 2f, -4, 4, false)] // rising into it from the side
    public void HiddenBrickAppearsOnlyForAPlayerRisingIntoItNotFromTheSide(float x, float y, float vx, float vy, bool appears)
    {
        // Floating: no ground is made and gravity is off, so the player starts where the row puts
        // it, with the row's speed.
        var player = Player(x, y, floating: true);
        player.GetComponent<Controller>().Speed = new Vector2(vx, vy);
        // The horizontal axis is set to vx as a fraction of WalkSpeed, so the input matches the
        // set speed; it is 0 for the rows that move only up or down.
        Input.SetAxis("Horizontal", vx / player.WalkSpeed);
        var shown = Obj("shown");
        // The test expects soItem 1 to select the second entry, the mushroom, and no coin at all.
        Add<BrickInvisible>(shown, s => { s.brickInvisible = new[] { Prefab("coin"), Prefab("mushroom") }; s.soItem = 1; });
        // The spot is a 1 by 1 trigger at (0, 3.5) that spawns the shown block from a prefab made
        // of the object above, with a ray 1 long.
        var spot = Add<checkBrickInvisible>(Obj("hidden", 0, 3.5f), c => { c.BrickInvisible = World.MakePrefab(shown); c.RayLength = 1; });
        Box(spot.gameObject, 1, 1, true);
        float top = float.MinValue; // the shown block's highest point
        // 100 steps, keeping the highest y reached by any shown-block clone.
        for (int i = 0; i < 100; i++)
        {
            World.Step();
            foreach (var b in Clones("shown")) top = Mathf.Max(top, b.transform.position.y);
        }
        Assert.Equal(appears ? 1 : 0, Clones("shown").Length);
        Assert.Equal(appears ? 1 : 0, Clones("mushroom").Length);
        Assert.Empty(Clones("coin"));
        // The spot destroys itself only when it reveals the block.
        Assert.Equal(appears, spot == null);
        if (!appears) return;
        // The shown block ends at the spot's place and the mushroom at y 4, and the block rose
        // 0.5, to y 4, on the way.
        Near(new Vector3(0, 3.5f, 0), Clones("shown")[0].transform.position);
        Near(new Vector3(0, 4, 0), Clones("mushroom")[0].transform.position);
        Assert.Equal(4f, top, 2);
    }

    // ---- A5 power-up block ----

    [Theory]
    [InlineData(0, "mushroom")]
    [InlineData(1, "flower")]
    public void PowerUpBlockGivesOnceTheItemForThePlayersStatus(int status, string item)
    {
        // Status 0 must get the first item, the mushroom; status 1 gets the second, the flower.
        Player(status: status);
        Block("block", out var below);
        Add<CheckBrickItem>(below, c => c.Item = new[] { Prefab("mushroom"), Prefab("flower") });
        PressJump();
        World.Run(0.6f);
        // The item appears 0.4 above the block's centre, at (0, 3.9).
        Near(new Vector3(0, 3.9f, 0), Assert.Single(Clones(item)).transform.position);
        // A second hit gives nothing: neither another copy nor the other item.
        PressJump();
        World.Run(0.6f);
        Assert.Single(Clones(item));
        Assert.Empty(Clones(item == "flower" ? "mushroom" : "flower"));
    }

    // ---- A6, A7 coins ----

    [Fact]
    public void BrickCoinCountsShowsItsPointsFliesUpAndGoes()
    {
        var player = Player();
        // One step first, so the player has run a frame before the coin is instantiated at (2, 3).
        World.Step();
        var c = UnityEngine.Object.Instantiate(CoinPrefab(), new Vector3(2, 3, 0), Quaternion.identity);
        // The coin flies up 2.5, from y 3 to 5.5, within 0.5 s and pays at once: a coin, 200
        // points, the ding and a popup showing 200.
        float top = Peak(c.transform, 0.5f);
        Assert.Equal(5.5f, top, 1);
        Assert.Equal(1, GameManager.Instance.Coins);
        Assert.Equal(200, GameManager.Instance.Points);
        Assert.Equal(1, player.Coin);
        Assert.Contains(AudioSource.Played, a => a.name == "ding");
        var popup = Assert.Single(Clones("popup"));
        Assert.Equal(200, popup.GetComponent<MoveText>().Points);
        // The sparkle appears only when the coin goes, between 0.5 and 0.66 s after the coin was
        // made.
        Assert.Empty(Clones("sparkle"));
        World.Run(0.16f);
        Assert.True(c == null);
        Assert.Single(Clones("sparkle"));
    }

    [Fact]
    public void LevelCoinTouchedGivesACoinAndPointsWithPopupAndSoundThenGoes()
    {
        var player = Player();
        // A level coin at (2, 1) with a 1 by 1 trigger; the player walks right into it from x 0.
        var go = Obj("coin", 2, 1);
        Box(go, 1, 1, true);
        var anim = Add<tk2dSpriteAnimator>(go);
        Add<tk2dSprite>(go);
        Add<CoinIdle>(go, c => { c.textPoint = PopupPrefab(); c.CoinSound = new AudioClip("ding"); c.PointsToAdd = 300; });
        Input.SetAxis("Horizontal", 1);
        World.Run(0.3f);
        Assert.Equal(1, GameManager.Instance.Coins);
        Assert.Equal(300, GameManager.Instance.Points);
        Assert.Equal(1, player.Coin);
        // After pickup CoinInvisible plays, as a looping placeholder because no clip art is added.
        Assert.True(anim.IsPlaying("CoinInvisible"));
        Assert.Contains(AudioSource.Played, a => a.name == "ding");
        var popup = Assert.Single(Clones("popup"));
        Assert.Equal(300, popup.GetComponent<MoveText>().Points);
        // The popup starts at the coin's x, between 1.8 and 2 high.
        Assert.Equal(2f, popup.transform.position.x, 3);
        Assert.InRange(popup.transform.position.y, 1.8f, 2f);
        // Leaving the trigger and entering it again must not pay again: coins, points and the
        // player's coins stay the same.
        Input.SetAxis("Horizontal", 0);
        player.transform.position = new Vector3(-3, 1, 0); // off the coin and back onto it
        World.Step();
        player.transform.position = new Vector3(2, 1, 0);
        World.Step();
        Assert.Equal(1, GameManager.Instance.Coins);
        Assert.Equal(300, GameManager.Instance.Points);
        Assert.Equal(1, player.Coin);
        World.Run(0.5f);
        Assert.True(go == null);
    }

    // ---- A8 key ----

    [Fact]
    public void KeyIsAddedOnTheFirstPickupAndNeverAgainAfterARestart()
    {
        // A saved count of 2 before the first visit: picking up Key_1_3 must make it 3, and after
        // World.Reset the same key must leave it at 3, not 4.
        PlayerPrefs.SetInt("KeyItem", 2);
        for (int visit = 0; visit < 2; visit++)
        {
            if (visit > 0) World.Reset(); // a restart: the scene is gone, the saved settings stay
            Player();
            var key = Obj("key", 2, 1);
            Box(key, 1, 1, true);
            Add<AddKey>(key, k => k.mapAddKey = "Key_1_3");
            Input.SetAxis("Horizontal", 1);
            World.Run(0.5f);
            Assert.Equal(3, GameManager.Instance.KeyItem);
        }
    }

    [Fact]
    public void TwoKeysInOneSceneBothCount()
    {
        Player();
        // Two keys with different names, at x 2 and 4 on the player's walking line; each counts
        // once, so 1 s of walking gives a KeyItem of 2.
        foreach (var (x, name) in new[] { (2f, "Key_1_1"), (4f, "Key_1_2") })
        {
            var key = Obj("key", x, 1);
            Box(key, 1, 1, true);
            Add<AddKey>(key, k => k.mapAddKey = name);
        }
        Input.SetAxis("Horizontal", 1);
        World.Run(1f);
        Assert.Equal(2, GameManager.Instance.KeyItem);
    }

    // ---- A9 - A11 ice blocks ----

    [Fact]
    public void IceBlockCracksAfterItsTimeThenLeavesItsEffectAndGoes()
    {
        var go = Obj("ice", 0, 3.5f);
        var anim = Add<tk2dSpriteAnimator>(go);
        // The cube cracks after timeCubeCrack (1 s) and is destroyed timeCubeDestroy (0.3 s)
        // later.
        var ice = Add<CubeIce>(go, c => { c.timeCubeCrack = 1; c.timeCubeDestroy = 0.3f; c.EffectCubeDestroy = Prefab("shards"); });
        // At 0.9 s nothing plays yet; at 1.1 s Cube Crack plays but no shards exist.
        World.Run(0.9f);
        Assert.False(anim.Playing);
        World.Run(0.2f);
        Assert.True(anim.IsPlaying("Cube Crack"));
        Assert.Empty(Clones("shards"));
        // At 1.5 s, past 1 + 0.3, the cube is gone and one shards effect sits where it was.
        World.Run(0.4f);
        Assert.True(ice == null);
        Near(new Vector3(0, 3.5f, 0), Assert.Single(Clones("shards")).transform.position);
    }

    [Theory]
    [InlineData("Fire shot", true)]
    [InlineData("Ice shot", false)]
    [InlineData("Boom", true)]
    [InlineData("Kill", true)]
    public void IceBlockCracksEarlyForFireBombOrKiller(string kind, bool cracks)
    {
        var go = Obj("ice", 0, 3.5f);
        // With timeCubeCrack at 10, only the hitter can crack the cube within the test; the box
        // lets the hitter at (0, 4.2) overlap its top.
        Box(go);
        var anim = Add<tk2dSpriteAnimator>(go);
        var ice = Add<CubeIce>(go, c => { c.timeCubeCrack = 10; c.timeCubeDestroy = 0.3f; c.EffectCubeDestroy = Prefab("shards"); });
        World.Step();
        Hitter(kind, 0, 4.2f);
        World.Run(0.1f);
        // An Ice shot must not crack it, but fire, bombs and killers must.
        Assert.Equal(cracks, anim.IsPlaying("Cube Crack"));
        // 0.5 s after the hit, past the 0.3 s destroy time, only the cracked cubes are gone.
        World.Run(0.4f);
        Assert.Equal(cracks, ice == null);
    }

    [Fact]
    public void IceBlockWithItemCrackedFromBelowReleasesItsItemAndBreaks()
    {
        Player();
        // An ice block holding one mushroom, with its bottom sensor and a right side sensor.
        var ice = IceItemBlock(out var anim);
        PressJump();
        World.Run(0.2f);
        Assert.True(anim.IsPlaying("Cube Crack"));
        // The mushroom appears at the block's centre as soon as it cracks.
        Near(new Vector3(0, 3.5f, 0), Assert.Single(Clones("mushroom")).transform.position);
        World.Run(0.5f);
        Assert.True(ice == null);
        // 0.7 s after the jump the cube is gone, shards remain, and there is still exactly one
        // mushroom.
        Assert.NotEmpty(Clones("shards"));
        Assert.Single(Clones("mushroom"));
    }

    [Fact]
    public void ExplodingIceBlockCrackedFromBelowLeavesOneExplosion()
    {
        Player();
        // The cube's destroy effect is the explosion prefab, so the explosion appears only when
        // the cube is destroyed, not when it cracks.
        var ice = IceBoomBlock(out var anim);
        PressJump();
        World.Run(0.2f);
        Assert.True(anim.IsPlaying("Cube Crack"));
        Assert.Empty(Clones("boom"));
        World.Run(0.4f);
        Assert.True(ice == null);
        var boom = Assert.Single(Clones("boom"));
        Near(new Vector3(0, 3.5f, 0), boom.transform.position);
        // Exactly one bang: the explosion plays its sound once.
        Assert.Single(AudioSource.Played, a => a.name == "bang");
    }

    [Fact]
    public void ExplosionPlaysBoom3WithItsSoundAndHitBoxAndGoesAfterHalfASecond()
    {
        // Instantiated straight from the prefab, whose box starts disabled.
        var boom = UnityEngine.Object.Instantiate(BoomPrefab(), new Vector3(1, 2, 0), Quaternion.identity);
        World.Step();
        // After one step it plays Boom3 with its hit box enabled.
        Assert.True(boom.GetComponent<tk2dSpriteAnimator>().IsPlaying("Boom3"));
        Assert.True(boom.GetComponent<BoxCollider2D>().enabled);
        Assert.Single(AudioSource.Played, a => a.name == "bang");
        // Alive at 0.48 s (one step plus 0.46) and destroyed by 0.54 s, which pins about half a
        // second.
        World.Run(0.46f);
        Assert.False(boom == null);
        World.Run(0.06f);
        Assert.True(boom == null);
    }

    [Theory]
    [InlineData(false, "Fire shot", "cracked")]
    [InlineData(false, "E00 RunFast", "broken")]
    [InlineData(false, "Enemy1 RunFast", "broken")]
    [InlineData(false, "Enemy1 Spin", "broken")]
    [InlineData(false, "E01 Spin", "broken")]
    [InlineData(false, "E16 Spin", "broken")]
    [InlineData(false, "Enemy1 walking", "whole")]
    [InlineData(true, "Fire shot", "cracked")]
    [InlineData(true, "E00 RunFast", "cracked")]
    [InlineData(true, "Enemy1 Spin", "cracked")]
    [InlineData(true, "E16 Spin", "cracked")]
    [InlineData(true, "Enemy1 walking", "whole")]
    public void IceBlockSideSensorsBreakOrCrackForFireAndRunningOrSpinningEnemies(bool exploding, string kind, string result)
    {
        // For the item cube, fire cracks it while a running or spinning enemy breaks it outright;
        // for the exploding cube each of those only cracks it; a walking enemy leaves either cube
        // whole.
        tk2dSpriteAnimator anim;
        // The cast gives both branches the common CubeIce type.
        var ice = exploding ? (CubeIce)IceBoomBlock(out anim) : IceItemBlock(out anim);
        World.Step();
        Hitter(kind, 1.2f, 3.5f);
        World.Run(0.2f);
        // A broken cube's animator is destroyed with it, so anim is checked for null before
        // IsPlaying.
        Assert.Equal(result == "cracked", anim != null && anim.IsPlaying("Cube Crack"));
        Assert.Equal(result == "broken", ice == null);
        // The item cube releases its mushroom when it cracks or breaks, but not when it stays
        // whole.
        if (!exploding) Assert.Equal(result == "whole" ? 0 : 1, Clones("mushroom").Length);
    }

    // ---- A12 bump ----

    [Fact]
    public void BumpLiftsTheParentOnceAContactWithoutStacking()
    {
        // The player floats at x 5, clear of the block; Put teleports it to y 2.45 under the block
        // to make or break a contact.
        var player = Player(5, 1, floating: true);
        var block = Block("block", out var below);
        // Only the Poppable bump sensor, with no brick behaviour.
        Add<Poppable>(below);
        World.Step();
        void Put(float x) => player.transform.position = new Vector3(x, 2.45f, 0);
        Put(0);
        // A first contact lifts the block to about 3.8 within 0.16 s.
        Assert.Equal(3.8f, Peak(block.transform, 0.16f), 1);
        Put(5); World.Step(); Put(0); // a second contact while bumping
        World.Run(0.3f);
        // 0.3 s later the block is back at 3.5: the second contact did not add a second bump.
        Assert.Equal(3.5f, block.transform.position.y, 3);
        Assert.Equal(3.5f, Peak(block.transform, 0.7f), 3); // still touching: no new bump
        Put(5); World.Step(); Put(0); // a new contact once it is over
        Assert.Equal(3.8f, Peak(block.transform, 0.3f), 2);
    }

    // ---- A13 goal ----

    [Theory]
    [InlineData(9, 5000)]
    [InlineData(8, 5000)]
    [InlineData(6.5f, 2000)]
    [InlineData(5, 1000)]
    [InlineData(3, 1000)]
    [InlineData(2, 100)]
    [InlineData(0.5f, 100)]
    public void GoalScoresByThePlayersHeightShowsItAndLowersTheFlag(float height, int points)
    {
        // The origin is at (3, 0), and the pole is a 0.4-wide, 12-tall trigger at x 3 spanning y 0
        // to 12, with the flag as its child at y 10.
        var origin = Obj("origin", 3, 0);
        var pole = Obj("pole", 3, 6);
        Box(pole, 0.4f, 12, true);
        var flag = Obj("Flag", 3, 10, parent: pole.transform);
        Add<checkFlag>(pole, f =>
        {
            // The rows include heights equal to each threshold: 8 scores 5000, but 5 and 2 score
            // the band below (1000 and 100).
            f.hight5000 = 8; f.hight2000 = 5; f.hight1000 = 2;
            f.speedFlag = new Vector2(0, -4); f.TextPoint = PopupPrefab(); f.Origin = origin;
        });
        // Set beforehand so the test can see reaching the goal clear it.
        GameManager.Instance._checkCheckPoint = true;
        // Floating at the row's height and walking right from x 0 into the pole at x 3.
        Player(0, height, floating: true);
        Input.SetAxis("Horizontal", 1);
        World.Run(0.5f);
        Assert.Equal(points, GameManager.Instance.Points);
        var popup = Assert.Single(Clones("popup"));
        Assert.Equal(points, popup.GetComponent<MoveText>().Points);
        Assert.False(GameManager.Instance._checkCheckPoint);
        World.Run(2f);
        // After 2 s the flag has slid down to rest just under 4.4, and 0.5 s later it is still
        // there.
        Assert.InRange(flag.transform.position.y, 4.4f - 0.081f, 4.4f);
        World.Run(0.5f);
        Assert.InRange(flag.transform.position.y, 4.4f - 0.081f, 4.4f);
    }

    [Fact]
    public void FlagSlidesDownItsPoleOnceSetAndStopsLengthPoleBelow()
    {
        // A kinematic flag at y 8 that should slide at speedFlag −3 per second once check is set,
        // over a lengthPole of 5.
        var go = Obj("flag", 0, 8);
        Add<Rigidbody2D>(go, r => r.isKinematic = true);
        var flag = Add<Flag>(go, f => { f.speedFlag = -3; f.lengthPole = 5; });
        World.Run(0.5f);
        // Before check is set, the flag does not move.
        Assert.Equal(8f, go.transform.position.y, 3);
        flag.check = true;
        World.Run(1f);
        // 1 s after check is set it is near 8 − 3 = 5.
        Assert.InRange(go.transform.position.y, 4.9f, 5.1f);
        World.Run(2f);
        // Two more seconds would carry it past the end of the pole, but it stops near 8 − 5 = 3.
        Assert.InRange(go.transform.position.y, 3 - 0.061f, 3);
    }

    // ---- scene helpers ----

    /// The player: small unless status says otherwise, standing on ground at (x, 1), or floating
    /// where put (no ground, no gravity).
    static MainCharacter Player(float x = 0, float y = 1, int status = 0, bool floating = false)
    {
        // Unless floating, a 20-wide ground box on layer 8, centred at y 0, is put under the
        // player.
        if (!floating) { var g = Obj("ground", x, 0); g.layer = 8; Box(g, 20, 1); }
        var m = PlayerAt(x, y);
        // A floating player has gravity off, so it stays where it is put.
        m.GetComponent<Controller>().UseGravity = !floating;
        m.status = status;
        return m;
    }

    /// <summary>
    /// Release then press, so each call makes a new press even when the previous call left the
    /// button down.
    /// </summary>
    static void PressJump() { Input.SetButton("Jump", false); Input.SetButton("Jump", true); }

    /// Runs the world and gives the highest y that t reached (its y now when seconds is 0).
    static float Peak(Transform t, float seconds)
    {
        // With seconds 0 the loop never runs and the current y is returned.
        float top = t.position.y;
        // Each step counts as 0.02 s; the 1e-4 margin keeps float drift from adding a step, so 0.3
        // s gives 15 steps, not 16.
        for (float s = 0; s < seconds - 1e-4f; s += 0.02f)
        {
            World.Step();
            // If the object is destroyed during the run, the highest y seen so far is kept.
            if (t != null) top = Mathf.Max(top, t.position.y);
        }
        return top;
    }

    /// A solid block 3.5 up (bottom at 3, where a jump from the ground ends) with a thin trigger under it.
    static GameObject Block(string name, out GameObject below)
    {
        var b = Obj(name, 0, 3.5f);
        // On layer 8, like the ground.
        b.layer = 8;
        Box(b);
        // The trigger is 0.8 by 0.2 at y 2.9, spanning 2.8 to 3.0, just under the block's bottom.
        below = Obj("below", 0, 2.9f, parent: b.transform);
        Box(below, 0.8f, 0.2f, true);
        return b;
    }

    /// A trigger at the block's side, clear of a player under it.
    static GameObject Side(GameObject block, float dx)
    {
        // Placed at the block's height; at dx ±0.65 the 0.2-wide trigger spans 0.55 to 0.75 from
        // the centre, 0.05 clear of the block's side at 0.5.
        var s = Obj("side", dx, block.transform.position.y, parent: block.transform);
        Box(s, 0.2f, 0.8f, true);
        return s;
    }

    static Brick ItemBrick(params GameObject[] items)
    {
        var b = Block("brick", out var below);
        Add<Poppable>(below); // the bump of a player's hit
        Add<tk2dSpriteAnimator>(b);
        Add<tk2dSprite>(b);
        // The checkUp prefab carries checkUpBrick, the marker tested at the top.
        var brick = Add<Brick>(b, x => { x.item = items; x.checkUp = Prefab("checkUp", typeof(checkUpBrick)); });
        // The bottom sensor is stored on the brick and handed to both side sensors, so each of
        // them can reach it.
        brick.CheckBrickDisable = Add<check_brickdisable>(below, s => s.brick = brick);
        checkColliderEnemy Sensor(float dx) => Add<checkColliderEnemy>(Side(b, dx), s => { s.brick = brick; s.checkBrickDisable = brick.CheckBrickDisable; });
        brick.checkEnemy1 = Sensor(-0.65f);
        brick.checkEnemy2 = Sensor(0.65f);
        return brick;
    }

    static BrickFrag BreakableBrick()
    {
        var b = Block("brickfrag", out var below);
        Add<tk2dSprite>(b);
        var brick = Add<BrickFrag>(b, f =>
        {
            // Four fragment prefabs, frag0 to frag3, which the tests find by name.
            f.item = Enumerable.Range(0, 4).Select(i => Prefab("frag" + i)).ToArray();
            f.checkUp = Prefab("checkUp", typeof(checkUpBrick));
            f.Sounds = new AudioClip("crash");
        });
        brick.CheckBrickFrag = Add<check_brickfrag>(below, s => s.brick = brick);
        brick.checkEnemy1 = Add<CheckBrickFragColliderEnemy>(Side(b, -0.65f), s => s.Brickfrag = brick);
        brick.checkEnemy2 = Add<CheckBrickFragColliderEnemy>(Side(b, 0.65f), s => s.Brickfrag = brick);
        return brick;
    }

    static CubeIceItem IceItemBlock(out tk2dSpriteAnimator anim)
    {
        var b = Block("ice", out var below);
        anim = Add<tk2dSpriteAnimator>(b);
        var ice = Add<CubeIceItem>(b, c => { c.timeCubeDestroy = 0.3f; c.EffectCubeDestroy = Prefab("shards"); c.item = Prefab("mushroom"); });
        Add<CheckBelowCubeIce>(below, s => s.cubeIceItem = ice);
        // Only a right side sensor, where Hitter places enemies at x 1.2.
        Add<CheckColiderCubeIce>(Side(b, 0.65f), s => s.cubeIceItem = ice);
        return ice;
    }

    static CubeIceBoom IceBoomBlock(out tk2dSpriteAnimator anim)
    {
        var b = Block("iceboom", out var below);
        anim = Add<tk2dSpriteAnimator>(b);
        var ice = Add<CubeIceBoom>(b, c => { c.timeCubeDestroy = 0.3f; c.EffectCubeDestroy = BoomPrefab(); });
        Add<CheckBoomIceBelow>(below, s => s.cubeIceBoom = ice);
        // Only a right side sensor, matching where Hitter places enemies.
        Add<CheckCubeBoomLR>(Side(b, 0.65f), s => s.cubeIceBoom = ice);
        return ice;
    }

    static GameObject BoomPrefab()
    {
        // Tagged Boom, the same tag that a bomb hitter gets.
        var go = Obj("boom", 0, 0, "Boom");
        Add<tk2dSpriteAnimator>(go);
        // The 2 by 2 trigger starts disabled; the explosion test expects it enabled after the
        // first step.
        Box(go, 2, 2, true).enabled = false;
        Add<BoomInIce>(go, b => b.soundBoom = new AudioClip("bang"));
        return World.MakePrefab(go);
    }

    static GameObject PopupPrefab() => Prefab("popup", typeof(MoveText));

    static GameObject CoinPrefab()
    {
        var go = Obj("coin");
        Add<coin>(go, c => { c.textPoint = PopupPrefab(); c.CoinEffect = Prefab("sparkle"); c.CoinSound = new AudioClip("ding"); });
        return World.MakePrefab(go);
    }

    static GameObject Prefab(string name, Type component = null)
    {
        var go = Obj(name);
        if (component != null) go.AddComponent(component);
        return World.MakePrefab(go);
    }

    /// <summary>
    /// Only instances count: Instantiate names each copy with a "(Clone)" suffix, so the prefab
    /// itself is never matched.
    /// </summary>
    static GameObject[] Clones(string name) => World.Objects.Where(g => g.name == name + "(Clone)").ToArray();

    /// Something that hits: an enemy of a kind, set running or spinning, a player's shot, or a
    /// bomb, a killer or a dashing object (tags "Boom", "Kill", "BomBoss", "RunFast"); spawned at (x, y).
    static GameObject Hitter(string kind, float x, float y)
    {
        // A kind with a space is an enemy unless it ends in shot. "Fire shot" and "Ice shot" are
        // tagged ProjectileMain, and a kind without a space uses itself as the tag.
        bool enemy = kind.Contains(' ') && !kind.EndsWith("shot");
        var go = Obj(kind, 0, 0, enemy ? "Enemy" : kind.EndsWith("shot") ? "ProjectileMain" : kind);
        // Enemies get a solid box; everything else gets a trigger.
        Box(go, 1, 1, !enemy);
        Add<Rigidbody2D>(go, r => r.isKinematic = true);
        // The projectile's name is the kind's first word, Fire or Ice.
        if (kind.EndsWith("shot")) Add<ProjectileB>(go, p => p.NameProjectile = kind.Split(' ')[0]);
        if (kind.StartsWith("E00")) Add<EnemyE00>(go);
        if (kind.StartsWith("Enemy1")) Add<Enemy1>(go);
        if (kind.StartsWith("E01")) Add<EnemyE01>(go);
        if (kind.StartsWith("E16")) Add<EnemyE16>(go);
        // States are set on the clone, after Instantiate, not on the prefab.
        var e = UnityEngine.Object.Instantiate(World.MakePrefab(go), new Vector3(x, y, 0), Quaternion.identity);
        // A kind whose second word is walking matches no case and keeps the enemy's default state.
        switch (kind)
        {
            case "E00 RunFast": e.GetComponent<EnemyE00>().EnemyState.RunFast = true; break;
            case "Enemy1 RunFast": e.GetComponent<Enemy1>().EnemyState.RunFast = true; break;
            case "Enemy1 Spin": e.GetComponent<Enemy1>().EnemyState.Spin = true; break;
            case "E01 Spin": e.GetComponent<EnemyE01>().EnemyState.Spin = true; break;
            case "E16 Spin": e.GetComponent<EnemyE16>().EnemyState.Spin = true; break;
        }
        return e;
    }

    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 1e-3f, $"expected {expected}, got {actual}");
}
