/*
 * Drives a wall-crawling enemy that moves along the surfaces around it: each frame eight short
 * rays report which sides touch a platform, and Check turns those flags into a move direction and
 * a matching rotation. Update senses first, then runs the idle, frozen, die and burn handlers,
 * each gated by a flag on the shared EnemyE12State, and then the side test that aims the death
 * jump. OnTriggerEnter2D sets Die or DieBurn when the enemy is hit. While Frozen, an ice cube is
 * parented to the enemy for six seconds and a standable ground object is shown. FixedUpdate
 * handles release after being held, which drops or throws the enemy and then marks it dead; death
 * awards points once, plays a DOTween jump and destroys the object after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EnemyE12 : MonoBehaviour
{
	//Speed bay
	public float speed;

    //declare variable
    public int n;

    //up
    public bool up1;
    /// <summary>
    /// up1 comes from the upward ray cast at x + offSet and up2 from the one at x - offSet;
    /// CheckRayCast rewrites both every frame.
    /// </summary>
    public bool up2;

//down
    public bool down1;
    /// <summary>
    /// down1 comes from the downward ray at x + offSet and down2 from the one at x - offSet.
    /// </summary>
    public bool down2;

//right
    public bool right1;
    /// <summary>
    /// right1 comes from the rightward ray at y + offSet and right2 from the one at y - offSet.
    /// </summary>
    public bool right2;

//left
    public bool left1;
    /// <summary>
    /// left1 comes from the leftward ray at y + offSet and left2 from the one at y - offSet.
    /// </summary>
    public bool left2;

//offset Raycast
    public float offSet = 0.25f;
    /// <summary>
    /// Layers that the eight surface rays can hit; colliders on other layers leave every direction
    /// flag false.
    /// </summary>
    public LayerMask PlatformMask;

//Variable cho ice
    private bool checkIce;
    /// <summary>
    /// Instance of CubeIce made by Ice and parented to this enemy; WaitForFrozen destroys it when
    /// the freeze ends.
    /// </summary>
    private GameObject cloneIce;
    public GameObject CubeIce;
    /// <summary>
    /// Found by tag in Start. If no Player exists, Start returns before EnemyState is created.
    /// </summary>
    private Transform player;

    //Check enemy gameObject có dindParent
    private bool checkParent;

    //point
    public int PointsToAdd = 50;
    /// <summary>
    /// Prefab whose MoveText receives the points value before a copy is spawned 0.8 units above the
    /// enemy.
    /// </summary>
    public GameObject textPoint;

    //variable return ene 
    private bool checkDie1;

    //Bay
    public float tg;
    /// <summary>
    /// Unit components of the crawl velocity, set by Check and multiplied by speed in Idle; both
    /// start at 0, so the enemy stands still until a Check case matches.
    /// </summary>
    private float directionHorizontal = 0f;
    private float directionVertical = 0f;


    //Bien cho animation die

    public float HightDie;

    /// <summary>
    /// Offset of the death jump's landing point: x is multiplied by direction and y is added as is.
    /// For example, at (2, 1) with EndValueDie (3, -4) and direction -1, the jump lands at (-1,
    /// -3).
    /// </summary>
    public Vector3 EndValueDie;

    /// <summary>
    /// The running death jump. Die starts a new one only when this is null or not playing, so the
    /// jump is not restarted every frame.
    /// </summary>
    Sequence myAnim0;
    /// <summary>
    /// Sign of the death jump's x offset: RaycastCheckDirection sets it to +1 or -1 from side hits,
    /// and FixedUpdate sets it to the player's x scale on a throw. It starts at 0, which gives a
    /// straight vertical jump.
    /// </summary>
    private float direction;

    

    //Variable RayCast 
    RaycastHit2D rayCheckRight1, rayCheckLeft1, rayCheckRight2, rayCheckLeft2;


    //==========================
    public float RayLength;
    /// <summary>
    /// Mask for the four side rays in RaycastCheckDirection; it is separate from PlatformMask.
    /// </summary>
    public LayerMask LayerMask;
    public GameObject Hiteffect;
    /// <summary>
    /// Child object shown while frozen and not yet parented, so other objects can stand on the
    /// frozen enemy.
    /// </summary>
    public GameObject ground;

    /// <summary>
    /// The enemy object last touched in OnTriggerEnter2D.
    /// </summary>
    GameObject gameObj;

    /// <summary>
    /// Set through SetHold; FixedUpdate acts on it once and then clears it.
    /// </summary>
    public bool hold;
    /// <summary>
    /// Latched by FixedUpdate on release and never cleared in this class, so every later physics
    /// step keeps Frozen off and Die on.
    /// </summary>
    private bool checkHoldDown;
    /// <summary>
    /// In this class it is set true and back to false within the same FixedUpdate call.
    /// </summary>
    public bool FrozenHold = false;
    public float ThrowForceUp;


    //variable for Die
    private bool HoldUp = false;
    /// <summary>
    /// Length of the eight surface rays in CheckRayCast. Their origins sit offSet (0.25 by default)
    /// from the centre.
    /// </summary>
    public float _holeDetectionRayLength = 0.5f;

    //variable cho boom

    private bool checkBurn;

    /// <summary>
    /// Effect prefab spawned as a child when the enemy burns in lava.
    /// </summary>
    public GameObject FireBurn;

    // Use this for initialization
    void Start()
    {
        // Every kill branch in OnTriggerEnter2D needs the "Enemy" tag, so when Die or DieBurn
        // switches to "Untagged", later hits stop counting.
        gameObject.layer = 12;
        gameObject.tag = "Enemy";

        
        GameObject p = GameObject.FindGameObjectWithTag("Player");
        if (p == null)
        {
            Debug.LogError("Couldn't find an object with tag 'Player'");
            return;
        }
        player = p.transform;
        // The state is created only after the player lookup succeeds. Idle starts true so that
        // Idle begins crawling on the first frame.
        EnemyState = new EnemyE12State();
        EnemyState.Initialize();
        EnemyState.Idle = true;
        // With gravity off, the enemy clings to walls and ceilings through the velocity Idle sets.
        GetComponent<Rigidbody2D>().gravityScale = 0;

        


    }

    // Update is called once per frame
    void Update()
    {
        // Sensing runs first so Check, started from Idle, reads this frame's flags.
        // RaycastCheckDirection runs after Die, so a jump started this frame aims with the
        // previous frame's direction.
        CheckRayCast();

        Idle();
        Frozen();
        Die();
        DieBurn();

        RaycastCheckDirection();
        

        // Frozen enemies move to layer 10 and show the ground object so they can be stood on. Once
        // the player has parented it (picked it up), checkParent latches and the ground stays
        // hidden until the thaw.
        if (EnemyState.Frozen)
        {
            gameObject.layer = 10;
            if (!checkParent)
            {
                ground.SetActive(true);
                TurnOffGravity();
            }

            if (gameObject.transform.parent != null)
            {
                ground.SetActive(false);
                checkParent = true;
            }

            
        }
        else
        {
            // Layer 12 must match the layer set in Start; it is reapplied every frame that the
            // enemy is not frozen or dying (Die and DieBurn put it on layer 0).
            if (!EnemyState.Die && !EnemyState.DieBurn)
                gameObject.layer = 12;
            ground.SetActive(false);
            
        }
    }

	/// <summary>
	/// Casts eight rays: two down and two up from x ± offSet, and two right and two left from y ±
	/// offSet. Each flag is true when its ray hits PlatformMask. Any up, right or left hit also
	/// zeroes gravity, but a down hit does not. For example, at (1, 2) with offSet 0.25, the down
	/// rays start at (1.25, 2) and (0.75, 2).
	/// </summary>
	void CheckRayCast()
	{
		// This origin is offSet to the right of centre (x + offSet), and its result feeds down1.
		Vector2 spriteLeftCenter = new Vector2(transform.position.x + offSet, transform.position.y);

        //xuong
        RaycastHit2D downHit = CorgiRayCast(spriteLeftCenter, Vector2.down, _holeDetectionRayLength,
            PlatformMask, true, Color.grey);

        if (downHit)
        {
            down1 = true;
        }
        else
        {
            down1 = false;
        }
		// This origin is offSet to the left of centre (x - offSet), and its result feeds down2.
		Vector2 spriteRightCenter = new Vector2(transform.position.x - offSet, transform.position.y);

        RaycastHit2D down2Hit = CorgiRayCast(spriteRightCenter, Vector2.down, _holeDetectionRayLength,
            PlatformMask, true, Color.grey);

        if (down2Hit)
        {
            down2 = true;
        }
        else
        {
            down2 = false;
        }

	//len
	Vector2 spriteLeftUp = new Vector2(transform.position.x + offSet, transform.position.y);

        RaycastHit2D upHit = CorgiRayCast(spriteLeftUp, Vector2.up, _holeDetectionRayLength,
            PlatformMask, true, Color.green);

        if (upHit)
        {
            up1 = true;
            // Touching a ceiling, like touching a side wall below, sets gravity back to zero even
            // if something turned it on.
            GetComponent<Rigidbody2D>().gravityScale = 0;
        }
        else
        {
            up1 = false;
        }
        var spriteRightUp = new Vector2(transform.position.x - offSet, transform.position.y);

        RaycastHit2D up2Hit = CorgiRayCast(spriteRightUp, Vector2.up, _holeDetectionRayLength,
            PlatformMask, true, Color.green);
        if (up2Hit)

        {
            up2 = true;
            GetComponent<Rigidbody2D>().gravityScale = 0;
        }
        else
        {
            up2 = false;
        }
		
		//phai
		Vector2 spriteRight1 = new Vector2(transform.position.x, transform.position.y + offSet);

        RaycastHit2D right1Hit = CorgiRayCast(spriteRight1, Vector2.right, _holeDetectionRayLength,
            PlatformMask, true, Color.yellow);

        if (right1Hit)
        {
            right1 = true;
            GetComponent<Rigidbody2D>().gravityScale = 0;
        }
        else
    {
        right1 = false;
  
    }
        Vector2 spriteRight2 = new Vector2(transform.position.x, transform.position.y - offSet);

        RaycastHit2D right2Hit = CorgiRayCast(spriteRight2, Vector2.right, _holeDetectionRayLength,
            PlatformMask, true, Color.yellow);
        if (right2Hit)

        {
            right2 = true;
            GetComponent<Rigidbody2D>().gravityScale = 0;
        }
        else
        {
            right2 = false;
        }
		
		//trai
		Vector2 spriteLeft1 = new Vector2(transform.position.x, transform.position.y + offSet);

        RaycastHit2D left1Hit = CorgiRayCast(spriteLeft1, Vector2.left, _holeDetectionRayLength,
            PlatformMask, true, Color.grey);

        if (left1Hit)
        {
            left1 = true;
            GetComponent<Rigidbody2D>().gravityScale = 0;
        }
        else
        {
            left1 = false;
        }
        Vector2 spriteLeft2 = new Vector2(transform.position.x, transform.position.y - offSet);

        RaycastHit2D left2Hit = CorgiRayCast(spriteLeft2, Vector2.left, _holeDetectionRayLength,
            PlatformMask, true, Color.grey);
        if (left2Hit)

        {
            left2 = true;
            GetComponent<Rigidbody2D>().gravityScale = 0;
        }
        else
        {
            left2 = false;
        }
    }

    public EnemyE12State EnemyState { get; protected set; }

    /// <summary>
    /// Runs only while Idle and not Frozen. It starts a new Check coroutine every frame, so several
    /// delayed turns can be pending at once, and a later one can overwrite a newer direction.
    /// </summary>
    private void Idle()
    {
        if (EnemyState.Idle)
        {
            if (!EnemyState.Frozen)
            {
                // Velocity is set from whatever direction is current; a turn that waits for tg
                // seconds takes effect on a later frame.
                StartCoroutine("Check");

                gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(directionHorizontal * speed,
                    directionVertical * speed);
            }
        }
    }

    /// <summary>
    /// Branches on facing: a positive x scale runs the first block and a negative one runs the
    /// mirrored second block; a scale of exactly 0 changes nothing. Within a block every matching
    /// if runs in order, so when several match, the last assignment wins. Rotation follows the new
    /// direction: in the first block 0° goes with -x, 270° with +y, 180° with +x and 90° with -y.
    /// </summary>
    IEnumerator Check()
    {
        // Positive scale: the enemy runs left along a floor, up a left wall, right along a ceiling
        // and down a right wall, turning at once at inside corners and after tg seconds at outside
        // corners.
        if (transform.localScale.x > 0)
        {
			// On open floor with no wall contact, it moves -x. With speed 2, Idle then sets the
			// velocity to (-2, 0).
			if (down1 && down2 && !left2 && !right2 && !left1 && !right2 ) {
				directionHorizontal = -1;
                directionVertical = 0;
                transform.rotation = Quaternion.Euler(0, 0, 0);

            }
			
			// Floor plus a wall on the left is an inside corner, so the enemy turns to climb
			// upward.
			if (down1 && down2 && left1 && left2) {
				transform.rotation = Quaternion.Euler(0,0,270);
                directionVertical = 1;
                directionHorizontal = 0;
            }
			
			if (!down1 && left1 && left2 && !right1 && !up1) {
				directionHorizontal = 0;
                directionVertical = 1;
                transform.rotation = Quaternion.Euler(0, 0, 270);
            }
			
			// Left wall meeting the ceiling turns the enemy to run +x along the ceiling, rotated
			// 180°.
			if (left1 && left2 && up1 && up2) {
				transform.rotation = Quaternion.Euler (0, 0, 180);
               
                directionHorizontal = 1;
                directionVertical = 0;
            }
			
			
			if (up1 && up2 && !left1 && !left2 && !right1) {
				directionVertical = 0;
                directionHorizontal = 1;
                transform.rotation = Quaternion.Euler(0, 0, 180);
                
            }
			
					// Ceiling meeting the right wall turns the enemy downward.
					if (up1 && up2 &&right1 && right2 ) {
						directionHorizontal = 0;
                directionVertical = -1;
                transform.rotation = Quaternion.Euler(0, 0, 90);
            }
			
			if (!down1 && right1 && right2 && !up1) {
				directionHorizontal = 0;
                directionVertical = -1;
                transform.rotation = Quaternion.Euler(0, 0, 90);
            }
			
			// Right wall meeting the floor returns the enemy to running -x.
			if (right1 && right2 && down1 && down2) {
				directionVertical = 0;
                directionHorizontal = -1;
                transform.rotation = Quaternion.Euler(0, 0, 0);
        
            }
            // Only the x + offSet floor ray still hits, so the floor has ended under the trailing
            // side. The enemy keeps its old velocity for tg seconds, then turns down around the
            // outside corner.
            if (down1 && !down2 && !left1 && !right1)
            {
                yield return new WaitForSeconds(tg);
                directionHorizontal = 0;
                directionVertical = -1;
                transform.rotation = Quaternion.Euler(0, 0, 90);

            }

            if (right1 && !right2 && !up1 && !down1)
            {
                yield return new WaitForSeconds(tg);
                directionHorizontal = 1;
                directionVertical = 0;
                transform.rotation = Quaternion.Euler(0, 0, 180);

            }

            if (up2 && !up1 && !left1 && !right1)
            {
                yield return new WaitForSeconds(tg);
                directionHorizontal = 0;
                directionVertical = 1;
                transform.rotation = Quaternion.Euler(0, 0, 270);

            }

            if (left2 && !left1 && !up1 && !down1)
            {
                yield return new WaitForSeconds(tg);
                directionHorizontal = -1;
                directionVertical = 0;
                transform.rotation = Quaternion.Euler(0, 0, 0);

            }


        }

        // Negative scale mirrors the first block: it runs +x on floors, climbs right walls, runs
        // -x on ceilings and descends left walls. Every case here, including open floor, waits tg
        // seconds before assigning.
        if (transform.localScale.x < 0)
        {
            if (down1 && down2 && !right1 && !left1 && !right2)

            {
                yield return new WaitForSeconds(tg);
                directionHorizontal = 1;
                directionVertical = 0;
                transform.rotation = Quaternion.Euler(0, 0, 0);

            }

            if (down1 && down2 && right1 && right2)

            {
                yield return new WaitForSeconds(tg);
                directionHorizontal = 0;
                directionVertical = 1;
                transform.rotation = Quaternion.Euler(0, 0, 90);

            }

            if (right1 && right2 && !down1 && !up1)

            {
                yield return new WaitForSeconds(tg);
                directionHorizontal = 0;
                directionVertical = 1;
                transform.rotation = Quaternion.Euler(0, 0, 90);

            }

            if (right1 && right2 && up1 && up2)

            {
                yield return new WaitForSeconds(tg);
                directionHorizontal = -1;
                directionVertical = 0;
                transform.rotation = Quaternion.Euler(0, 0, 180);

            }

            if (up1 && up2 && !right1 && !left1 && !right2)
            {
                yield return new WaitForSeconds(tg);
                directionHorizontal = -1;
                directionVertical = 0;
                transform.rotation = Quaternion.Euler(0, 0, 180);

            }

            if (up1 && up2 && left1 && left2)
            {
                yield return new WaitForSeconds(tg);
                directionHorizontal = 0;
                directionVertical = -1;
                transform.rotation = Quaternion.Euler(0, 0, 270);

            }

            if (left1 && left2 && !up1 && !down1)
            {
                yield return new WaitForSeconds(tg);
                directionHorizontal = 0;
                directionVertical = -1;
                transform.rotation = Quaternion.Euler(0, 0, 270);

            }

            if (left1 && left2 && down1 && down2)

            {
                yield return new WaitForSeconds(tg);
                directionHorizontal = 1;
                directionVertical = 0;
                transform.rotation = Quaternion.Euler(0, 0, 0);

            }

            // Here the x - offSet floor ray is the one that still hits, which is the reverse of
            // the positive-scale outside-corner case.
            if (down2 && !down1 && !left1 && !right1)
            {
                yield return new WaitForSeconds(tg);
                directionHorizontal = 0;
                directionVertical = -1;
                transform.rotation = Quaternion.Euler(0, 0, 270);

            }

            if (left1 && !left2 && !up1 && !down1)
            {
                yield return new WaitForSeconds(tg);
                directionHorizontal = -1;
                directionVertical = 0;
                transform.rotation = Quaternion.Euler(0, 0, 180);

            }

            if (up1 && !up2 && !left1 && !right1)
            {
                yield return new WaitForSeconds(tg);
                directionHorizontal = 0;
                directionVertical = 1;
                transform.rotation = Quaternion.Euler(0, 0, 90);

            }

            if (right2 && !right1 && !up1 && !up2)
            {
                yield return new WaitForSeconds(tg);
                directionHorizontal = 1;
                directionVertical = 0;
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }
			
		}
	}

    /// <summary>
    /// Draws the ray in the Scene view at full length in the given colour and returns the
    /// Physics2D.Raycast result. A RaycastHit2D converts to true only when it hit a collider.
    /// </summary>
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance,
        LayerMask mask,
        bool debug, Color color)
    {
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }

    /// <summary>
    /// Runs every frame while Die is set. Points are added once, guarded by checkDie1. The enemy is
    /// untagged, stops idling, and starts the jump if none is playing. It also starts another
    /// WaitForDie each frame; the first one to finish destroys the object, which stops the others.
    /// </summary>
    private void Die()
    {
        if (EnemyState.Die)
        {
            gameObject.layer = 0;
            if (!checkDie1)
            {
                checkDie1 = true;
                PersistentSingleton<GameManager>.Instance.AddPoints(PointsToAdd);
                // SetText is called on the prefab reference itself before the copy is
                // instantiated.
                textPoint.GetComponent<MoveText>().SetText(PointsToAdd);
                Vector3 pos1 = new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z);
                Instantiate(textPoint, pos1, Quaternion.identity);
                Debug.Log("ssss");
            }

            gameObject.tag = "Untagged";

            EnemyState.Idle = false;

            Vector3 valuePos = new Vector3(transform.position.x + direction * EndValueDie.x,
                transform.position.y + EndValueDie.y, 0);


            if (myAnim0 == null || !myAnim0.IsPlaying())

            {
                // Performs one jump of height HightDie over 2 seconds, matching the 2-second wait
                // in WaitForDie before the object is destroyed.
                myAnim0 = transform.DOJump(valuePos, HightDie, 1, 2, false);
            }

            StartCoroutine("WaitForDie");
        }
    }

    IEnumerator WaitForDie()
    {
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }

    /// <summary>
    /// Casts four rays of RayLength left and right from heights +0.15 and +0.55 above the centre. A
    /// left hit makes direction +1 and a right hit makes it -1. The right test runs second, so if
    /// both sides hit, -1 wins; with no hits, the previous value stays.
    /// </summary>
    void RaycastCheckDirection()
    {
        var lowOrigin = new Vector2(transform.position.x, transform.position.y + 0.15f);
        var highOrigin = new Vector2(transform.position.x, transform.position.y + 0.55f);

        rayCheckRight1 = CorgiRayCast(lowOrigin, Vector2.right, RayLength,
            LayerMask, true, Color.yellow);
        rayCheckLeft1 = CorgiRayCast(lowOrigin, Vector2.left, RayLength,
            LayerMask, true, Color.yellow);
        rayCheckRight2 = CorgiRayCast(highOrigin, Vector2.right, RayLength,
            LayerMask, true, Color.yellow);
        rayCheckLeft2 = CorgiRayCast(highOrigin, Vector2.left, RayLength,
            LayerMask, true, Color.yellow);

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
    /// Spawns the hit effect 0.2 units above the centre and removes it after 0.5 seconds.
    /// </summary>
    void HitDie()
    {
        var effectPos = new Vector2(transform.position.x, transform.position.y + 0.2f);
        GameObject go = Instantiate(Hiteffect, effectPos, Quaternion.identity);
        if (go != null)
        {
            Destroy(go, 0.5f);
        }
    }

    /// <summary>
    /// While Frozen, idling is suspended. On the first frozen frame only, because checkIce latches,
    /// it spawns the ice cube and starts the six-second thaw timer.
    /// </summary>
    void Frozen()
    {
        if (EnemyState.Frozen)
        {
            EnemyState.Idle = false;
            EnemyState.Idle = false;
            if (!checkIce)
            {
                Debug.Log("hahaha");
                Invoke("Ice", 0f);

            checkIce =true;
                StartCoroutine("WaitForFrozen");
        }
        }
        }
    /// <summary>
    /// After 6 seconds the enemy thaws and resumes idling, and its ice is removed. Resetting
    /// checkIce and checkParent lets a later freeze spawn ice and show the ground again.
    /// </summary>
    private IEnumerator WaitForFrozen()
    {
        yield return new WaitForSeconds(6f);
        EnemyState.Frozen = false;
        EnemyState.Idle = true;
        DestroyObject(cloneIce);
        checkIce = false;
        checkParent = false;
    }

    /// <summary>
    /// The cube is created at the enemy's position and then parented, so it follows the enemy while
    /// frozen. Reassigning the same position after SetParent keeps its world position unchanged.
    /// </summary>
    public void Ice()
    {
        Vector3 pos = transform.position;

        cloneIce = Instantiate(CubeIce, pos, Quaternion.identity);
        Vector3 offset = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        cloneIce.transform.SetParent(transform);

        cloneIce.transform.position = offset;
    }

    /// <summary>
    /// Every branch except Lava requires this object to still be tagged "Enemy". For another enemy,
    /// the kill test depends on the component it carries. Enemy1 and EnemyE03IdleBullet kill when
    /// running fast, ready to run, spinning, or frozen and held. EnemyE00 kills when running fast,
    /// ready to run, or frozen and held. The E01 and E16 types kill when spinning or frozen and
    /// held. The rest kill only when frozen and held. Each kill sets Die and spawns the hit effect.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy")

        {
            gameObj = collider2D.gameObject;
            
            // dung enenmy1 de check = case 
            if (gameObj.GetComponent<Enemy1>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<Enemy1>().EnemyState.RunFast
                        || gameObj.GetComponent<Enemy1>().EnemyState.RunReady
                        || gameObj.GetComponent<Enemy1>().EnemyState.Spin ||
                        (gameObj.GetComponent<Enemy1>().EnemyState.Frozen && gameObj.GetComponent<Enemy1>().FrozenHold))
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE03IdleBullet>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.RunFast
                        || gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.RunReady
                        || gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.Spin
                        || (gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.Frozen &&
                            gameObj.GetComponent<EnemyE03IdleBullet>().FrozenHold))
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE00>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE00>().EnemyState.RunFast
                        || gameObj.GetComponent<EnemyE00>().EnemyState.RunReady
                        || (gameObj.GetComponent<EnemyE00>().EnemyState.Frozen &&
                            gameObj.GetComponent<EnemyE00>().FrozenHold))
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE01>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE01>().EnemyState.Spin
                        || (gameObj.GetComponent<EnemyE01>().EnemyState.Frozen &&
                            gameObj.GetComponent<EnemyE01>().FrozenHold))
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }


            if (gameObj.GetComponent<EnemyE01IdleBullet>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE01IdleBullet>().EnemyState.Spin
                        || (gameObj.GetComponent<EnemyE01IdleBullet>().EnemyState.Frozen &&
                            gameObj.GetComponent<EnemyE01IdleBullet>().FrozenHold))
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE16>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE16>().EnemyState.Spin
                        || (gameObj.GetComponent<EnemyE16>().EnemyState.Frozen &&
                            gameObj.GetComponent<EnemyE16>().FrozenHold))
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE16IdleBullet>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE16IdleBullet>().EnemyState.Spin
                        || (gameObj.GetComponent<EnemyE16IdleBullet>().EnemyState.Frozen &&
                            gameObj.GetComponent<EnemyE16>().FrozenHold))
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE02>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE02>().EnemyState.Frozen
                        && gameObj.GetComponent<EnemyE02>().FrozenHold)
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE02IdleBullet>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE02IdleBullet>().EnemyState.Frozen
                        && gameObj.GetComponent<EnemyE02IdleBullet>().FrozenHold)
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }


            if (gameObj.GetComponent<EnemyE04>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE04>().EnemyState.Frozen
                        && gameObj.GetComponent<EnemyE04>().FrozenHold)
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }


            if (gameObj.GetComponent<EnemyE07>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE07>().EnemyState.Frozen
                        && gameObj.GetComponent<EnemyE07>().FrozenHold)
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE07B>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE07B>().EnemyState.Frozen
                        && gameObj.GetComponent<EnemyE07>().FrozenHold)
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE10>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE10>().EnemyState.Frozen
                        && gameObj.GetComponent<EnemyE10>().FrozenHold)
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE11>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE11>().EnemyState.Frozen
                       && gameObj.GetComponent<EnemyE11>().FrozenHold)
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE12>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE12>().EnemyState.Frozen
                        && gameObj.GetComponent<EnemyE12>().FrozenHold)
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE13>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE13>().EnemyState.Frozen
                        && gameObj.GetComponent<EnemyE13>().FrozenHold)
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }

            if (gameObj.GetComponent<EnemyE14>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE14>().EnemyState.Frozen
                        && gameObj.GetComponent<EnemyE14>().FrozenHold)
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }

       
            if (gameObj.GetComponent<EnemyE15>() != null)
            {
                if (collider2D.tag == "Enemy")
                {
                    if (gameObj.GetComponent<EnemyE15>().EnemyState.Frozen
                        && gameObj.GetComponent<EnemyE15>().FrozenHold)
                    {
                        EnemyState.Die = true;
                        HitDie();
                    }
                }
            }
        }

        // Because && short-circuits, ProjectileB is read only after both tag checks pass, and only
        // a projectile named "Fire" kills.
        if (collider2D.tag == "ProjectileMain" && gameObject.tag == "Enemy" && collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire")
        {
            EnemyState.Die = true;
            HitDie();
        }


        if (collider2D.tag == "Kill" && gameObject.tag == "Enemy")
        {
            EnemyState.Die = true;
            HitDie();
        }

        if (collider2D.tag == "KillAll" && gameObject.tag == "Enemy")
        {
            EnemyState.Die = true;
            HitDie();
        }

        // Thung and Boom contacts set Die without spawning the hit effect.
        if (collider2D.tag == "Thung" && gameObject.tag == "Enemy")
        {
            EnemyState.Die = true;
        }

        if (collider2D.tag == "Boom" && gameObject.tag == "Enemy")
        {
            EnemyState.Die = true;

        }

        // Disable removes the enemy immediately, with no points and no death jump.
        if (collider2D.tag == "Disable" && gameObject.tag == "Enemy")
        {
            Destroy(gameObject);
        }

        // Lava has no tag check, so even an enemy already dying switches to DieBurn.
        if (collider2D.tag == "Lava")
        {
            EnemyState.DieBurn = true;
        }
    }

    /// <summary>
    /// A kinematic body ignores forces and gravity, so the frozen enemy stays put unless something
    /// moves it.
    /// </summary>
    private void TurnOffGravity()
    {
        GetComponent<Rigidbody2D>().gravityScale = 0;
        GetComponent<Rigidbody2D>().isKinematic = true;
    }

    /// <summary>
    /// The body must be dynamic before FixedUpdate's AddForce, because forces have no effect on a
    /// kinematic body.
    /// </summary>
    private void TurnOnGravity()
    {
        GetComponent<Rigidbody2D>().gravityScale = 1;
        GetComponent<Rigidbody2D>().isKinematic = false;
    }

    void FixedUpdate()
    {
        // The throw force is 100 times the player's x scale, with 300 upward; for example, a scale
        // of -1 gives (-100, 300).
        var playerThrow = new Vector2(100 * player.transform.localScale.x, 300);
        // On release, the enemy detaches from its holder and regains gravity. With HoldUp set it
        // simply drops; otherwise it is thrown along the player's facing, which also becomes the
        // death jump's direction.
        if (hold)
        {
            gameObject.transform.SetParent(null);

            FrozenHold = true;
            TurnOnGravity();
            if (HoldUp == true)
            {
                Debug.Log("sssss");
            }
            else
            {
                Debug.Log("aaaa");
                direction = player.transform.localScale.x;
                GetComponent<Rigidbody2D>().AddForce(playerThrow);
            }


            hold = false;
            checkHoldDown = true;
        }

        // Because checkHoldDown was just latched, this same step clears Frozen and sets Die, so a
        // released enemy always dies: Die scores it and jumps it on the next Update.
        if (checkHoldDown)
        {
            FrozenHold = false;

            EnemyState.Frozen = false;
            EnemyState.Die = true;
        }
    }

    /// <summary>
    /// Setting this true triggers the release handling on the next FixedUpdate.
    /// </summary>
    public void SetHold(bool value)
    {
        hold = value;
    }

    /// <summary>
    /// Chooses between a plain drop (true) and a throw (false) on release.
    /// </summary>
    public void SetHoldUp(bool value)
    {
        HoldUp = value;
    }

    /// <summary>
    /// Each burning frame, the enemy is untagged and put on layer 0, and Update's else branch
    /// leaves the layer alone while DieBurn is set. On the first frame only, checkBurn latches, the
    /// fire effect is parented to the enemy, and the enemy is destroyed 0.5 seconds later along
    /// with its child.
    /// </summary>
    void DieBurn()
    {
        if (EnemyState.DieBurn)
        {
            gameObject.tag = "Untagged";
            gameObject.layer = 0;
            if (!checkBurn)
            {
                checkBurn = true;
                Vector3 offset = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                GameObject Burn = Instantiate(FireBurn, offset, Quaternion.identity);
                Burn.transform.SetParent(transform);
                Destroy(gameObject, 0.5f);
            }
        }
    }
}
