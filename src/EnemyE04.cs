/*
 * Runs one enemy that can fly, walk, be stomped, be frozen, be picked up and thrown, and die in
 * three ways. Each frame, Update runs its steps in a fixed order: the throw push, the side rays,
 * burning, then Check, which turns stomps and freezes into EnemyE04State flags. After that come
 * the Idle and Fly movement and the Die and Die2 deaths, and last the layer, gravity, parent and
 * flip settings that follow from the flags. Triggers and outside calls such as SetHold and
 * SetHoldUp only set flags, and the per-frame methods act on them. Latch booleans keep points,
 * score text and spawned effects to once each, and coroutines end a freeze or destroy the object
 * after death.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EnemyE04 : MonoBehaviour {
    /// <summary>
    /// Movement driver. Idle, Fly and the freeze set its run and vertical speeds, and Update
    /// switches its flip, edge and player-range checks.
    /// </summary>
    [SerializeField] public AISimpleWalk aiSimpleWalk;
    /// <summary>
    /// Physics controller. It reports whether the enemy is grounded, takes the throw forces and the
    /// gravity value, and has its collisions turned off for the Die1 jump.
    /// </summary>
    [SerializeField] public ControllerEnemy _controller;

    /// <summary>
    /// Points that Die awards once. Die2 uses the manager's doubling value instead.
    /// </summary>
    public int PointsToAdd = 50;
    private Transform player;
    public Stompable2 stompable;
    /// <summary>
    /// Stomp health as read by Check: 2 means flying, 1 means walking and 0 starts Die2.
    /// </summary>
    public int Heath;
    /// <summary>
    /// Set on the first frame of a freeze, once the enemy is stopped and the ice cube is spawned.
    /// WaitForFrozen clears it.
    /// </summary>
    bool checkIce;
    /// <summary>
    /// Stomp cooldown. Check clears it on a hit, and WaitForHeath sets it again half a second
    /// later.
    /// </summary>
    private bool check = true;
    /// <summary>
    /// Ice cube for the current freeze, made a child of this enemy by Ice.
    /// </summary>
    GameObject cloneIce;
    public GameObject CubeIce;

    public float Speed;
    /// <summary>
    /// Horizontal sign, +1 or -1, that aims the Die1 jump. It is set by the side rays, by side hits
    /// in triggers and by a throw.
    /// </summary>
    private float direction;
    public Vector2 SpeedJump;
    public int n;

    /// <summary>
    /// Platform object that is switched on under a frozen enemy that has not been picked up, and
    /// off otherwise.
    /// </summary>
    public GameObject ground;
    bool checkParent;
    /// <summary>
    /// While set, Update adds ThrowForceX as horizontal force on every airborne frame. Landing
    /// after the throw clears it.
    /// </summary>
    bool pushingThrow;
    bool playClip;
    /// <summary>
    /// Marks a Die1 that came from landing after a throw, so the ice cube plays its break animation
    /// instead of vanishing at once.
    /// </summary>
    bool throwDie;

    public AudioClip EnemyStomp;

    #region Death

    public float HightDie;
    public Vector3 EndValueDie;
    /// <summary>
    /// Die1 jump tween, kept so a new jump starts only when none is playing.
    /// </summary>
    private Sequence myAnim0;

    #endregion

    public GameObject textPoint;
    /// <summary>
    /// Latch so Die awards points and spawns score text only once.
    /// </summary>
    private bool checkDie1;
    /// <summary>
    /// Latch so Die2 awards points, spawns score text and updates the manager's counters only once.
    /// </summary>
    private bool checkDie2;

    #region Booms

    /// <summary>
    /// Side hits from RaycastCheckDirection: 1 is the low ray, 2 the high ray.
    /// </summary>
    private RaycastHit2D rayCheckRight1;
    private RaycastHit2D rayCheckLeft1;
    private RaycastHit2D rayCheckRight2;
    private RaycastHit2D rayCheckLeft2;
    /// <summary>
    /// Length of all four side rays.
    /// </summary>
    public float RayLength;
    public GameObject Hiteffect;

    public LayerMask LayerMask = 0;

    #endregion

    private GameObject gameObj;

    #region Hold

    /// <summary>
    /// x is the sideways throw speed, multiplied by the player's facing. y is the upward force of a
    /// normal throw.
    /// </summary>
    public Vector2 ThrowForce;
    float ThrowForceX;
    /// <summary>
    /// Set from outside through SetHold. Update consumes it on its next run by throwing the enemy
    /// and clearing it.
    /// </summary>
    public bool hold;
    bool checkHoldDown;
    /// <summary>
    /// Other enemies' triggers read this. A frozen enemy with this set kills enemies it touches. It
    /// is set by a throw and cleared when the thrown enemy lands.
    /// </summary>
    public bool FrozenHold;
    bool holding;

    #endregion

    /// <summary>
    /// Upward force used instead of ThrowForce.y when SetHoldUp was given true.
    /// </summary>
    public float ThrowForceUp;
    private bool HoldUp;

    /// <summary>
    /// Latch so the burn effect and the delayed destroy happen once.
    /// </summary>
    private bool checkBurn;
    public GameObject FireBurn;

    /// <summary>
    /// Flag set shared by every method here. Other scripts can read it, but only this class or a
    /// subclass can replace the object.
    /// </summary>
    public EnemyE04State EnemyState { get; protected set; }

    /// <summary>
    /// Puts the enemy on layer 12 with tag Enemy; Update restores that layer while the enemy is
    /// alive, and the trigger checks require that tag. The player transform gives the throw
    /// direction. If no Player exists, Start returns before EnemyState is created.
    /// </summary>
    void Start() {
        this.gameObject.layer = 12;
        this.gameObject.tag = "Enemy";
        var search = GameObject.FindGameObjectWithTag("Player");
        if (search == null) {
            Debug.LogError("Couldn't find an object with tag 'Player'");
            return;
        }

        player = search.transform;

        EnemyState = new EnemyE04State();
        EnemyState.Initialize();
    }

    private void Update() {
        // After a sideways throw, keep pushing horizontally while airborne. Touching ground ends
        // the throw further down.
        if (pushingThrow) {
            if (!_controller.State.IsGrounded) {
                _controller.SetHorizontalForce(ThrowForceX);
            }
        }

        // Falling below y = -10 removes the enemy.
        if (transform.position.y < -10f) {
            Destroy(gameObject);
        }

        // The rays run first, so direction reflects this frame's walls before any death jump is
        // aimed.
        RaycastCheckDirection();

        DieBurn();

        // Order matters: Check turns stomps into flags before Idle and Fly act on them, and before
        // Die and Die2 run.
        Check();
        Idle();

        Fly();

        Die();
        Die2();

        // Not frozen: restore the live layer and stompability unless a death is underway. Also
        // undo what a freeze set up: gravity off, the ground platform and any parent.
        if (!EnemyState.Frozen) {
            if (!EnemyState.Die1 && !EnemyState.Die2 && !EnemyState.DieBurn) {
                gameObject.layer = 12;
                stompable.setTeen(true);
            }

            TurnOnGravity();
            ground.SetActive(false);
            gameObject.transform.SetParent(null);
        }
        else {
            // Frozen: leave layer 12 and stop being stompable.
            gameObject.layer = 0;
            stompable.setTeen(false);
            // checkParent latches once the enemy has been given a parent, so after being picked up
            // this branch turns ground and gravity back on only at the next freeze.
            if (!checkParent) {
                ground.SetActive(true);
                TurnOffGravity();
            }

            // A parent means the frozen enemy has been picked up. Hide the platform and stop the
            // walker's edge and player-range checks.
            if (gameObject.transform.parent != null) {
                ground.SetActive(false);
                checkParent = true;
                aiSimpleWalk.AvoidFalling = false;
                aiSimpleWalk.CheckRangerPlayer = false;
            }
        }

        // Performs a throw requested through SetHold: detach, restore gravity and take the
        // player's facing. Example: a player scale x of -1 with ThrowForce.x 6 gives ThrowForceX
        // -6 and direction -1.
        if (hold) {
            gameObject.transform.SetParent(null);
            holding = true;
            FrozenHold = true;
            ThrowForceX = player.transform.localScale.x * ThrowForce.x;
            direction = player.transform.localScale.x;
            TurnOnGravity();
            // An upward throw uses ThrowForceUp only, and pushingThrow stays unset, so no
            // horizontal force is added in flight.
            if (!HoldUp) {
                pushingThrow = true;
                _controller.SetVerticalForce(ThrowForce.y);
            }
            else {
                _controller.SetVerticalForce(ThrowForceUp);
            }

            hold = false;
            // Arms the landing check below.
            checkHoldDown = true;
        }


        // A thrown frozen enemy that is grounded dies. It leaves the frozen state and runs Die1,
        // and throwDie marks the ice cube for its break animation.
        if (checkHoldDown && EnemyState.Frozen && _controller.State.IsGrounded) {
            pushingThrow = false;
            holding = false;
            FrozenHold = false;
            EnemyState.Frozen = false;
            EnemyState.Die1 = true;
            throwDie = true;
        }


        // Once the freeze is over, remove the ice cube. After a throw it is detached, plays
        // SmallCubeDie and is destroyed 0.7 s later; otherwise it is destroyed at once.
        if (!EnemyState.Frozen && cloneIce != null) {
            if (throwDie) {
                cloneIce.transform.SetParent(null);
                cloneIce.GetComponentInChildren<tk2dSpriteAnimator>().Play("SmallCubeDie");
                if (!playClip) {
                    playClip = false;
                    Destroy(cloneIce, 0.7f);
                }
            }
            else {
                Destroy(cloneIce);
            }
        }

        // The walker flips on its own only while the enemy is alive and not frozen.
        if (EnemyState.Die1 || EnemyState.Die2 || EnemyState.Frozen) {
            aiSimpleWalk.SetCheckFlipEnemy(false);
        }
        else {
            aiSimpleWalk.SetCheckFlipEnemy(true);
        }
    }


    /// <summary>
    /// Turns stomps into health loss and health into movement state, and starts a freeze once.
    /// Example: with Heath 2 the enemy flies; a stomp leaves 1 and Idle, and a second stomp at
    /// least 0.5 s later leaves 0 and sets Die2.
    /// </summary>
    void Check() {
        if (stompable.hit) {
            // check blocks further loss until WaitForHeath runs, so a hit that lasts several
            // frames costs one point.
            if (check && Heath > 0) {
                Heath--;
                check = false;
                StartCoroutine("WaitForHeath");
                if (EnemyStomp != null) {
                    PersistentSingleton<SoundsManager>.Instance.PlaySound(EnemyStomp, transform.position);
                }
            }
        }

        if (transform.position.y < -10f) {
            Destroy(gameObject);
        }

        // Dying enemies skip the freeze and state updates below. Health loss above still runs.
        if (EnemyState.Die1 || EnemyState.Die2) {
            return;
        }

        // First frame of a freeze: stop running and vertical movement, spawn the ice cube and
        // start the six-second WaitForFrozen timer. checkIce keeps this from repeating.
        if (EnemyState.Frozen) {
            stompable.setTeen(false);
            EnemyState.Idle = false;
            EnemyState.Fly = false;
            if (!checkIce) {
                aiSimpleWalk.SetSpeedRun(0);
                _controller.SetVerticalForce(0);
                Invoke("Ice", 0f);
                checkIce = true;

                StartCoroutine("WaitForFrozen");
            }
        }


        // Flying is chosen only when no stomp is active this frame. With Heath above 2, none of
        // these branches applies and the flags stay as they were.
        if (Heath == 2 && !EnemyState.Frozen && stompable.hit == false) {
            EnemyState.Fly = true;
            EnemyState.Idle = false;
        }

        if (Heath == 1 && !EnemyState.Frozen) {
            EnemyState.Idle = true;
            EnemyState.Fly = false;
        }

        if (Heath == 0)

        {
            EnemyState.Die2 = true;
        }
    }

    /// <summary>
    /// Re-arms stomp damage half a second after a hit.
    /// </summary>
    IEnumerator WaitForHeath() {
        yield return new WaitForSeconds(.5f);
        check = true;
    }

    /// <summary>
    /// Knock-out death, run every frame while Die1 holds. It gives points and score text once,
    /// untags the enemy so every Enemy tag test in OnTriggerEnter2D fails, turns collisions off and
    /// jumps to an offset end point. Example: from (10, 3) with direction -1 and EndValueDie (2,
    /// -5), it jumps to (8, -2) over 2 s.
    /// </summary>
    void Die() {
        if (EnemyState.Die1) {
            // Clearing Frozen makes Update's non-frozen branch restore gravity and drop any parent
            // during the fall.
            EnemyState.Frozen = false;
            this.gameObject.layer = 0;
            stompable.setTeen(false);
            if (!checkDie1) {
                checkDie1 = true;
                PersistentSingleton<GameManager>.Instance.AddPoints(PointsToAdd);
                textPoint.GetComponent<MoveText>().SetText(PointsToAdd);
                Vector3 pos = new Vector3(transform.position.x, transform.position.y + .8f, transform.position.z);
                GameObject point = Instantiate(textPoint, pos, Quaternion.identity);
            }

            this.gameObject.tag = "Untagged";
            aiSimpleWalk.AvoidFalling = false;
            EnemyState.Fly = false;
            EnemyState.Idle = false;
            stompable.setTeen(false);
            _controller.CollisionsOff();
            Vector3 end = new Vector3(transform.position.x + direction * EndValueDie.x,
                transform.position.y + EndValueDie.y, 0);

            // Start the jump only when none is running, so later frames don't restart it.
            if (myAnim0 == null || !myAnim0.IsPlaying()) {
                myAnim0 = transform.DOJump(end, HightDie, 1, 2f);
            }

            StartCoroutine("WaitForDie");
        }
    }

    /// <summary>
    /// Removes the enemy two seconds after Die1, which matches the jump's length.
    /// </summary>
    IEnumerator WaitForDie() {
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }

    /// <summary>
    /// The sensing rays are cast left and right at two heights, 0.15 and 0.55 above the pivot.
    /// Both origins are used in both directions.
    /// </summary>
    void RaycastCheckDirection() {
        Vector2 rayOriginLow = new Vector2(transform.position.x, transform.position.y + .15f);
        Vector2 rayOriginHigh = new Vector2(transform.position.x, transform.position.y + .55f);

        rayCheckRight1 = CorgiRayCast(rayOriginLow, Vector2.right, RayLength, LayerMask, true, Color.yellow);
        rayCheckLeft1 = CorgiRayCast(rayOriginLow, Vector2.left, RayLength, LayerMask, true, Color.yellow);
        rayCheckRight2 = CorgiRayCast(rayOriginHigh, Vector2.right, RayLength, LayerMask, true, Color.yellow);
        rayCheckLeft2 = CorgiRayCast(rayOriginHigh, Vector2.left, RayLength, LayerMask, true, Color.yellow);

        // A left hit points direction right (+1). Right hits are checked second, so walls on both
        // sides give -1.
        if (rayCheckLeft1 || rayCheckLeft2) {
            direction = 1;
        }

        if (rayCheckRight1 || rayCheckRight2) {
            direction = -1;
        }
    }

    /// <summary>
    /// Draws the ray in the scene view, then returns the first hit within rayDistance on the mask's
    /// layers. The returned hit converts to false when nothing was struck, which the direction
    /// tests rely on.
    /// </summary>
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance,
        LayerMask mask, bool debug, Color color) {
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }

    /// <summary>
    /// Spawns the hit effect 0.2 above the pivot and removes it after half a second.
    /// </summary>
    void HitDie() {
        Vector2 pos = new Vector2(transform.position.x, transform.position.y + .2f);

        GameObject clone = Instantiate(Hiteffect, pos, Quaternion.identity);
        if (clone != null) {
            Destroy(clone, .5f);
        }
    }

    /// <summary>
    /// Walking: applied only while alive, unfrozen, not flying and in Idle. It sets the walk speed
    /// and zero vertical speed.
    /// </summary>
    void Idle() {
        if (EnemyState.Die1 || EnemyState.Die2 || EnemyState.DieBurn) {
            return;
        }


        if (EnemyState.Frozen || EnemyState.Fly) {
            return;
        }

        //Idle --------
        if (EnemyState.Idle) {
            EnemyState.Fly = false;
            aiSimpleWalk.SetSpeedRun(Speed);
            aiSimpleWalk.SetVerticalSpeed(0);
        }
    }

    /// <summary>
    /// Hopping: while alive, unfrozen and in Fly, it uses SpeedJump, x as run speed and y as
    /// vertical speed, and keeps Idle off.
    /// </summary>
    void Fly() {
        if (EnemyState.Die1 || EnemyState.Die2 || EnemyState.DieBurn) {
            return;
        }

        if (EnemyState.Frozen) {
            return;
        }

        //fly--------
        if (EnemyState.Fly) {
            aiSimpleWalk.SetVerticalSpeed(SpeedJump.y);
            aiSimpleWalk.SetSpeedRun(SpeedJump.x);
            EnemyState.Idle = false;
        }
    }

    /// <summary>
    /// Sorts contacts by tag. For another enemy, each known enemy type is tested for a dangerous
    /// state. If the state holds, this enemy dies by Die1 with a hit effect and aims its jump away
    /// from the contact side; otherwise a side contact only turns it round. Both objects must still
    /// carry the Enemy tag, so untagged dead enemies neither kill nor get killed here.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collider2D) {
        if (collider2D.tag == "Enemy") {
            gameObj = collider2D.gameObject;
            if (gameObj.GetComponent<Enemy1>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    // && binds tighter than ||, so the other enemy kills when running fast, ready
                    // to run or spinning, or when it is both frozen and thrown.
                    if (gameObj.GetComponent<Enemy1>().EnemyState.RunFast ||
                        gameObj.GetComponent<Enemy1>().EnemyState.RunReady ||
                        gameObj.GetComponent<Enemy1>().EnemyState.Spin ||
                        gameObj.GetComponent<Enemy1>().EnemyState.Frozen &&
                        gameObj.GetComponent<Enemy1>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        // direction takes the side opposite the hit: struck on the left, the death
                        // jump goes right.
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE03IdleBullet>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.RunFast ||
                        gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.RunReady ||
                        gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.Spin ||
                        gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE03IdleBullet>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }

            // For this type, only running fast, being ready to run, or being frozen and thrown
            // kills.
            if (gameObj.GetComponent<EnemyE00>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE00>().EnemyState.RunFast ||
                        gameObj.GetComponent<EnemyE00>().EnemyState.RunReady ||
                        gameObj.GetComponent<EnemyE00>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE00>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }

            // This type and the next two kill only when spinning, or when frozen and thrown.
            if (gameObj.GetComponent<EnemyE01>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE01>().EnemyState.Spin ||
                        gameObj.GetComponent<EnemyE01>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE01>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE01IdleBullet>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE01IdleBullet>().EnemyState.Spin ||
                        gameObj.GetComponent<EnemyE01IdleBullet>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE01IdleBullet>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE16>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE16>().EnemyState.Spin ||
                        gameObj.GetComponent<EnemyE16>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE16>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE16IdleBullet>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE16IdleBullet>().EnemyState.Spin ||
                        gameObj.GetComponent<EnemyE16IdleBullet>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE16>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }

            // From here on, each type kills only when frozen and thrown, including another
            // EnemyE04 with FrozenHold set.
            if (gameObj.GetComponent<EnemyE02>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE02>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE02>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE02IdleBullet>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE02IdleBullet>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE02IdleBullet>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE04>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE04>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE04>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE07>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE07>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE07>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE07B>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE07B>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE07>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE10>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE10>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE10>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }


            if (gameObj.GetComponent<EnemyE11>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE11>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE11>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE12>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE12>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE12>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }


            if (gameObj.GetComponent<EnemyE13>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE13>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE13>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE14>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE14>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE14>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE15>() != null) {
                if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
                    if (gameObj.GetComponent<EnemyE15>().EnemyState.Frozen &&
                        gameObj.GetComponent<EnemyE15>().FrozenHold) {
                        EnemyState.Die1 = true;
                        HitDie();
                        if (stompable.hitLeft) {
                            direction = 1;
                        }

                        if (stompable.hitRight) {
                            direction = -1;
                        }
                    }
                    else if (stompable.hitLeft || stompable.hitRight) {
                        aiSimpleWalk.Flip();
                    }
                }
            }
        }

        // Player projectiles: Fire kills through Die1, and Ice freezes an unfrozen enemy and stops
        // both movement modes.
        if (collider2D.tag == "ProjectileMain" && this.gameObject.tag == "Enemy") {
            if (collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire") {
                EnemyState.Die1 = true;
                HitDie();
            }

            if (collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Ice" && !EnemyState.Frozen) {
                EnemyState.Frozen = true;
                EnemyState.Idle = false;
                EnemyState.Fly = false;
            }
        }

        // Kill, KillAll and BrickUp contacts kill through Die1 with a hit effect.
        if (collider2D.tag == "Kill" && this.gameObject.tag == "Enemy") {
            EnemyState.Die1 = true;
            HitDie();
        }

        if ((collider2D.tag == "KillAll" || collider2D.tag == "BrickUp") && this.gameObject.tag == "Enemy") {
            EnemyState.Die1 = true;
            HitDie();
        }

        // Thung gives the flattening Die2 with its doubling points.
        if (collider2D.tag == "Thung" && this.gameObject.tag == "Enemy") {
            EnemyState.Die2 = true;
        }

        // Boom gives Die1 without the hit effect.
        if (collider2D.tag == "Boom" && this.gameObject.tag == "Enemy") {
            EnemyState.Die1 = true;
        }

        // Disable removes a live enemy with no points.
        if (collider2D.tag == "Disable" && this.gameObject.tag == "Enemy") {
            Destroy(this.gameObject);
        }

        // Lava burns the enemy whatever its tag.
        if (collider2D.tag == "Lava") {
            EnemyState.DieBurn = true;
        }
    }

    /// <summary>
    /// Ends a freeze six seconds after it began. It retags the enemy, re-arms stomping, removes the
    /// ice cube and clears checkIce and checkParent, so a later freeze is handled from the start.
    /// </summary>
    IEnumerator WaitForFrozen() {
        yield return new WaitForSeconds(6f);
        this.gameObject.tag = "Enemy";
        EnemyState.Frozen = false;
        stompable.setTeen(true);
        DestroyObject(cloneIce);
        checkIce = false;
        checkParent = false;
    }

    /// <summary>
    /// The cube is a child, so it follows the enemy, and it sits 0.03 right of and 0.4 above the
    /// enemy's pivot.
    /// </summary>
    public void Ice() {
        Vector3 pos = transform.position;
        cloneIce = Instantiate(CubeIce, pos, Quaternion.identity);
        Vector3 icePosition = new Vector3(transform.position.x + .03f, transform.position.y + .4f, transform.position.z);
        // The cube is parented first, and then the world position is set to the offset.
        cloneIce.transform.SetParent(this.transform);
        cloneIce.transform.position = icePosition;
    }


    /// <summary>
    /// Queues a throw; Update performs it on its next run and clears the flag.
    /// </summary>
    public void SetHold(bool value) {
        hold = value;
    }


    /// <summary>
    /// Zeroes gravity on both the Rigidbody2D and the controller and makes the body kinematic, so a
    /// frozen enemy stays in place.
    /// </summary>
    private void TurnOffGravity() {
        GetComponent<Rigidbody2D>().gravityScale = 0;
        _controller.Gravity = 0f;
        GetComponent<Rigidbody2D>().isKinematic = true;
    }

    /// <summary>
    /// Restores gravity scale 1 and controller gravity -15. It is called on every non-frozen frame
    /// and at a throw.
    /// </summary>
    private void TurnOnGravity() {
        GetComponent<Rigidbody2D>().gravityScale = 1;
        _controller.Gravity = -15f;
    }

    /// <summary>
    /// Flattening death. Once, it awards twice the manager's PointDemEnemy, shows that value,
    /// counts the kill and then doubles PointDemEnemy, so each Die2 is worth more. Example: with
    /// PointDemEnemy 100 the first gives 200 and leaves 200, and the next gives 400. On every frame
    /// it squashes the enemy to 0.3 height and stops it.
    /// </summary>
    void Die2() {
        if (EnemyState.Die2) {
            this.gameObject.layer = 0;
            stompable.setTeen(false);
            if (!checkDie2) {
                checkDie2 = true;

                PersistentSingleton<GameManager>.Instance.AddPoints(
                    PersistentSingleton<GameManager>.Instance.PointDemEnemy * 2);

                textPoint.GetComponent<MoveText>().SetText(PersistentSingleton<GameManager>.Instance.PointDemEnemy * 2);
                Vector3 pos = new Vector3(transform.position.x, transform.position.y + .8f, transform.position.z);
                GameObject point = Instantiate(textPoint, pos, Quaternion.identity);

                PersistentSingleton<GameManager>.Instance.demEnemy++;
                PersistentSingleton<GameManager>.Instance.PointDemEnemy *= 2;
            }

            this.transform.localScale = new Vector3(1f, .3f, 1f);
            GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0);
            aiSimpleWalk.SetSpeedRun(0f);
            stompable.setTeen(false);

            StartCoroutine("WaitForDie2");
        }
    }

    /// <summary>
    /// Removes the enemy one second after Die2.
    /// </summary>
    IEnumerator WaitForDie2() {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }

    /// <summary>
    /// Chooses an upward throw for the next SetHold: ThrowForceUp with no sideways push.
    /// </summary>
    public void SetHoldUp(bool value) {
        HoldUp = value;
    }

    /// <summary>
    /// Lava death. At once it untags the enemy and moves it to layer 0. Once, it spawns the fire
    /// effect as a child and destroys the enemy after 0.5 s.
    /// </summary>
    void DieBurn() {
        if (EnemyState.DieBurn) {
            this.gameObject.tag = "Untagged";
            this.gameObject.layer = 0;
            if (!checkBurn) {
                checkBurn = true;
                Vector3 pos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                GameObject fire = Instantiate(FireBurn, pos, Quaternion.identity);
                fire.transform.SetParent(this.transform);
                Destroy(this.gameObject, .5f);
            }
        }
    }
}
