/*
 * Runs an enemy that hangs without gravity, idles briefly, then turns 270 degrees and moves along
 * world x at Speed. It is destroyed when any of three short rays hits the LayerMask. Triggers set
 * flags on the EnemyE18State: Fire, Kill or BrickUp set Die1, a stomp sets Die2, and Ice sets
 * Frozen. Each frame, Update applies the death flags, casts rays, then runs Check, which turns the
 * flags into animation, velocity and timers. A frozen enemy gets an ice cube child and a ground
 * object and thaws after six seconds. If something parents it and then calls SetHold, FixedUpdate
 * throws it and destroys it on landing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// / <summary>
// / E18 enemy.
// / </summary>
public class EnemyE18 : MonoBehaviour {
	public LayerMask LayerMask;
    /// <summary>
    /// The speed.
    /// </summary>

    public float Speed = 2f;
    /// <summary>
    /// The ray length.
    /// </summary>

    float RayLength = 0.5f;
    /// <summary>
    /// The idle.
    /// </summary>
    bool idle;
	/// <summary>
	/// The attack.
	/// </summary>
	bool attack;

	/// <summary>
	/// Latches the stomp, so Die2, the stomp sound and the resulting combo award happen once even
	/// though stompable.hit may stay true.
	/// </summary>
	bool check = true;
    /// <summary>
    /// The direction.
    /// </summary>

    float direction = 1;
    /// <summary>
    /// The points to add.
    /// </summary>

    public int PointsToAdd = 50;


    public AISimpleWalk aiSimpleWalk;

    public ControllerEnemy _controller;
    public Stompable2 stompable;
    bool checkIce;
    public GameObject CubeIce;
    /// <summary>
    /// Gets the state of the enemy.
    /// </summary>
    /// <value>The state of the enemy.</value>
    public EnemyE18State EnemyState { get; protected set; }

    public GameObject ground;
    Transform player;
    bool checkParent;
    public AudioClip EnemyStomp;

    /// <summary>
    /// Init this instance.
    /// </summary>
    void Start()
    {
		// The player transform is read in FixedUpdate to choose the throw direction.
		var p = GameObject.FindGameObjectWithTag("Player");
		if (p == null) {
			Debug.LogError("Couldn't find an object with tag 'Player'");
			return;
		}
		player = p.transform;
        EnemyState = new EnemyE18State();

        // The enemy starts kinematic with zero gravity, so it stays in place until death or a
        // throw turns gravity on.
        TurnOffGravity();

        EnemyState.Idle = true;
    }

    /// <summary>
    /// Runs on every frame.
    /// </summary>
    void Update()
    {
        // Die and Die2 run before Check, so the death flags take effect in the same frame. The
        // rays are refreshed before Check reads them.
        Die();
        Die2();
        CheckRayCast();
        Check();
		// While frozen, the enemy moves to layer 10 and cannot be stomped. The ground object is
		// shown only until the enemy gains a parent. At that point ground is hidden, checkParent
		// stops re-enabling it, and the walk AI's fall avoidance and player range check are
		// switched off.
		if (EnemyState.Frozen) {
			gameObject.layer = 10;
			stompable.setTeen (false);
			if (!checkParent) {
				ground.SetActive (true);
				TurnOffGravity ();
			}
			if (gameObject.transform.parent != null) {
				ground.SetActive (false);
				checkParent = true;
				aiSimpleWalk.AvoidFalling = false;
				aiSimpleWalk.CheckRangerPlayer = false;
			}
		} else {
			// Layer 12 and stompability are restored only when not dying, since both death paths
			// set layer 0.
			if(!EnemyState.Die1 && !EnemyState.Die2){
				stompable.setTeen (true);
				gameObject.layer = 12;
			}
			ground.SetActive (false);
		}

    }
	void Check(){
		if (stompable.hit) {
			if (check) {
				EnemyState.Die2 = true;
				check = false;
				if (EnemyStomp != null) {	
					PersistentSingleton<SoundsManager>.Instance.PlaySound (EnemyStomp, transform.position);
				}
			}
		}

		// Death overrides every other state: rotation is reset, gravity is on, and Die is replayed
		// every frame.
		if (EnemyState.Die1 || EnemyState.Die2) {
			transform.rotation = Quaternion.Euler (0f, 0f, 0f);
			TurnOnGravity ();
			GetComponentInChildren<tk2dSpriteAnimator> ().Play ("Die");
		} else {
			if (EnemyState.Frozen) {
				transform.rotation = Quaternion.Euler (0f,0f,0f);
				GetComponentInChildren<tk2dSpriteAnimator> ().Play ("Frozen");
				stompable.setTeen (false);
				EnemyState.Attack = false;
				EnemyState.Idle = false;
				aiSimpleWalk.SetSpeedRun(0);
				GetComponent<Rigidbody2D> ().velocity = new Vector3 (0, 0, 0);
				// checkIce makes the ice and the 6 s thaw timer start once per freeze.
				if (!checkIce) {					
					Invoke ("Ice", 0f);				
					checkIce = true;
					StartCoroutine (WaitForFrozen());
				}

			}
			// Every frame in Idle starts another WaitForIdle. The first one finishes 0.4 seconds
			// later and switches to Attack, and later ones write the same values. Clearing
			// checkIce here lets the next freeze spawn a fresh ice cube.
			if (EnemyState.Idle) {
				transform.rotation = Quaternion.Euler (0, 0, 0);
				GetComponentInChildren<tk2dSpriteAnimator> ().Play ("Idle");
				checkIce = false;
				StartCoroutine (WaitForIdle ());
			}
			if (EnemyState.Attack) {
				// Velocity is set along world x regardless of the 270 degree sprite rotation.
				transform.rotation = Quaternion.Euler (0, 0, 270);
				GetComponentInChildren<tk2dSpriteAnimator> ().Play ("Attack");
				GetComponent<Rigidbody2D> ().velocity = new Vector3 (Speed, 0, 0);
			}
			// A RaycastHit2D counts as true when it struck a collider, so a hit on the mask in any
			// direction destroys a non-frozen enemy.
			if (rayCheckDown || rayCheckLeft || rayCheckRight) {
				if (!EnemyState.Frozen) {
					Destroy (gameObject);
				}
			}
		}
	}
	IEnumerator WaitForIdle(){
		yield return new WaitForSeconds(0.4f);
		EnemyState.Idle = false;
		EnemyState.Attack = true;
	}

	/// <summary>
	/// After six seconds, the enemy is detached from any carrier, retagged as Enemy and sent back
	/// to Idle, which again leads to Attack. The ice is removed, and the ground object is allowed
	/// again.
	/// </summary>
	IEnumerator WaitForFrozen(){
		yield return new WaitForSeconds(6f);		
		gameObject.transform.parent = null;
		gameObject.tag = "Enemy";
		EnemyState.Frozen = false;
		EnemyState.Idle = true;
		DestroyObject (cloneIce);
		stompable.setTeen (true);
		checkParent = false;
	}
	GameObject cloneIce;
	/// <summary>
	/// The cube is parented to the enemy, so it follows any movement while frozen.
	/// </summary>
	public void Ice(){
		Vector3 cubePos = transform.position;
		cloneIce = Instantiate (CubeIce, cubePos, Quaternion.identity);
		Vector3 tempCubePos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		cloneIce.transform.SetParent(transform);
		cloneIce.transform.position = tempCubePos;
	}

	/// <summary>
	/// Turns the gravity off.
	/// </summary>
	void TurnOffGravity()
    {
        // Zeroing both the Rigidbody2D and the controller gravity, and going kinematic, stops
        // physics from moving the enemy.
        GetComponent<Rigidbody2D>().gravityScale = 0;
        _controller.Gravity = 0;
        GetComponent<Rigidbody2D>().isKinematic = true;
    }

    /// <summary>
    /// Turns the gravity on.
    /// </summary>
    void TurnOnGravity()
    {
        GetComponent<Rigidbody2D>().gravityScale = 1f;
        _controller.Gravity = -150;
        GetComponent<Rigidbody2D>().isKinematic = false;
    }
    bool hold = false;
    void FixedUpdate () {
		// The horizontal push follows the sign of the player's x scale. A scale of -1 gives (-100,
		// 300), a throw up and to the left.
		var force = new Vector2(100 * player.transform.localScale.x, 300);
		// hold is consumed in one physics step, so the force is applied once. checkHoldDown then
		// arms destruction on landing.
		if(hold){
			TurnOnGravity();
			GetComponent<Rigidbody2D> ().AddForce (force);
			hold = false;
			checkHoldDown = true;
		}
		if (checkHoldDown && _controller.State.IsGrounded) {
			Destroy (gameObject);
		}
	}
	public void SetHold(bool value){
		hold = value;
	}
	bool checkHoldDown;

    bool checkDie1;
    /// <summary>
    /// Die this instance.
    /// </summary>
    void Die()
    {    
		// checkDie1 limits the points and popup to one award. Gravity and the fling speed are
		// reapplied every frame while Die1 holds.
		if (EnemyState.Die1) {
			gameObject.layer = 0;
			if (!checkDie1) {
				checkDie1 = true;
				PersistentSingleton<GameManager> .Instance.AddPoints (PointsToAdd);
				// The text is set on the prefab before instantiating, so the spawned copy shows
				// PointsToAdd.
				textPoint.GetComponent<MoveText> ().SetText (PointsToAdd);
				Instantiate (textPoint, transform.position, Quaternion.identity);
			}
			checkIce = false;
			EnemyState.Idle = false;
			TurnOnGravity ();
			var x = SpeedDie.x * direction;
			SpeedDie = new Vector2 (x, SpeedDie.y);
			aiSimpleWalk.SetSpeedJump (SpeedDie);
			// This runs every frame while dying. The first coroutine destroys the object one
			// second after death began.
			StartCoroutine ("WaitForDie2");
		}
    }
	public Vector2 SpeedDie;
    void Die2()
    {
        if (EnemyState.Die2)
        {
			gameObject.layer = 0;
			if (!checkDie2) {
				checkDie2 = true;
				// Stomps chain a combo: award twice PointDemEnemy, then double it. With
				// PointDemEnemy at 100, this stomp gives 200 and leaves 200, so the next gives
				// 400.
				PersistentSingleton<GameManager> .Instance.AddPoints (PersistentSingleton<GameManager>.Instance.PointDemEnemy * 2);
				textPoint.GetComponent<MoveText> ().SetText (PersistentSingleton<GameManager>.Instance.PointDemEnemy * 2);
                Vector3 textPos = new Vector3(transform.position.x, transform.position.y+0.8f, transform.position.z);
                Instantiate(textPoint, textPos, Quaternion.identity);
                PersistentSingleton<GameManager> .Instance.demEnemy += 1;
				PersistentSingleton<GameManager>.Instance.PointDemEnemy *= 2;
			}
			GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0);
            aiSimpleWalk.SetSpeedRun(0);
            stompable.setTeen(false);
			TurnOnGravity ();
			StartCoroutine (WaitForDie2 ());
		}
    }
	IEnumerator WaitForDie2(){
		yield return new WaitForSeconds (1);
		Destroy (gameObject);
	}
	public GameObject textPoint;
	bool checkDie2;
    /// <summary>
    /// Raises the trigger enter2 d event.
    /// </summary>
    /// <param name="collider2D">Collider2 d.</param>
    public void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (collider2D.tag == "ProjectileMain")
        {      
            if (collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire")
            {
                EnemyState.Die1 = true;
            }
			// Ice freezes only an enemy that is not already frozen, so a second ice hit does not
			// restart the state.
			if (collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Ice" && !EnemyState.Frozen) {
				EnemyState.Frozen = true;
			}
        }
        if (collider2D.tag == "Kill" || collider2D.tag == "BrickUp")
        {
            EnemyState.Die1 = true;
        }
    }
	RaycastHit2D rayCheckRight;
	RaycastHit2D rayCheckLeft;
	RaycastHit2D rayCheckDown;
    /// <summary>
    /// Checks the ray cast.
    /// </summary>
    public void CheckRayCast()
    {
        // All three rays start at the transform's centre and reach RayLength, 0.5 units.
        var position = new Vector2(transform.position.x, transform.position.y);
		rayCheckRight = CorgiRayCast(position, Vector2.right, RayLength, LayerMask, true, Color.yellow);
		rayCheckLeft  = CorgiRayCast(position, Vector2.left, RayLength, LayerMask, true, Color.yellow);
		rayCheckDown  = CorgiRayCast(position, Vector2.down, RayLength, LayerMask, true, Color.red);
    }

    /// <summary>
    /// Corgies the ray cast.
    /// </summary>
    /// <returns>The ray cast.</returns>
    /// <param name="rayOriginPoint">Ray origin point.</param>
    /// <param name="rayDirection">Ray direction.</param>
    /// <param name="rayDistance">Ray distance.</param>
    /// <param name="mask">Mask.</param>
    /// <param name="debug">If set to <c>true</c> debug.</param>
    /// <param name="color">Color.</param>
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
        // The ray is drawn for the scene view on every call. The physics result is returned
        // unchanged.
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }
}
/// <summary>
/// Holds six flags read and written by EnemyE18. Initialize clears all six.
/// </summary>
public class EnemyE18State{
	public bool Die1{get; set; }
	public bool Die2{get; set; }
	public bool Frozen{get; set; }
	public bool Idle{get; set; }
	public bool Attack{get; set; }
	public bool DieBurn{get; set; }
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
