/*
 * Runs one enemy through flags kept in an EnemyE13State: hovering idle, a delayed jump attack when
 * the player is inside an x-distance window, freezing from ice shots, being carried and thrown,
 * and three death paths. Each Update first runs Check, which moves the enemy and changes state. It
 * then runs the wall raycasts and the three death handlers, and finally sets layer, gravity and
 * flip permission from the flags. Coroutines started by name switch flags after fixed delays.
 * OnTriggerEnter2D and FixedUpdate (fed by SetHold and SetHoldUp) set flags from outside events.
 * Start needs an object tagged "Player"; without one it logs an error and returns before the state
 * is created.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class EnemyE13 : MonoBehaviour {

    public AISimpleWalk aiSimpleWalk;
    public ControllerEnemy _controller;
    /// <summary>
    /// Sign of the horizontal offset in the Die jump: +1 sends the body right, -1 left. The wall
    /// raycasts set it, and so do the side-hit flags in OnTriggerEnter2D.
    /// </summary>
    private float direction = 1f;
    public LayerMask LayerMask;
    
    public int PointsToAdd = 50;
            public Stompable2 stompable;
    /// <summary>
    /// Created in Start. The flags are not exclusive, so the handlers in Update test them one by
    /// one.
    /// </summary>
    public EnemyE13State EnemyState { get; protected set; }
    // Use this for initialization
    void Start()
    {
        // Many handlers act only while the tag is "Enemy", and every death path sets the tag to
        // "Untagged", so a dying enemy ignores later triggers.
        gameObject.layer = 12;
        gameObject.tag = "Enemy";
        // we get the player's transform
        GameObject o = GameObject.FindGameObjectWithTag("Player");
        if (o == null)
        {
            Debug.LogError("Couldn't find an object with tag 'Player'");
            return;
        }
        player = o.transform;
        EnemyState = new EnemyE13State();
        EnemyState.Initialize();

        // Initialize clears every flag, so Idle is set afterwards to start the enemy in its
        // hovering state.
        EnemyState.Idle = true;
        // Reference height: idle movement pushes the enemy upward while it is below this y.
        startPos = transform.position;
        _controller.CollisionsOff();
    }

    /// <summary>
    /// Gate for the stomp sound: cleared on a stomp and set again by WaitForHeath 0.5 s later.
    /// </summary>
    private bool check=true;
public float SpeedIdle;
    public float rangerAttackMax;
    public float rangerAttaCkMin;
    private Transform player;
    private Vector3 startPos;
    private Sequence myAnim0;
    private Vector3 startPosAttack;
    [Header("Do sau khi attack")]
    public float HightJump;
    [Header("Toc do (cang nho cang nhanh )")]
    public float tg;
    [Header("Do dai attack tinh theo x")]
    public float x;
    /// <summary>
    /// Copies of the state flags, rewritten every Update; nothing in this class reads them back.
    /// </summary>
    public bool idle;
    public bool attack;
    public bool frozen;
    /// <summary>
    /// Ice cube spawned by Ice and parented to the enemy. Update destroys it as soon as Frozen is
    /// false.
    /// </summary>
    private GameObject cloneIce;

    /// <summary>
    /// Object switched on while frozen and grounded, and switched off otherwise.
    /// </summary>
    public GameObject ground;
    public GameObject textPoint;
    /// <summary>
    /// Ensure Die and Die2 award points and spawn the score text only once.
    /// </summary>
    private bool checkDie1;
    private bool checkDie2;
    void Update()
    {

        // Check runs first so a stomp seen this frame sets Die2 before Die2() handles it.
        Check();

        RaycastCheckDirection();
        Die();
        Die2();
        DieBurn();
        idle = EnemyState.Idle;
        attack = EnemyState.Attack;
        frozen = EnemyState.Frozen;
        // While frozen the body is made kinematic with no gravity. A grounded freeze shows ground.
        // If something has parented the enemy, ground is hidden again, because that test comes
        // second.
        if (EnemyState.Frozen)
        {
            gameObject.layer = 10;
            stompable.setTeen(false);
            if (_controller.State.IsGrounded)
            {
                ground.SetActive(true);
                TurnOffGravity();
            }
            if (gameObject.transform.parent != null)
            {
                ground.SetActive(false);
                TurnOffGravity();
            }
        }
        else
        {
            // Death handlers put the enemy on layer 0, so the normal layer and stompability are
            // restored only when no death flag is set.
            if (!EnemyState.Die1 && !EnemyState.Die2&&!EnemyState.DieBurn)
            {
                stompable.setTeen(true);
                gameObject.layer = 12;
            }
            TurnOnGravity();
            ground.SetActive(false);
           
            // When not frozen, any parent the enemy was given while carried is cleared every
            // frame.
            gameObject.transform.SetParent(null);
        }
        if (!EnemyState.Frozen && cloneIce != null)
        {
            Destroy(cloneIce);
        }

        // The walker may flip direction only in plain idle, not while dying, frozen or attacking.
        if (EnemyState.Die1 || EnemyState.Die2 || EnemyState.Frozen||EnemyState.Attack||EnemyState.DieBurn)
        {
            aiSimpleWalk.SetCheckFlipEnemy(false);
        }
        else
        {
            aiSimpleWalk.SetCheckFlipEnemy(true);
        }

    }

    /// <summary>
    /// Reopens the stomp-sound gate half a second after a stomp.
    /// </summary>
    IEnumerator WaitForHeath()
    {
        yield return new WaitForSeconds(.5f);
        check = true;
    }
    private void Check()
    {
        
        if (stompable.hit&&check==true)
        {
            check = false;
            StartCoroutine("WaitForHeath");
            if (EnemyStomp != null)
            {
                PersistentSingleton<SoundsManager>.Instance.PlaySound(EnemyStomp, transform.position);

            }
        }
        // Not gated by check: Die2 is set on every frame the stompable reports a hit.
        if (stompable.hit)
            EnemyState.Die2 = true;
        // Any death flag clears Attack and Idle, so the idle and attack branches below are
        // skipped.
        if (EnemyState.Die1 ||EnemyState.Die2|| EnemyState.DieBurn)
        {
            EnemyState.Attack = false;
            EnemyState.Idle = false;
        
        }
        else
        {
            // Falling below y = -10 removes the enemy, but only while no death flag is set.
            if (transform.position.y < -10f)
                Destroy(this.gameObject);
            if (EnemyState.Frozen)
            {
              
                gameObject.layer = 10;
                _controller.CollisionsOn();
                _controller.GetComponent<Rigidbody2D>().gravityScale = 1;
                stompable.setTeen(false);

                EnemyState.Attack = false;
                EnemyState.Idle = false;

                // checkIce makes each freeze spawn one ice cube and start one 6 s WaitForFrozen
                // timer. WaitForFrozen and Die reset it.
                if (checkIce == false)
                {
                    aiSimpleWalk.SetSpeedRun(0);
                    _controller.SetVerticalForce(0f);
                    Invoke("Ice", 0f);
                    
                    checkIce = true;


                    StartCoroutine("WaitForFrozen");
                }
            }
            if (EnemyState.Idle && !EnemyState.Frozen)
            {
                EnemyState.Frozen = false;
                _controller.Gravity = 0;
                _controller.GetComponent<Rigidbody2D>().gravityScale = 0;
                // The attack window is on dx = enemy.x - player.x, with both bounds exclusive.
                // With min 1 and max 6, a player 4 units left of the enemy gives dx = 4 and arms
                // the attack, while a player to the right gives a negative dx and does not.
                if (transform.position.x - player.position.x < rangerAttackMax && transform.position.x - player.position.x > rangerAttaCkMin && checkAttack == false)
                {
                    aiSimpleWalk.SetSpeedRun(0);
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                    checkAttack = true;
                    // The jump target is fixed from the current position when the attack is armed;
                    // WaitForAttack switches to Attack one second later.
                    startPosAttack = new Vector3(transform.position.x + x, transform.position.y, transform.position.z);
                    StartCoroutine("WaitForAttack");
                }
                else
                {
                    // Idle hover drifts left at SpeedIdle and climbs at 5 units/s while below
                    // startPos.y.
                    if (transform.position.y < startPos.y)
                        GetComponent<Rigidbody2D>().velocity = new Vector2(-SpeedIdle, 5);
                    else

                        GetComponent<Rigidbody2D>().velocity = new Vector2(-SpeedIdle, 0);
                }
                checkAttack = false;

            }

            // Gravity stays off during the attack, so the DOTween jump alone moves the body.
            if (EnemyState.Attack)
            {
                _controller.Gravity = 0;
                _controller.GetComponent<Rigidbody2D>().gravityScale = 0;
                MoveAttack();
                // checkIdle starts one StartOfIdle per attack; it returns the enemy to Idle 2 s
                // after the attack began.
                if (!checkIdle)
                {
                    checkIdle = true;
                    StartCoroutine("StartOfIdle");
                }

            }
        }
    }

    /// <summary>
    /// Ends a freeze after 6 s. It restores tag, layer, Idle and stompability, removes the ice, and
    /// clears checkIce so a later ice hit can freeze again.
    /// </summary>
    IEnumerator WaitForFrozen()
    {
        yield return new WaitForSeconds(6);
        this.gameObject.tag = "Enemy";
        gameObject.layer = 12;
        EnemyState.Frozen = false;
        EnemyState.Idle = true;
        DestroyObject(cloneIce);
        stompable.setTeen(true);
        checkIce = false;
        gameObject.transform.SetParent(null);


    }
    IEnumerator WaitForAttack()
    {
        yield return new WaitForSeconds(1);
        EnemyState.Attack = true;
        EnemyState.Idle = false;

    }
    /// <summary>
    /// Returns the enemy to Idle 2 s after the attack began.
    /// </summary>
    IEnumerator StartOfIdle()
    {
        yield return new WaitForSeconds(2);
        EnemyState.Attack = false;
        EnemyState.Idle = true;
        checkIdle = false;
    }

    void MoveAttack()
    {

        // Called every frame during Attack. A new jump starts only when none is playing, so the
        // tweens do not stack. Once a jump ends while Attack is still true, another one toward the
        // same target begins.
        if (myAnim0 == null || !myAnim0.IsPlaying())
        {
            myAnim0 = transform.DOJump(startPosAttack, HightJump, 1, tg);
        }
    }


    public GameObject CubeIce;
    public bool testAttack;
    private bool checkAttack;
    private bool checkIdle;
    private bool checkIce;
    /// <summary>
    /// The cube is parented to the enemy and then lifted to 0.75 above its pivot, so it follows the
    /// enemy.
    /// </summary>
    public void Ice()
    {
        Vector3 pos = transform.position;
        cloneIce = Instantiate(CubeIce, pos, Quaternion.identity);

        Vector3 newPos = new Vector3(transform.position.x, transform.position.y + 0.75f, transform.position.z);

        cloneIce.transform.SetParent(transform);

   
        cloneIce.transform.position = newPos;
    }
    public AudioClip EnemyStomp;
    private GameObject gameObj;

    public bool hold;
    private bool checkHoldDown;
    public bool FrozenHold;

    /// <summary>
    /// Both colliders must be tagged "Enemy". A moving or spinning enemy of a listed type kills
    /// this one, and the side flags set direction so the death jump leads away from the hit: left
    /// gives +1, right gives -1. Any other side contact with a listed type just turns this enemy
    /// around. The four type checks are independent ifs.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (collider2D.tag == "Enemy" && this.gameObject.tag == "Enemy")
        {
            gameObj = collider2D.gameObject;
            if (gameObj.GetComponent<Enemy1>() != null && collider2D.tag == "Enemy")
            {
                if (gameObj.GetComponent<Enemy1>().EnemyState.RunFast || gameObj.GetComponent<Enemy1>().EnemyState.RunReady || gameObj.GetComponent<Enemy1>().EnemyState.Spin)
                {
                    this.EnemyState.Die1 = true;
                    HitDie();

if(stompable.hitLeft)
{
       direction = 1;
  Debug.Log ("left");
}
if (stompable.hitRight)
{
     direction = -1;
}
                }
                else
                if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                    
                }
            }
            if (gameObj.GetComponent<EnemyE00>() != null && collider2D.tag == "Enemy")
            {
                if (gameObj.GetComponent<EnemyE00>().EnemyState.RunFast || gameObj.GetComponent<EnemyE00>().EnemyState.RunReady)
                {
                    this.EnemyState.Die1 = true;
                    HitDie();

                    
if(stompable.hitLeft)
{
       direction = 1;
  Debug.Log ("left");
}
if (stompable.hitRight)
{
     direction = -1;
}
                }
                else
                if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                 
                }
            }
            if (gameObj.GetComponent<EnemyE01>() != null && collider2D.tag == "Enemy")
            {
                if (gameObj.GetComponent<EnemyE01>().EnemyState.Spin)
                {
                    this.EnemyState.Die1 = true;
                    HitDie();

                   
if(stompable.hitLeft)
{
       direction = 1;
  Debug.Log ("left");
}
if (stompable.hitRight)
{
     direction = -1;
}
                }
                else
                if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                   
                }
            }
              if (gameObj.GetComponent<EnemyE16>() != null && collider2D.tag == "Enemy")
            {
                if (gameObj.GetComponent<EnemyE16>().EnemyState.Spin)
                {
                    this.EnemyState.Die1 = true;
                    HitDie();

                  
if(stompable.hitLeft)
{
       direction = 1;
}
if (stompable.hitRight)
{
     direction = -1;
}
                }
                else
                if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
        }
      
        if (collider2D.tag == "ProjectileMain" && this.gameObject.tag == "Enemy")
        {
          
            // Fire kills with the hit effect; Ice only freezes an enemy that is not already
            // frozen.
            if (collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire")
            {
                this.EnemyState.Die1 = true;
                HitDie();
            }
            if (collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Ice" && this.EnemyState.Frozen == false)
            {
                this.EnemyState.Frozen = true;
            }
        }
        if (collider2D.tag == "Kill" && this.gameObject.tag == "Enemy")
        {
            this.EnemyState.Die1 = true;
            HitDie();
        }
        
            // Both tags kill only while this enemy is still tagged "Enemy".
            if (collider2D.tag == "KillAll" || collider2D.tag == "BrickUp") 
        {
            if (this.gameObject.tag == "Enemy")
            {
                this.EnemyState.Die1 = true;
                HitDie();
            }
        }
        
           // Takes the stomp-style death (Die2) with no hit effect.
           if (collider2D.tag == "Thung" && this.gameObject.tag == "Enemy")
        {
            this.EnemyState.Die2 = true;
        }
        // Kills via Die1 without the hit effect.
        if (collider2D.tag == "Boom" && this.gameObject.tag == "Enemy")
        {
            this.EnemyState.Die1= true;
        }
        // Removes the enemy at once, with no points or animation.
        if (collider2D.tag == "Disable" && this.gameObject.tag == "Enemy")
        {
            Destroy(this.gameObject);
        }
        // Unlike the other triggers, this one does not check this enemy's tag.
        if (collider2D.tag == "Lava") {
EnemyState.DieBurn=true;
        }

    }
     /// <summary>
     /// hold is a one-shot request from SetHold that is used up in the next physics step. After a
     /// throw, checkHoldDown stays set, so the first grounded step ends the freeze and kills the
     /// enemy through Die1.
     /// </summary>
     void FixedUpdate()
    {
  
        // The throw follows the sign of the player's x scale. A scale of -1 gives force (-100,
        // 100).
        Vector2 force = new Vector2(100  * player.transform.localScale.x, 100);
        if (hold)
        {
            FrozenHold = true;
            TurnOnGravity();
            // HoldUp false is a sideways throw: detach, make the body dynamic, push. Otherwise the
            // vertical force is set to ThrowForceUp.
            if(HoldUp==false)
            {
             gameObject.transform.SetParent(null);
              GetComponent<Rigidbody2D>().isKinematic = false;   
              GetComponent<Rigidbody2D>().AddForce(force);
            _controller.AddVerticalForce(4f);
            }
            else{
                _controller.SetVerticalForce(ThrowForceUp);
            }
            
            hold = false;
            checkHoldDown = true;
           
          
        }
        
        if (checkHoldDown == true)
        {
            if (_controller.State.IsGrounded)
            {
                FrozenHold = false;
                EnemyState.Frozen = false;
                EnemyState.Die1 = true;
            }
        }

    }
    /// <summary>
    /// Only requests the throw; FixedUpdate acts on it and clears hold.
    /// </summary>
    public void SetHold(bool value)
    {
        hold = value;
    }

    /// <summary>
    /// Kinematic with zero gravity keeps a frozen enemy where it stopped.
    /// </summary>
    void TurnOffGravity()
    {
        GetComponent<Rigidbody2D>().gravityScale = 0;
        _controller.Gravity = 0;
        GetComponent<Rigidbody2D>().isKinematic = true;
    }
    void TurnOnGravity()
    {
        GetComponent<Rigidbody2D>().gravityScale = 1;
        GetComponent<Rigidbody2D>().isKinematic = false;
    }
  
    /// <summary>
    /// The stomp death squashes the enemy to 0.3 height, stops it, and leaves the object alive for
    /// 1 s.
    /// </summary>
    void Die2()
    {
        if (EnemyState.Die2)
        {

          
  gameObject.layer = 0;
            if (checkDie2 == false)
            {
                checkDie2 = true;

                // Awards twice PointDemEnemy and then doubles it, so stomps in a row escalate.
                // With PointDemEnemy at 100 this stomp scores 200 and the next scores 400.
                PersistentSingleton<GameManager>.Instance.AddPoints(PersistentSingleton<GameManager>.Instance.PointDemEnemy*2);
                textPoint.GetComponent<MoveText>().SetText(PersistentSingleton<GameManager>.Instance.PointDemEnemy*2 );
                Vector3 newPos = new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z);
                Instantiate(textPoint, newPos, Quaternion.identity);
                PersistentSingleton<GameManager>.Instance.demEnemy++;
                PersistentSingleton<GameManager>.Instance.PointDemEnemy*=2;

            }
            gameObject.tag = "Untagged";

            transform.localScale = new Vector3(1, 0.3f, 1);
            GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            aiSimpleWalk.SetSpeedRun(0);
            stompable.setTeen(false);
            
            StartCoroutine("WaitForDie2");
        }
    }
    IEnumerator WaitForDie2()
    {
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }
    public float HightDie;
    public Vector3 EndValueDie;
    Sequence myAnim1;
    /// <summary>
    /// The knock-out death turns collisions off and plays one 2 s DOJump, arcing HightDie high, to
    /// an offset of EndValueDie with its x multiplied by direction. At x = 5 with EndValueDie (3,
    /// -8) and direction -1, the target is (2, y - 8, 0).
    /// </summary>
    void Die()
    {
        if (EnemyState.Die1)
        {
           
            gameObject.layer = 0;
            if (checkDie1 == false)
            {
                checkDie1 = true;

                PersistentSingleton<GameManager>.Instance.AddPoints(PointsToAdd);
                textPoint.GetComponent<MoveText>().SetText(PointsToAdd);
                Vector3 newPos = new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z);
                Instantiate(textPoint, newPos, Quaternion.identity);
            }
            gameObject.tag = "Untagged";
            checkIce = false;
            aiSimpleWalk.AvoidFalling = false;
            EnemyState.Idle = false;
            _controller.CollisionsOff();
            Vector3 moveDie = new Vector3(transform.position.x +direction* EndValueDie.x,transform.position.y+EndValueDie.y,0);
            if (myAnim1 == null || !myAnim1.IsPlaying())
            {

                myAnim1 = transform.DOJump(moveDie, HightDie, 1, 2);

            }
            StartCoroutine("WaitForDie");
        }
    }
    /// <summary>
    /// Matches the 2 s DOJump in Die.
    /// </summary>
    IEnumerator WaitForDie()
    {
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }

    #region raycast
    private RaycastHit2D rayCheckRight1;
    private RaycastHit2D rayCheckLeft1;
    private RaycastHit2D rayCheckRight2;
    private RaycastHit2D rayCheckLeft2;
    public float RayLength;
       
    /// <summary>
    /// Casts rays both ways at 0.15 and 0.55 above the pivot. The right-side test comes last, so
    /// walls on both sides give -1.
    /// </summary>
    void RaycastCheckDirection()
    {
        Vector2 backer = new Vector2(transform.position.x, transform.position.y + 0.15f);
        Vector2 head = new Vector2(transform.position.x, transform.position.y + 0.55f);
        
        rayCheckRight1 = CorgiRayCast(backer, Vector2.right, RayLength, LayerMask, true, Color.yellow);
        rayCheckLeft1 = CorgiRayCast(backer, Vector2.left, RayLength, LayerMask, true, Color.yellow);
        rayCheckRight2 = CorgiRayCast(head, Vector2.right, RayLength, LayerMask, true, Color.yellow);
        rayCheckLeft2 = CorgiRayCast(head, Vector2.left, RayLength, LayerMask, true, Color.yellow);


        if (rayCheckLeft1 || rayCheckLeft2)
        {

            direction = 1;
        }
        if ((rayCheckRight1 || rayCheckRight2) )
        {

            direction = -1;
        }
    }

    /// <summary>
    /// The ray is drawn in the Scene view on every call, whatever debug is.
    /// </summary>
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }
    #endregion
    public GameObject Hiteffect;
      /// <summary>
      /// Spawns the hit effect 0.2 above the pivot and removes it after 0.5 s.
      /// </summary>
      void HitDie()
    {
        Vector2 effectPos = new Vector2(transform.position.x, transform.position.y + 0.2f);
        GameObject effect = Instantiate(Hiteffect, effectPos, Quaternion.identity);
        if (effect != null)
            Destroy(effect, .5f);
    }
    /// <summary>
    /// Chooses the upward throw branch the next time FixedUpdate handles a hold.
    /// </summary>
    public void SetHoldUp(bool value)
    {
        HoldUp = value;
    }
    public float ThrowForceUp;
    private bool HoldUp;

 private bool checkBurn;
    public GameObject FireBurn;
    /// <summary>
    /// The burn death attaches the fire effect to the enemy once (checkBurn) and destroys both
    /// after 0.5 s. No points are awarded.
    /// </summary>
    void DieBurn()
    {
        if (EnemyState.DieBurn)
        {
            gameObject.tag="Untagged";
            gameObject.layer = 0;
            if (checkBurn == false)
            {
                checkBurn = true;
  Vector3 StartEffectFire = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        GameObject Burn = Instantiate(FireBurn, StartEffectFire, Quaternion.identity);
        Burn.transform.SetParent(this.gameObject.transform);
                Destroy(gameObject,0.5f);
         
            }

        }
    }
}
