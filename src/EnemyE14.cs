/*
 * An enemy that hovers up and down around its spawn height, fires a projectile when the player is
 * within a horizontal band, can be frozen into an ice block, carried and thrown, and dies in three
 * ways. Each frame, Update lets CheckMove pick the vertical sign and Check run the EnemyE14State
 * flag machine. It then casts rays to set the death-jump direction and lets Die, Die2 and DieBurn
 * act on whichever death flag is set. Coroutines flip the flags after fixed delays, trigger
 * contacts set the death and frozen flags, and FixedUpdate performs a throw requested through
 * SetHold and SetHoldUp. Start must run before Update, since Update reads EnemyState and player.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EnemyE14 : MonoBehaviour
{
    /// <summary>
    /// Speed magnitude for the idle hover; Check multiplies it by huong, so with 2 and huong -1 the
    /// vertical force is -2.
    /// </summary>
    public float speedVertical;
    /// <summary>
    /// Largest vertical distance from startPos before CheckMove reverses the hover, measured both
    /// above and below.
    /// </summary>
    public float rangerMove;
    public AISimpleWalk aiSimpleWalk;
    public ControllerEnemy _controller;
    public Stompable2 stompable;
    /// <summary>
    /// Holds every behaviour flag; the setter is protected, but the flags on the object can be
    /// written by any caller, and OnTriggerEnter2D and the coroutines do so.
    /// </summary>
    public EnemyE14State EnemyState { get; protected set; }
    /// <summary>
    /// Upper bound of the band for the x offset (enemy x minus player x) that triggers an attack;
    /// the offset must lie strictly between rangerAttaCkMin and this value.
    /// </summary>
    public float rangerAttackMax;
    public float rangerAttaCkMin;
    private Transform player;
    /// <summary>
    /// Spawn position captured in Start; CheckMove measures the hover limits from its y.
    /// </summary>
    private Vector3 startPos;
    /// <summary>
    /// The ice block spawned by Ice while frozen; it is destroyed by WaitForFrozen or by Update
    /// once Frozen is false.
    /// </summary>
    private GameObject cloneIce;
    public bool testAttack;
    private bool checkAttack;
    /// <summary>
    /// Keeps the ice visual and the freeze timer to one start per freeze; cleared by WaitForFrozen
    /// and by Die.
    /// </summary>
    private bool checkIce;
    public GameObject CubeIce;
    public GameObject FireE14;
    public GameObject ground;
    public GameObject textPoint;
    
    /// <summary>
    /// Score for a Die1 death; Die2 scores from the game manager's running value instead.
    /// </summary>
    public int PointsToAdd = 50;
    
    /// <summary>
    /// These two make each death path award points and spawn the score text once, although Die and
    /// Die2 run every frame while their flag is set.
    /// </summary>
    private bool checkDie1;
    private bool checkDie2;
    
    public AudioClip EnemyStomp;
    /// <summary>
    /// Set when an attack has fired; StartOfIdle clears it so the next attack can fire again.
    /// </summary>
    private bool checkFire;
    /// <summary>
    /// Vertical sign of the hover, +1 up and -1 down, chosen by CheckMove.
    /// </summary>
    private float huong = 1;
    /// <summary>
    /// While false, a stomp doesn't replay the stomp sound; WaitForHeath sets it back after 0.5 s.
    /// </summary>
    private bool check = true;
    /// <summary>
    /// Horizontal sign for the death jump in Die; set by the side rays, by the side an enemy hit
    /// from, and by the player's facing on a throw.
    /// </summary>
    private float direction = 1;
    private GameObject gameObj;

    /// <summary>
    /// A one-shot throw request from SetHold; FixedUpdate processes it once and clears it.
    /// </summary>
    public bool hold;
    /// <summary>
    /// Set after a throw so FixedUpdate keeps waiting for the landing, which ends the block with
    /// Die1.
    /// </summary>
    private bool checkHoldDown;
    /// <summary>
    /// Marks this enemy as a thrown ice block; other enemies read this flag, as this class reads
    /// theirs in OnTriggerEnter2D, to decide that the block kills them on contact.
    /// </summary>
    public bool FrozenHold;
    private void Start()
    {
        // OnTriggerEnter2D only reacts while the tag is "Enemy"; the death paths switch it to
        // "Untagged" so later contacts are ignored.
        gameObject.tag = "Enemy";
        gameObject.layer = 12;
        GameObject go = GameObject.FindGameObjectWithTag("Player");
        if (go == null)
        {
            Debug.LogError("Couldn't find an object with tag 'Player'");
            // Returning here leaves EnemyState and player unset, and Update and FixedUpdate read
            // both.
            return;
        }

        player = go.transform;
        
        // Initialize clears every flag first, so Idle is the only flag true when the first frame
        // begins.
        EnemyState = new EnemyE14State();
        EnemyState.Initialize();
        EnemyState.Idle = true;
        startPos = transform.position;
    }
    /// <summary>
    /// Runs after a stomp sound so the sound plays at most once per half second while stompable.hit
    /// stays true.
    /// </summary>
    private IEnumerator WaitForHeath()
    {
        yield return new WaitForSeconds(0.5f);
        check = true;
    }
    private void Update()
    {
        // Falling below y = -10 removes the enemy outright, without score or death animation.
        if (transform.position.y <-10)
        {
            Destroy(gameObject);
        }

        if (_controller.State.IsGrounded)
        {
            // A living, unfrozen enemy standing on ground is lifted 0.1 each frame; together with
            // CheckMove turning huong to +1 when grounded, this lifts it off the floor.
            if (!EnemyState.Frozen && !EnemyState.Die1 && !EnemyState.Die2)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f,
                    transform.position.z);
            }
        }
        // CheckMove runs before Check so the vertical force applied in Check uses this frame's
        // huong, and the rays run before the death methods so Die starts its jump with the current
        // direction.
        CheckMove();
        Check();
        RaycastCheckDirection();
        Die();
        Die2();
        DieBurn();
        // While frozen the block moves to layer 10 and can't be stomped; if it has a parent it is
        // being carried, so its ground object is switched off and physics stops moving it.
        if (EnemyState.Frozen)
        {
            gameObject.layer = 10;
            stompable.setTeen(false);
            if (_controller.State.IsGrounded)
            {
                ground.SetActive(true);
            }
            if (gameObject.transform.parent != null)
            {
                ground.SetActive(false);
                TurnOffGravity();
            }
        }
        else
        {
            // A dead enemy keeps the layer and stompable state its death method gave it; only a
            // living one gets layer 12 and stomping back.
            if (!EnemyState.Die1 && !EnemyState.Die2 && !EnemyState.DieBurn)
            {
                stompable.setTeen(true);
                gameObject.layer = 12;
            }

            ground.SetActive(false);
            // Unfreezing always detaches the enemy from a carrier.
            gameObject.transform.SetParent(null);
        }
        if (!EnemyState.Frozen)
        {
            if (cloneIce != null)
            {
                Destroy(cloneIce);
            }
        }
    }

    private void Check()
    {
        // The sound is throttled by check, but the Die2 flag below is set on every frame that
        // stompable.hit is true.
        if (stompable.hit && check)
        {
            check = false;
            StartCoroutine("WaitForHeath");
            if (EnemyStomp != null)
            {
                PersistentSingleton<SoundsManager>.Instance.PlaySound(EnemyStomp, transform.position);
            }
        }
        if (stompable.hit)
        {
            EnemyState.Die2 = true;
        }
        // Death flags take priority: with any of them set, Attack and Idle are cleared and no
        // other state runs this frame.
        if (EnemyState.Die1 || EnemyState.Die2 || EnemyState.DieBurn)
        {
            EnemyState.Attack = false;
            EnemyState.Idle = false;
            return;
        }
        // Every frozen frame re-applies normal gravity (-15 and a scale of 1) and collisions so
        // the block falls. The ice visual and the 6 s WaitForFrozen start only once per freeze
        // through checkIce.
        if (EnemyState.Frozen)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
            _controller.CollisionsOn();
            _controller.Gravity = -15f;
            _controller.GetComponent<Rigidbody2D>().gravityScale = 1;
            stompable.setTeen(false);
            EnemyState.Attack = false;
            EnemyState.Idle = false;
            aiSimpleWalk.SetSpeedRun(0);
            if (!checkIce)
            {
                // Invoke with a delay of 0 calls Ice at once; the Attack branch uses the same
                // pattern for Fire.
                Invoke("Ice", 0);
                checkIce = true;
                StartCoroutine("WaitForFrozen");
            }
        }
        // During an attack gravity is off and the enemy stops moving vertically; the projectile
        // fires once, and StartOfIdle returns to Idle 1 s later.
        if (EnemyState.Attack)
        {
            _controller.Gravity = 0;
            _controller.GetComponent<Rigidbody2D>().gravityScale = 0;
            if (!checkFire)
            {
                aiSimpleWalk.SetVerticalSpeed(0);
                _controller.SetVerticalForce(0);
                Invoke("Fire",0);
                checkFire = true;
                StartCoroutine("StartOfIdle");
            }
        }

        // Idle hovers with gravity off, so the enemy's vertical motion comes only from the force
        // set here.
        if (EnemyState.Idle)
        {
            EnemyState.Frozen = false;
            _controller.Gravity = 0;
            _controller.GetComponent<Rigidbody2D>().gravityScale = 0;
            _controller.SetVerticalForce(huong*speedVertical);
            
            // Example: with a band of 1 to 5, an enemy at x 10 and a player at x 7 give an offset
            // of 3, which is in the band and starts WaitForAttack; with the player at x 12 the
            // offset of -2 is below 1, so nothing happens.
            if ((transform.position.x - player.position.x )< rangerAttackMax)
            {
                if ((transform.position.x - player.position.x )> rangerAttaCkMin && !checkAttack)
                {
                    aiSimpleWalk.SetVerticalSpeed(0);
                    checkAttack = true;
                    StartCoroutine("WaitForAttack");
                }
            }
            checkAttack = false;
        }
    }
    /// <summary>
    /// The upper-limit test comes first, so when the enemy is both too high (or touching a ceiling)
    /// and grounded, it turns down. When neither test holds, huong keeps its value. Example: start
    /// y 0 and rangerMove 2 give -1 above y 2 and +1 below y -2.
    /// </summary>
    private void CheckMove()
    {
        if (transform.position.y - startPos.y > rangerMove  || _controller.State.IsCollidingAbove)
        {
            huong = -1;
        }
        else if (startPos.y - transform.position.y > rangerMove || _controller.State.IsGrounded)
        {
            huong = 1;
        }
    }

    /// <summary>
    /// Ends a freeze after 6 s: the enemy drops any carrier, takes the "Enemy" tag again, returns
    /// to Idle, loses its ice block and can be stomped again.
    /// </summary>
    private IEnumerator WaitForFrozen()
    {
        
        yield return new WaitForSeconds(6);
        gameObject.transform.SetParent(null);
        gameObject.tag = "Enemy";
        EnemyState.Frozen = false;
        EnemyState.Idle = true;
        DestroyObject(cloneIce);
        stompable.setTeen(true);
        checkIce = false;
    }
    /// <summary>
    /// The 1 s delay between seeing the player in range and attacking.
    /// </summary>
    private IEnumerator WaitForAttack()
    {
        yield return new WaitForSeconds(1);
        EnemyState.Attack = true;
        EnemyState.Idle = false;
    }
    /// <summary>
    /// An attack lasts 1 s before the enemy hovers again; clearing checkFire allows the next attack
    /// to fire.
    /// </summary>
    private IEnumerator StartOfIdle()
    {
        yield return new WaitForSeconds(1);
        EnemyState.Attack = false;
        EnemyState.Idle = true;
        checkFire = false;
    }
    /// <summary>
    /// The ice is parented to the enemy so it follows the carried or falling block, and it is
    /// placed 0.75 above the pivot after parenting.
    /// </summary>
    public void Ice()
    {
        Vector3 pos = transform.position; 
        cloneIce = Instantiate(CubeIce, pos, Quaternion.identity);
        Vector3 vt =  new Vector3(transform.position.x, transform.position.y + 0.75f, transform.position.z); ;
        cloneIce.transform.SetParent(transform);
        cloneIce.transform.position = vt;
    }

    /// <summary>
    /// The projectile is spawned at the enemy's position with no parent, so it moves on its own
    /// once fired.
    /// </summary>
    public void Fire()
    {
        Vector3 pos = transform.position; 
        Instantiate(FireE14, pos, Quaternion.identity);
    }
    /// <summary>
    /// Sorts contacts by the other collider's tag. With the tag "Enemy" on both objects, each known
    /// enemy type is tested in turn. Each test is a separate if, so more than one can act for the
    /// same collider.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (collider2D.tag == "Enemy" && gameObject.tag== "Enemy")
        {
            gameObj = collider2D.gameObject;
            if (gameObj.GetComponent<Enemy1>() != null )
            {
                // A type whose state makes it deadly kills this enemy with Die1; which states
                // count differs by type. Enemy1 and EnemyE03IdleBullet count RunFast, RunReady,
                // Spin or a thrown frozen block. EnemyE00 counts RunFast, RunReady or a thrown
                // block; the E01 and E16 types count Spin or a thrown block; the rest count only a
                // thrown block.
                if ((gameObj.GetComponent<Enemy1>().EnemyState.RunFast|| gameObj.GetComponent<Enemy1>().EnemyState.RunReady || gameObj.GetComponent<Enemy1>().EnemyState.Spin ||(gameObj.GetComponent<Enemy1>().EnemyState.Frozen && gameObj.GetComponent<Enemy1>().FrozenHold)) && collider2D.tag == "Enemy" )
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    // The jump goes away from the side hit: a hit on the left sends it right (+1),
                    // and the right test comes second, so it wins if both are set.
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                        Debug.Log("left");
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                } 
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            
            if (gameObj.GetComponent<EnemyE03IdleBullet>() != null)
            {
                if ((gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.RunFast || gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.RunReady || gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.Spin || (gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE03IdleBullet>().FrozenHold)) && collider2D.tag == "Enemy")
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                        Debug.Log("left");
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            if (gameObj.GetComponent<EnemyE00>() != null)
            {
                if ((gameObj.GetComponent<EnemyE00>().EnemyState.RunFast || gameObj.GetComponent<EnemyE00>().EnemyState.RunReady || (gameObj.GetComponent<EnemyE00>().EnemyState.Frozen && gameObj.GetComponent<EnemyE00>().FrozenHold)) && collider2D.tag == "Enemy")
                {
                    
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                        Debug.Log("left");
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            if (gameObj.GetComponent<EnemyE01>() != null)
            {
                if ((gameObj.GetComponent<EnemyE01>().EnemyState.Spin || (gameObj.GetComponent<EnemyE01>().EnemyState.Frozen && gameObj.GetComponent<EnemyE01>().FrozenHold)) && collider2D.tag == "Enemy")
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                        Debug.Log("left");
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            if (gameObj.GetComponent<EnemyE01IdleBullet>() != null)
            {
                if ((gameObj.GetComponent<EnemyE01IdleBullet>().EnemyState.Spin || (gameObj.GetComponent<EnemyE01IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE01IdleBullet>().FrozenHold)) && collider2D.tag == "Enemy")
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                        Debug.Log("left");
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            if (gameObj.GetComponent<EnemyE16>() != null)
            {
                if ((gameObj.GetComponent<EnemyE16>().EnemyState.Spin ||(gameObj.GetComponent<EnemyE16>().EnemyState.Frozen && gameObj.GetComponent<EnemyE16>().FrozenHold)) && collider2D.tag == "Enemy")
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            if (gameObj.GetComponent<EnemyE16IdleBullet>() != null)
            {
                if ((gameObj.GetComponent<EnemyE16IdleBullet>().EnemyState.Spin ||(gameObj.GetComponent<EnemyE16IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE16>().FrozenHold)) && collider2D.tag == "Enemy")
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            if (gameObj.GetComponent<EnemyE02>() != null)
            {
                if ((gameObj.GetComponent<EnemyE02>().EnemyState.Frozen && gameObj.GetComponent<EnemyE02>().FrozenHold) && collider2D.tag == "Enemy")
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            if (gameObj.GetComponent<EnemyE02IdleBullet>() != null)
            {
                if ((gameObj.GetComponent<EnemyE02IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE02IdleBullet>().FrozenHold) && collider2D.tag == "Enemy")
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            if (gameObj.GetComponent<EnemyE04>() != null)
            {
                if ((gameObj.GetComponent<EnemyE04>().EnemyState.Frozen && gameObj.GetComponent<EnemyE04>().FrozenHold) && collider2D.tag == "Enemy")
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            if (gameObj.GetComponent<EnemyE07>() != null)
            {
                if ((gameObj.GetComponent<EnemyE07>().EnemyState.Frozen && gameObj.GetComponent<EnemyE07>().FrozenHold) && collider2D.tag == "Enemy")
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            
            if (gameObj.GetComponent<EnemyE07B>() != null)
            {
                if ((gameObj.GetComponent<EnemyE07B>().EnemyState.Frozen && gameObj.GetComponent<EnemyE07>().FrozenHold) && collider2D.tag == "Enemy")
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            if (gameObj.GetComponent<EnemyE10>() != null)
            {
                if ((gameObj.GetComponent<EnemyE10>().EnemyState.Frozen && gameObj.GetComponent<EnemyE10>().FrozenHold) && collider2D.tag == "Enemy")
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            if (gameObj.GetComponent<EnemyE11>() != null)
            {
                if ((gameObj.GetComponent<EnemyE11>().EnemyState.Frozen && gameObj.GetComponent<EnemyE11>().FrozenHold) && collider2D.tag == "Enemy")
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            if (gameObj.GetComponent<EnemyE12>() != null)
            {
                if ((gameObj.GetComponent<EnemyE12>().EnemyState.Frozen && gameObj.GetComponent<EnemyE12>().FrozenHold) && collider2D.tag == "Enemy")
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            if (gameObj.GetComponent<EnemyE13>() != null)
            {
                if ((gameObj.GetComponent<EnemyE13>().EnemyState.Frozen && gameObj.GetComponent<EnemyE13>().FrozenHold) && collider2D.tag == "Enemy")
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            // A thrown frozen block of this same class also kills this enemy.
            if (gameObj.GetComponent<EnemyE14>() != null)
            {
                if ((gameObj.GetComponent<EnemyE14>().EnemyState.Frozen && gameObj.GetComponent<EnemyE14>().FrozenHold) && collider2D.tag == "Enemy")
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
            if (gameObj.GetComponent<EnemyE15>() != null)
            {
                if ((gameObj.GetComponent<EnemyE15>().EnemyState.Frozen && gameObj.GetComponent<EnemyE15>().FrozenHold) && collider2D.tag == "Enemy")
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }

                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
        }
        // The ProjectileMain branch reads ProjectileB from the collider's object: "Fire" kills
        // with the hit effect, and "Ice" only sets Frozen, so Check starts the ice and the 6 s
        // timer on its next run.
        if (collider2D.tag == "ProjectileMain" && gameObject.tag== "Enemy")
        {
            if (collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire")
            {
                EnemyState.Die1 = true;
                HitDie();
            }
			
            if (collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Ice")
            {
                if (EnemyState.Frozen == false )
                {
                    EnemyState.Frozen = true;
                }
            }
        }	
        if (collider2D.tag == "Kill" && gameObject.tag== "Enemy")
        {
            EnemyState.Die1 = true;
            HitDie();
        }
        if (collider2D.tag == "KillAll" && gameObject.tag== "Enemy")
        {
            EnemyState.Die1 = true;
            HitDie();
        }
        // BrickUp and Boom kill through Die1 without the hit effect, and Thung causes the squash
        // death through Die2, which also scores through the stomp combo.
        if (collider2D.tag == "BrickUp" && gameObject.tag== "Enemy")
        {
            EnemyState.Die1 = true;
        }
        if (collider2D.tag == "Thung" && gameObject.tag== "Enemy")
        {
            EnemyState.Die2 = true;
        }
        if (collider2D.tag == "Boom" && gameObject.tag== "Enemy")
        {
            EnemyState.Die1 = true;
        }
        // Disable removes the enemy at once, with no score or animation.
        if (collider2D.tag == "Disable" && gameObject.tag== "Enemy")
        {
            Destroy(gameObject);
        }
        // Lava is the only case that doesn't check this object's tag, so it still burns an enemy
        // already untagged by another death.
        if (collider2D.tag == "Lava")
        {
            EnemyState.DieBurn = true;
        }
    }
    /// <summary>
    /// Used while carried: zero gravity on both the rigidbody and the controller plus kinematic
    /// mode stop physics from moving the block away from its carrier.
    /// </summary>
    private void TurnOffGravity()
    {
        GetComponent<Rigidbody2D>().gravityScale = 0;
        _controller.Gravity = 0f;
        GetComponent<Rigidbody2D>().isKinematic = true;
        

    }
    /// <summary>
    /// Undoes TurnOffGravity for a thrown block, using the same -15 controller gravity that the
    /// frozen branch of Check applies.
    /// </summary>
    private void TurnOnGravity()
    {
        GetComponent<Rigidbody2D>().gravityScale = 1;
        GetComponent<Rigidbody2D>().isKinematic = false;
        _controller.Gravity = -15f;

    }
    void FixedUpdate()
    {
        // The horizontal push follows the sign of the player's x scale, so a player with scale x
        // -1 gives a force of (-100, 200).
        Vector2 throwForce = new Vector2(100f*player.transform.localScale.x, 200f);
        if (hold)
        {
            gameObject.transform.SetParent(null);
            FrozenHold = true;
            TurnOnGravity();
            // A sideways throw pushes the rigidbody and records the player's facing as the death
            // direction; an upward throw sets the controller's vertical force to ThrowForceUp
            // instead and leaves direction unchanged.
            if (!HoldUp)
            {
                direction = player.transform.localScale.x;
                GetComponent<Rigidbody2D>().AddForce(throwForce);
            }
            else
            {
                _controller.SetVerticalForce(ThrowForceUp);
            }
            // Clearing hold makes the throw happen once per request; checkHoldDown keeps the
            // landing check active afterwards.
            hold = false;
            checkHoldDown = true;
        }

        if (checkHoldDown)
        {
            // The thrown block ends when it touches ground: it stops being a deadly block,
            // unfreezes and dies through Die1.
            if (_controller.State.IsGrounded)
            {
                FrozenHold = false;
                EnemyState.Frozen = false;
                EnemyState.Die1 = true;
            }
        }
        
    }
   
    public void SetHold(bool value)
    {
        hold = value;
    }

    /// <summary>
    /// Jump power of the death arc passed to DOJump.
    /// </summary>
    public float HightDie;
    /// <summary>
    /// Offset from the death position to the end of the death arc; its x is multiplied by
    /// direction.
    /// </summary>
    public Vector3 EndValueDie;
    /// <summary>
    /// The running death tween, kept so Die does not start a new jump every frame.
    /// </summary>
    private Sequence myAnim0;
    /// <summary>
    /// Acts every frame while Die1 is set: points and score text once, then untagging, collisions
    /// off so the body falls through the level, and a single DOJump arc.
    /// </summary>
    private void Die()
    {
        if (EnemyState.Die1)
        {
            gameObject.layer = 0;
            if (!checkDie1)
            {
                checkDie1 = true;
                PersistentSingleton<GameManager>.Instance.AddPoints(PointsToAdd);
                // The value is set on the textPoint object before it is cloned, so the spawned
                // copy shows PointsToAdd.
                textPoint.GetComponent<MoveText>().SetText(PointsToAdd);
                Vector3 vt =  new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z);
                Instantiate(textPoint, vt, Quaternion.identity); 
            }

            gameObject.tag = "Untagged";
            checkIce = false;
            Debug.Log("chet o day");
             aiSimpleWalk.AvoidFalling = false;
             EnemyState.Idle = false;
             _controller.CollisionsOff();

             Vector3 endAnim;
             // Example: at (4, 1) with EndValueDie (2, -5) and direction -1, the arc ends at (2,
             // -4) and lasts 2 s with one jump of height HightDie.
             endAnim = new Vector3(transform.position.x + direction * EndValueDie.x, transform.position.y + EndValueDie.y, 0);
             if(myAnim0 == null || !myAnim0.IsPlaying()){
                 myAnim0 = transform.DOJump(endAnim, HightDie, 1, 2f, false);
             }
            // A coroutine is started on every frame with Die1 set; the earliest finishes 2 s after
            // the death began, matching the 2 s jump, and destroys the object.
            StartCoroutine("WaitForDie");
        }
    }
    private IEnumerator WaitForDie()
    {
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }

    private RaycastHit2D rayCheckRight1;
    private RaycastHit2D rayCheckLeft1;
    private RaycastHit2D rayCheckRight2;
    private RaycastHit2D rayCheckLeft2;
    public float RayLength;
    public LayerMask LayerMask = 0;
    /// <summary>
    /// Casts two rays each way, at 0.15 and 0.55 above the pivot, so a low or a tall obstacle both
    /// count. A hit on the left gives direction +1 and a hit on the right gives -1. Right is tested
    /// last and wins when both sides are blocked, and the result overwrites any direction set by a
    /// throw or contact.
    /// </summary>
    private void RaycastCheckDirection()
    {
        Vector2 lowOrigin = new Vector2(transform.position.x, transform.position.y + 0.15f);
        Vector2 highOrigin = new Vector2(transform.position.x, transform.position.y + 0.55f);
        rayCheckRight1 = CorgiRayCast(lowOrigin, Vector2.right * 1, RayLength, LayerMask, true, Color.yellow);
        rayCheckLeft1 = CorgiRayCast(lowOrigin, Vector2.left * 1, RayLength, LayerMask, true, Color.yellow);
        rayCheckRight2 = CorgiRayCast(highOrigin, Vector2.right * 1, RayLength, LayerMask, true, Color.yellow);
        rayCheckLeft2 = CorgiRayCast(highOrigin, Vector2.left * 1, RayLength, LayerMask, true, Color.yellow);
        if (rayCheckLeft1 || rayCheckLeft2)
        {
            direction = 1;
        }

        if (rayCheckRight1 || rayCheckRight2)
        {
            direction = -1;
        }
    }

    /// <summary>
    /// Draws the ray in the editor scene view and returns the Physics2D result; a RaycastHit2D
    /// converts to true only when a collider in mask was hit.
    /// </summary>
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance,
        LayerMask mask, bool debug, Color color)
    {
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }

    public GameObject Hiteffect;
    /// <summary>
    /// Spawns the hit effect 0.2 above the pivot and removes it after 0.5 s; the Fire, Kill,
    /// KillAll and enemy-contact deaths use it.
    /// </summary>
    private void HitDie()
    {
        Vector2 effectPos = new Vector2(transform.position.x, transform.position.y + 0.2f);
        GameObject _hiteffect = Instantiate(Hiteffect, effectPos, Quaternion.identity);
        if (_hiteffect != null)
        {
            Destroy(_hiteffect, 0.5f); 
        }
    }

    /// <summary>
    /// The stomp or Thung death, which acts every frame while Die2 is set: it squashes the sprite
    /// to 0.3 height, stops movement and stomping, and destroys the object after 1 s.
    /// </summary>
    private void Die2()
    {
        if (EnemyState.Die2)
        {
            gameObject.layer = 0;
            if (!checkDie2)
            {
                checkDie2 = true;
                // Stomps form a combo: the award is twice the manager's PointDemEnemy, which then
                // doubles. With 100 this death gives 200 and leaves 200 for the next stomp, which
                // gives 400.
                PersistentSingleton<GameManager>.Instance.AddPoints(PersistentSingleton<GameManager>.Instance.PointDemEnemy*2);
                textPoint.GetComponent<MoveText>().SetText(PersistentSingleton<GameManager>.Instance.PointDemEnemy*2);
                Vector3 vt =  new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z);
                Instantiate(textPoint, vt, Quaternion.identity); 
                PersistentSingleton<GameManager>.Instance.demEnemy++;
                PersistentSingleton<GameManager>.Instance.PointDemEnemy *= 2;
            }

            gameObject.tag = "Untagged";
            transform.localScale = new Vector3(1, 0.3f, 1);
            GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0);
            aiSimpleWalk.SetSpeedRun(0);
            stompable.setTeen(false);
            StartCoroutine("WaitForDie2");
        }
    }
    private IEnumerator WaitForDie2()
    {
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }
    /// <summary>
    /// Vertical force given to the block when it is thrown upward.
    /// </summary>
    public float ThrowForceUp;
    private bool HoldUp;

    /// <summary>
    /// Chooses between the upward and the sideways throw for the next hold request.
    /// </summary>
    public void SetHoldUp(bool value)
    {
        HoldUp = value;
    }

    private bool checkBurn;
    public GameObject FireBurn;
    /// <summary>
    /// The lava death: it untags the enemy and clears its layer every frame, and only once attaches
    /// the burn effect and schedules destruction after 0.5 s.
    /// </summary>
    private void DieBurn()
    {
        if (EnemyState.DieBurn)
        {
            
                gameObject.tag = "Untagged";
            gameObject.layer = 0;
            if (!checkBurn)
            {
                checkBurn = true;
                Vector3 vt =  new Vector3(transform.position.x, transform.position.y, transform.position.z);
                GameObject fire = Instantiate( FireBurn, vt, Quaternion.identity);
                // Parenting the burn effect to the enemy makes it follow the body and be destroyed
                // with it.
                fire.transform.SetParent(transform);
                Destroy(gameObject,0.5f);
            }

        }
    }
}
    /// <summary>
    /// The flags are independent and several can be true at once; Check sets their priority, with
    /// the death flags first, then Frozen, Attack and Idle.
    /// </summary>
    public class EnemyE14State
    {
        public bool Die1 { get; set; }
        public bool Die2 { get; set; }
        public bool Frozen { get; set; }
        public bool Idle { get; set; }
        public bool Attack { get; set; }
        public bool DieBurn { get; set; }
        /// <summary>
        /// Resets every flag to false; Start sets Idle after calling it to begin hovering.
        /// </summary>
        public virtual void Initialize()
        {
            Die1 = false;
            Die2 = false;
            Frozen = false;
            Idle = false;
            Attack = false;
            DieBurn = false;
        }

    }
