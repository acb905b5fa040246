/*
 * Drives one enemy through a dig-up, throw-fire, dig-down cycle and its deaths, as a Unity
 * component on top of a movement controller, a walking AI and a stomp detector. Update runs every
 * frame: it reads where the player is and which way they face, lets Check move the flags on
 * EnemyState, then sets layer, gravity and the ground collider to match the state, and finally
 * runs the death handlers. Timed coroutines carry the cycle forward: DigUp goes to Throw after
 * 0.39 s, Throw to DigDown after 0.6 s, and DigDown to Idle after 0.4 s. An ice hit freezes the
 * enemy for 6 s. SetHold plus FixedUpdate launch it as a thrown body that dies on landing. Trigger
 * contacts with other enemies, projectiles and hazard tags kill, freeze, burn or remove it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class EnemyE15 : MonoBehaviour
{
	/// <summary>
	/// Created in Start. Several flags can be true at once, so Update and Check test them in a
	/// fixed order, and later blocks can override what earlier ones set in the same frame.
	/// </summary>
	public EnemyE15State EnemyState { get; protected set; }
	/// <summary>
	/// Upper bound for CheckRangerPlayer, compared against the horizontal gap to the player
	/// multiplied by this object's x scale.
	/// </summary>
	public float rangerThrow;
	public AISimpleWalk aiSimpleWalk;
	/// <summary>
	/// Movement controller that gives the grounded and collision state, gravity, forces and
	/// collision switching used by the throw and death paths.
	/// </summary>
	public ControllerEnemy _controller;
	private Transform player;
	/// <summary>
	/// Stomp detector: hit means the enemy was stomped, hitLeft and hitRight give the side of a
	/// contact, and setTeen is turned off in Idle, Frozen and death states.
	/// </summary>
	public Stompable2 stompable;
	public float SpeedWalk;
	/// <summary>
	/// Prefab spawned by Fire during the Throw state.
	/// </summary>
	public GameObject FireE15;

	/// <summary>
	/// Stays true for the first 1.5 s after Start, which keeps Update from switching gravity off
	/// while Idle.
	/// </summary>
	private bool startEnemy = true;
	/// <summary>
	/// Cleared on the first stomp so that Check sets Die2 only once.
	/// </summary>
	private bool check = true;
	private bool coFire;
	private bool digCycle;
	private GameObject player_go;
	/// <summary>
	/// The walk, idle, digUp, digDown and throwFire fields copy EnemyState at the end of each
	/// Update and are not read back.
	/// </summary>
	public bool walk; // trạng thaí walk
	public bool idle;// trạng thaí idle
	public bool digUp;// trạng thaí digup
	public bool digDown; // trạng thahí digdown
	public bool throwFire;
	/// <summary>
	/// Ice cube spawned by Ice and parented to this enemy. Update destroys it as soon as Frozen is
	/// cleared.
	/// </summary>
	private GameObject cloneIce;
	/// <summary>
	/// Stops Frozen handling in Check from spawning another cube and timer until WaitForFrozen
	/// resets it.
	/// </summary>
	private bool checkIce;
	public GameObject CubeIce;
	public GameObject Hold;
	public GameObject ground;

	private bool hold;
	/// <summary>
	/// Set once this enemy has had a parent while Idle or Frozen. After that, Update no longer
	/// turns the ground platform back on.
	/// </summary>
	private bool checkParent;
	/// <summary>
	/// True from the throw in FixedUpdate until landing. While it is set, Update adds ThrowForceX
	/// each frame the controller is airborne.
	/// </summary>
	private bool pushingThrow;
	/// <summary>
	/// Horizontal sign used for the death jump in Die: +1 moves right, -1 moves left. It is set by
	/// the raycasts, by side hits in OnTriggerEnter2D and by the player's facing when thrown.
	/// </summary>
	private float direction;
	private GameObject gameObj;
	/// <summary>
	/// Lets Die play the stomp sound once even though Die runs every frame while Die1 is set.
	/// </summary>
	private bool checksound;
	/// <summary>
	/// Points that Die awards. Die2 uses the GameManager counter instead.
	/// </summary>
	public int PointsToAdd = 50;

	/// <summary>
	/// HightDie and EndValueDie set the DOTween jump in Die: jump power, and the end offset, whose
	/// x is multiplied by direction.
	/// </summary>
	public float HightDie;
	public Vector3 EndValueDie;
	/// <summary>
	/// Holds the death jump tween so that Die, which runs each frame, only starts a new jump when
	/// none is playing.
	/// </summary>
	Sequence myAnim0;
	public AudioClip EnemyStomp;
	public GameObject textPoint;
	/// <summary>
	/// checkDie1 and checkDie2 make sure each death awards points and spawns a score text once.
	/// </summary>
	private bool checkDie1;
	private bool checkDie2;

	/// <summary>
	/// Layers hit by the four side rays in RaycastCheckDirection, each RayLength long.
	/// </summary>
	public LayerMask LayerMask = 0;
	private RaycastHit2D rayCheckRight1;
	private RaycastHit2D rayCheckLeft1;
	private RaycastHit2D rayCheckRight2;
	private RaycastHit2D rayCheckLeft2;
	public float RayLength;
	public GameObject Hiteffect;
	/// <summary>
	/// Set by the throw in FixedUpdate. It keeps Update from turning the platform and gravity-off
	/// mode back on for a thrown enemy.
	/// </summary>
	private bool nem;

	/// <summary>
	/// Set through SetHold and consumed once by FixedUpdate, which performs the throw and clears
	/// it.
	/// </summary>
	public bool hold1;
	/// <summary>
	/// Armed by the throw. From then on, each FixedUpdate that finds the controller grounded ends
	/// the flight as a Die1 death.
	/// </summary>
	private bool checkHoldDown;
	/// <summary>
	/// x is the extra horizontal push per airborne frame, signed by the player's facing. y is the
	/// vertical speed given at launch.
	/// </summary>
	public Vector2 ThrowForce;
	private float ThrowForceX;
	/// <summary>
	/// True while this enemy is in flight after a throw. Other enemies read Frozen together with
	/// FrozenHold to decide whether a contact kills them.
	/// </summary>
	public bool FrozenHold;
	/// <summary>
	/// Lets DieBurn spawn its flame and schedule destruction once.
	/// </summary>
	private bool checkBurn;
	public GameObject FireBurn;
	void Start()
	{
		// Every trigger reaction except Lava and Boss requires the tag Enemy. The death paths set
		// Untagged, so a dead enemy stops reacting to those contacts.
		gameObject.tag = "Enemy";
		gameObject.layer = 12;
		// EnemyState and player are only set up when a Player-tagged object exists, because the
		// method returns before reaching them.
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		if (go == null)
		{
			Debug.LogError("Couldn't find an object with tag 'Player'");
			return;
		}

		this.player = go.transform;
		EnemyState = new EnemyE15State();
		EnemyState.Initialize();
		EnemyState.Idle = true;
		// Started by name, so it could be stopped with StopCoroutine("WaitForStartEnemy").
		StartCoroutine("WaitForStartEnemy");
	}
	/// <summary>
	/// Waits 1.5 s, then clears startEnemy so that Idle can switch to its gravity-off platform
	/// mode.
	/// </summary>
	IEnumerator WaitForStartEnemy()
	{
		yield return new WaitForSeconds(1.5f);
		startEnemy = false;
	}

	void Update()
	{
		// Keeps the horizontal throw push going each frame until the controller reports ground.
		// FixedUpdate clears pushingThrow on landing.
		if (pushingThrow && !_controller.State.IsGrounded)
		{
			_controller.AddHorizontalForce(ThrowForceX);
		}
		// An enemy that falls below y = -10 is removed.
		if (transform.position.y < -10)
		{
			Destroy(this.gameObject);
		}
		CheckPlayerLeft();
		CheckPlayerRight();
		// Check moves the state flags first and Die2 runs right after, so a stomp caught in Check
		// is handled in the same frame.
		Check();
		Die2();

		// Starts a dig-up only when the player is more than 2 units away and facing away,
		// CheckRangerPlayer passes, and no cycle is running. Example: rangerThrow 8, x scale 1,
		// player 5 units to the right and facing right gives 5 < 8 and 5 > 3, so DigUp starts.
		if (CheckPlayerLeft() || CheckPlayerRight())
		{
			// digCycle gates the dig-up so only one climb-and-throw cycle runs at a time.
			if (CheckRangerPlayer() && !digCycle)
			{
				if (EnemyState.Walk)
				{
					EnemyState.Walk = false;
					EnemyState.Idle = false;
					EnemyState.DigUp = true;
					digCycle = true;
				}
				else if (EnemyState.Idle)
				{
					EnemyState.Walk = false;
					EnemyState.Idle = false;
					EnemyState.DigUp = true;
					digCycle = true;
				}
			}
		}

		// While Idle or Frozen, the enemy acts as a platform. The child ground collider is
		// switched on, and gravity is off with the body kinematic. This is skipped during the
		// start delay, after a throw, and after the enemy has once been parented.
		if (EnemyState.Idle || EnemyState.Frozen)
		{
			gameObject.layer = 10;
			stompable.setTeen(false);
			if (!checkParent && !nem && !startEnemy)
			{
				ground.SetActive(true);
				TurnOffGravity();
			}

			// When another object parents this enemy, the platform is switched off and the walk AI
			// stops its fall and range checks.
			if (gameObject.transform.parent != null)
			{
				ground.SetActive(false);
				checkParent = true;
				aiSimpleWalk.AvoidFalling = false;
				aiSimpleWalk.CheckRangerPlayer = false;
			}
		}
		else
		{
			// Moving states restore layer 12 and stomp detection, unless a death state has already
			// set layer 0. They also turn off the platform, turn gravity back on and detach from
			// any parent.
			if (!EnemyState.Die1 && !EnemyState.Die2)
			{
				gameObject.layer = 12;
				stompable.setTeen(true);
			}

			ground.SetActive(false);
			TurnOnGravity();
			gameObject.transform.SetParent(null);
		}

		// Idle box: width 0.6, height 0.8, centre 0.4, so it spans y 0 to 0.8 above the pivot.
		if (EnemyState.Idle)
		{

			ground.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.8f);
			ground.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.4f);
		}

		// Frozen box: height 1.4, centre 0.8, so it spans y 0.1 to 1.5. This covers the ice cube
		// that Ice places 0.75 above the pivot.
		if (EnemyState.Frozen)
		{
			ground.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 1.4f);
			ground.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.8f);
		}
		CheckScalePlayer();



		// Runs every frame and can overwrite the direction set by a trigger hit before Die reads
		// it later in this Update.
		RaycastCheckDirection();


		walk = EnemyState.Walk;
		idle = EnemyState.Idle;
		digUp = EnemyState.DigUp;
		digDown = EnemyState.DigDown;
		throwFire = EnemyState.Throw;

		Die();
		DieBurn();

		// Frozen can end through WaitForFrozen or through landing after a throw. This removes the
		// cube in either case.
		if (!EnemyState.Frozen && cloneIce != null)
		{
			Destroy(cloneIce);
		}
		// Turning toward the player is disabled while dying, frozen, idle or burning, and enabled
		// in every other state.
		if(EnemyState.Die1 || EnemyState.Frozen || EnemyState.Idle || EnemyState.DieBurn)
		{
			aiSimpleWalk.SetCheckFlipEnemy(false);
		}else
		{
			aiSimpleWalk.SetCheckFlipEnemy(true);
		}
	}

	/// <summary>
	/// Moves EnemyState between Idle, Walk, DigUp, Throw, DigDown and Frozen. It returns at once
	/// when any death flag is set.
	/// </summary>
	void Check()
	{
		if (EnemyState.Die1 || EnemyState.Die2 || EnemyState.DieBurn)
		{
			return;
		}


		// A stomp counts as a kill only in moving states. An Idle or Frozen enemy is a platform
		// and can be stood on.
		if (stompable.hit && check && !EnemyState.Frozen && !EnemyState.Idle)
		{
			check = false;
			if (EnemyStomp != null)
			{
				PersistentSingleton<SoundsManager>.Instance.PlaySound(EnemyStomp, transform.position);
			}
			EnemyState.Die2 = true;
		}
		// The player more than 2 units away and facing away makes the enemy start walking. The
		// Walk block below sends it back to Idle when that stops holding.
		if (CheckPlayerLeft() || CheckPlayerRight())
		{
			EnemyState.Walk = true;
			EnemyState.Idle = false;

		}

		// Idle stops movement and shows the Hold object. Hold is hidden again in DigUp, Throw and
		// Walk.
		if (EnemyState.Idle)
		{
			EnemyState.Walk = false;
			EnemyState.DigUp = false;
			Hold.SetActive(true);
			aiSimpleWalk.SetSpeedRun(0);
			gameObject.layer = 10;
		}

		// Check runs every frame, so while DigUp lasts, each frame starts another WaitForDigUp.
		// The first one to finish clears DigUp and sets Throw.
		if (EnemyState.DigUp)
		{
			gameObject.layer = 12;
			TurnOnGravity();
			Hold.SetActive(false);
			if (!stompable.hit)
			{
				aiSimpleWalk.SetSpeedRun(0);
				EnemyState.Walk = false;
				EnemyState.Idle = false;
				StartCoroutine("WaitForDigUp");
			}
		}

		// CheckScalePlayer returns false only when CheckPlayerRight and CheckPlayerLeft are both
		// true, which needs the player more than 2 units to the right and more than 2 units to the
		// left at once.
		if (EnemyState.Throw && !EnemyState.Die1)
		{
			Hold.SetActive(false);
			if (!stompable.hit)
			{
				if (!CheckScalePlayer())
				{
					Debug.Log("Idle");
					EnemyState.Idle = true;
					EnemyState.Throw = false;
				}
				else
				{
					// coFire allows one Fire and one WaitForThrow per throw. WaitForThrow clears it
					// after 0.6 s and moves the enemy to DigDown.
					if (!coFire)
					{
						coFire = true;
						Invoke("Fire", 0f);
						StartCoroutine("WaitForThrow");
					}
				}
			}
		}

		// Like DigUp, each frame in DigDown starts another WaitForDigDown. The first one to finish
		// sets Idle.
		if (EnemyState.DigDown)
		{
			if (!stompable.hit)
			{
				EnemyState.Walk = false;
				// Clearing digCycle lets the next dig-up start once the enemy has gone back down.
				digCycle = false;
				StartCoroutine("WaitForDigDown");
			}
		}

		// Freezing clears the other activity flags and holds the enemy still without gravity. Only
		// the first frame spawns the ice cube and starts the 6 s timer, because checkIce blocks
		// the rest.
		if (EnemyState.Frozen)
		{
			stompable.setTeen(false);
			EnemyState.DigDown = false;
			EnemyState.Walk = false;
			EnemyState.Idle = false;
			EnemyState.Throw = false;
			TurnOffGravity();
			gameObject.layer = 10;
			if (!checkIce)
			{
				aiSimpleWalk.SetSpeedRun(0);
				_controller.SetVerticalForce(0);
				Invoke("Ice", 0f);
				checkIce = true;
				StartCoroutine("WaitForFrozen");
			}
		}

		// Walking uses the player's x scale to pick the side to test. Example: player facing left
		// (scale -1) but no longer more than 2 units to the left, so CheckPlayerLeft is false and
		// the enemy returns to Idle.
		if (EnemyState.Walk)
		{
			gameObject.layer = 12;
			TurnOnGravity();
			Hold.SetActive(false);
			EnemyState.DigDown = false;
			aiSimpleWalk.SetSpeedRun(SpeedWalk);
			if (player.localScale.x < 0)
			{

				if (!CheckPlayerLeft())
				{
					EnemyState.Walk = false;
					EnemyState.Idle = true;
				}
			}

			if (player.localScale.x > 0)
			{
				if (!CheckPlayerRight())
				{
					EnemyState.Walk = false;
					EnemyState.Idle = true;
				}
			}

		}
	}

	/// <summary>
	/// Tests stompable.hit once, when it starts. If the enemy is stomped during the 0.4 s wait,
	/// DigDown still ends in Idle.
	/// </summary>
	IEnumerator WaitForDigDown()
	{
		if (!stompable.hit)
		{
			yield return new WaitForSeconds(0.4f);
			EnemyState.DigDown = false;
			EnemyState.Idle = true;
		}

	}

	/// <summary>
	/// Ends one throw: after 0.6 s it sets DigDown and frees coFire for the next cycle.
	/// </summary>
	IEnumerator WaitForThrow()
	{
		yield return new WaitForSeconds(0.6f);
		EnemyState.Throw = false;
		EnemyState.DigDown = true;
		coFire = false;
	}

	/// <summary>
	/// The 0.39 s dig-up delay before the enemy enters Throw.
	/// </summary>
	IEnumerator WaitForDigUp()
	{
		yield return new WaitForSeconds(0.39f);
		EnemyState.DigUp = false;
		EnemyState.Throw = true;

	}
	/// <summary>
	/// True when the player is more than 2 units to the right and faces right. Example: player at x
	/// 10, enemy at 7: the gap is 3, which is more than 2, so a positive player scale returns true.
	/// </summary>
	bool CheckPlayerRight()
	{
		if(player.position.x - transform.position.x > 2f)
		{
			if(player.localScale.x > 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Mirror of CheckPlayerRight: the player is more than 2 units to the left and has a negative x
	/// scale.
	/// </summary>
	bool CheckPlayerLeft()
	{
		if (player.position.x - transform.position.x < -2f)
		{

			if (player.localScale.x < 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Two bounds on the horizontal gap: the gap times this object's x scale must be under
	/// rangerThrow, and the raw gap must be over 3. Example: a gap of 2 fails the lower bound, so
	/// no dig-up starts at close range.
	/// </summary>
	bool CheckRangerPlayer()
	{
		if (Mathf.Abs((player.position.x - transform.position.x) * transform.localScale.x) < rangerThrow)
		{
			if (Mathf.Abs(player.position.x - transform.position.x) > 3f)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// After 6 s of ice, the enemy returns to Idle with layer 12, gravity and stomp detection
	/// restored. Update then applies the Idle platform settings again on later frames.
	/// </summary>
	IEnumerator WaitForFrozen()
	{
		yield return new WaitForSeconds(6f);
		gameObject.layer = 12;
		EnemyState.Frozen = false;
		EnemyState.Idle = true;
		TurnOnGravity();
		stompable.setTeen(true);
		checkIce = false;
		DestroyObject(cloneIce);
	}
	/// <summary>
	/// Places the cube 0.75 above the pivot and parents it, so it moves with the enemy.
	/// </summary>
	public void Ice()
	{
		Vector3 startPosition = transform.position;
		cloneIce = Instantiate(CubeIce, startPosition, Quaternion.identity);
		Vector3 pos = transform.position;
		Vector3 startPosition1 = new Vector3(pos.x, transform.position.y + 0.75f, transform.position.z);
		cloneIce.transform.SetParent(transform);
		cloneIce.transform.position = startPosition1;
	}

	/// <summary>
	/// Spawns the projectile 0.5 above the pivot and passes this object's x scale as its direction,
	/// so the shot goes the way the enemy faces.
	/// </summary>
	public void Fire()
	{
		Vector2 startPosition;
		Vector3 pos = transform.position;
		startPosition = new Vector2(pos.x, transform.position.y + 0.5f);
		GameObject fire = Instantiate(FireE15, startPosition, Quaternion.identity);
		fire.GetComponent<FireE15>().SetDirection(transform.localScale.x);
	}

	/// <summary>
	/// Each known enemy type has its own kill condition, such as running fast, getting ready to
	/// run, spinning, or flying frozen after a throw. When the condition holds, this enemy takes a
	/// Die1 death with a hit effect and a knockback sign taken from the hit side. Otherwise a side
	/// contact makes it turn around. One contact can match several component blocks.
	/// </summary>
	public void OnTriggerEnter2D(Collider2D collider2D)
	{

		if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy")
		{
			gameObj = collider2D.gameObject;
			if (gameObj.GetComponent<Enemy1>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<Enemy1>().EnemyState.RunFast ||
					gameObj.GetComponent<Enemy1>().EnemyState.RunReady ||
					gameObj.GetComponent<Enemy1>().EnemyState.Spin ||
					(gameObj.GetComponent<Enemy1>().EnemyState.Frozen && gameObj.GetComponent<Enemy1>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
						Debug.Log("left");
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}

			// Same rule as the Enemy1 block: running fast, getting ready to run, spinning, or
			// flying frozen kills.
			if (gameObj.GetComponent<EnemyE03IdleBullet>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.RunFast ||
					gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.RunReady ||
					gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.Spin ||
					(gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE03IdleBullet>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
						Debug.Log("left");
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}

			// This type has no spin case: running fast, getting ready to run, or flying frozen
			// kills.
			if (gameObj.GetComponent<EnemyE00>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<EnemyE00>().EnemyState.RunFast ||
					gameObj.GetComponent<EnemyE00>().EnemyState.RunReady ||
					(gameObj.GetComponent<EnemyE00>().EnemyState.Frozen && gameObj.GetComponent<EnemyE00>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
						Debug.Log("left");
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			// For this type and the next three, only spinning or flying frozen kills.
			if (gameObj.GetComponent<EnemyE01>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<EnemyE01>().EnemyState.Spin ||
					(gameObj.GetComponent<EnemyE01>().EnemyState.Frozen && gameObj.GetComponent<EnemyE01>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
						Debug.Log("left");
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}

			}

			if (gameObj.GetComponent<EnemyE01IdleBullet>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<EnemyE01IdleBullet>().EnemyState.Spin ||
					(gameObj.GetComponent<EnemyE01IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE01IdleBullet>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
						Debug.Log("left");
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}

			}
			if (gameObj.GetComponent<EnemyE16>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<EnemyE16>().EnemyState.Spin ||
					(gameObj.GetComponent<EnemyE16>().EnemyState.Frozen && gameObj.GetComponent<EnemyE16>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			if (gameObj.GetComponent<EnemyE16IdleBullet>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<EnemyE16IdleBullet>().EnemyState.Spin ||
					(gameObj.GetComponent<EnemyE16IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE16>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}

			// From this block to the end, only a frozen enemy in flight after a throw kills.
			if (gameObj.GetComponent<EnemyE02>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<EnemyE02>().EnemyState.Frozen && gameObj.GetComponent<EnemyE02>().FrozenHold)
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			if (gameObj.GetComponent<EnemyE02IdleBullet>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<EnemyE02IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE02IdleBullet>().FrozenHold)
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			if (gameObj.GetComponent<EnemyE04>() != null && collider2D.tag == "Enemy")
			{
				if ( gameObj.GetComponent<EnemyE04>().EnemyState.Frozen && gameObj.GetComponent<EnemyE04>().FrozenHold)
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{

					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			if (gameObj.GetComponent<EnemyE07>() != null && collider2D.tag == "Enemy")
			{
				if ( gameObj.GetComponent<EnemyE07>().EnemyState.Frozen && gameObj.GetComponent<EnemyE07>().FrozenHold)
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			if (gameObj.GetComponent<EnemyE07B>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<EnemyE07B>().EnemyState.Frozen && gameObj.GetComponent<EnemyE07>().FrozenHold)
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			if (gameObj.GetComponent<EnemyE10>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<EnemyE10>().EnemyState.Frozen && gameObj.GetComponent<EnemyE10>().FrozenHold)
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			if (gameObj.GetComponent<EnemyE11>() != null && collider2D.tag == "Enemy")
			{
				if ( gameObj.GetComponent<EnemyE11>().EnemyState.Frozen && gameObj.GetComponent<EnemyE11>().FrozenHold)
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			if (gameObj.GetComponent<EnemyE12>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<EnemyE12>().EnemyState.Frozen && gameObj.GetComponent<EnemyE12>().FrozenHold)
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			if (gameObj.GetComponent<EnemyE13>() != null && collider2D.tag == "Enemy")
			{
				if ( gameObj.GetComponent<EnemyE13>().EnemyState.Frozen && gameObj.GetComponent<EnemyE13>().FrozenHold)
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			if (gameObj.GetComponent<EnemyE14>() != null && collider2D.tag == "Enemy")
			{
				if ( gameObj.GetComponent<EnemyE14>().EnemyState.Frozen && gameObj.GetComponent<EnemyE14>().FrozenHold)
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			// Another enemy of this same class kills only while it is frozen and thrown.
			if (gameObj.GetComponent<EnemyE15>() != null && collider2D.tag == "Enemy")
			{
				if ( gameObj.GetComponent<EnemyE15>().EnemyState.Frozen && gameObj.GetComponent<EnemyE15>().FrozenHold)
				{
					EnemyState.Die1 = true;
					HitDie();
					if (stompable.hitLeft)
					{
						direction = 1f;
					}
					if (stompable.hitRight)
					{
						direction = -1f;
					}
				}
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
		}
		// Fire kills unless the enemy is Idle. Ice freezes unless it is Idle or already Frozen.
		if (collider2D.tag == "ProjectileMain" && gameObject.tag == "Enemy")
		{
			if (collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire" && !EnemyState.Idle)
			{
				EnemyState.Die1 = true;
				HitDie();
			}

			if (collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Ice" && !EnemyState.Idle && !EnemyState.Frozen)
			{
				EnemyState.Frozen = true;
			}

		}
		if (collider2D.tag == "Kill" && gameObject.tag == "Enemy")
		{
			EnemyState.Die1 = true;
			HitDie();
		}
		if (collider2D.tag == "KillAll" || collider2D.tag == "BrickUp")
		{
			if (gameObject.tag == "Enemy")
			{
				EnemyState.Die1 = true;
				HitDie();
			}

		}
		// Sets the Die1 death without spawning the hit effect.
		if (collider2D.tag == "Boom" && gameObject.tag == "Enemy")
		{
			EnemyState.Die1 = true;
		}
		if (collider2D.tag == "Disable" && gameObject.tag == "Enemy")
		{
			Destroy(gameObject);
		}
		// Lava has no tag guard, so it also marks an already dead enemy to burn.
		if (collider2D.tag == "Lava")
		{
			EnemyState.DieBurn = true;
		}

		// Boss contact removes the enemy after 0.2 s with no death animation or points.
		if (collider2D.tag == "Boss")
		{
			Destroy(gameObject,0.2f);
		}
	}

	/// <summary>
	/// Runs every frame while Die1 is set. It turns the enemy into an untagged, collision-free
	/// body, gives points and plays the sound once, and starts the death jump when no jump is
	/// playing.
	/// </summary>
	void Die()
	{
		if (EnemyState.Die1)
		{
			gameObject.layer = 0;
			if (!checkDie1)
			{
				checkDie1 = true;
				PersistentSingleton<GameManager>.Instance.AddPoints(PointsToAdd);
				textPoint.GetComponent<MoveText>().SetText(PointsToAdd);
				Vector3 startPosition = new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z);
				Instantiate(textPoint, startPosition, Quaternion.identity);

			}
			gameObject.tag = "Untagged";
			EnemyState.Throw = false;
			EnemyState.DigUp = false;
			EnemyState.DigDown = false;
			stompable.setTeen(false);
			aiSimpleWalk.AvoidFalling = false;
			EnemyState.Idle = false;
			_controller.CollisionsOff();
			// The jump end point is EndValueDie.y above the current position and EndValueDie.x to
			// the side given by direction. For example, an x of 2 with direction -1 lands 2 units
			// to the left, at z 0.
			Vector3 endPos = new Vector3(transform.position.x + direction * EndValueDie.x, transform.position.y + EndValueDie.y, 0);
			if (myAnim0 == null || !myAnim0.IsPlaying())
			{
				// DOJump with one jump over 2 s.
				myAnim0 = transform.DOJump(endPos, HightDie, 1, 2f, false);
			}
			if (EnemyStomp != null && checksound == false)
			{
				checksound = true;
				PersistentSingleton<SoundsManager>.Instance.PlaySound(EnemyStomp, transform.position);
			}


			// Started again on every frame of Die1. The first one to finish deactivates the
			// object, which stops the others.
			StartCoroutine("WaitForDie");
		}
	}
	IEnumerator WaitForDie()
	{
		yield return new WaitForSeconds(2f);
		gameObject.SetActive(false);

	}
	/// <summary>
	/// Casts right and left from two heights, 0.15 and 0.55 above the pivot. A RaycastHit2D counts
	/// as true when it hit something. A hit on the left sets direction +1 and a hit on the right
	/// sets -1. The right check runs second, so it wins when both sides hit.
	/// </summary>
	void RaycastCheckDirection()
	{
		Vector2 rayOriginPoint1 = new Vector2(transform.position.x, transform.position.y + 0.15f);
		Vector2 rayOriginPoint2 = new Vector2(transform.position.x, transform.position.y + 0.55f);
		rayCheckRight1 = CorgiRayCast(rayOriginPoint1, Vector2.right, RayLength, LayerMask, true, Color.yellow);
		rayCheckLeft1 = CorgiRayCast(rayOriginPoint1, Vector2.left, RayLength, LayerMask, true, Color.yellow);
		rayCheckRight2 = CorgiRayCast(rayOriginPoint2, Vector2.right, RayLength, LayerMask, true, Color.yellow);
		rayCheckLeft2 = CorgiRayCast(rayOriginPoint2, Vector2.left, RayLength, LayerMask, true, Color.yellow);

		if (rayCheckLeft1 || rayCheckLeft2)
		{
			direction = 1f;
		}
		if (rayCheckRight1 || rayCheckRight2)
		{
			direction = -1f;
		}
	}
	/// <summary>
	/// Draws the ray in the editor Scene view and returns the Physics2D.Raycast result for the
	/// given mask and length.
	/// </summary>
	public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
	{
		// For debug purpose				
		Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);

		return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
	}	void HitDie()
	{
		// HitDie spawns the hit effect 0.2 above the pivot and destroys it after 0.5 s.
		Vector2 startPosition;
		Vector3 pos = transform.position;
		startPosition = new Vector2(pos.x, transform.position.y + 0.2f);
		GameObject effect = Instantiate(Hiteffect, startPosition, Quaternion.identity);
		if (effect != null)
		{
			Destroy(effect, 0.5f);
		}
	}

	bool CheckScalePlayer()
	{
		if(!CheckPlayerRight())
		{
			return true;
		}
		else if(!CheckPlayerLeft())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Also makes the body kinematic. TurnOnGravity leaves that flag alone, and only the throw in
	/// FixedUpdate sets it back to false.
	/// </summary>
	void TurnOffGravity()
	{
		GetComponent<Rigidbody2D>().gravityScale = 0f;
		_controller.Gravity = 0;
		GetComponent<Rigidbody2D>().isKinematic = true;
	}

	void TurnOnGravity()
	{
		GetComponent<Rigidbody2D>().gravityScale = 1f;
		// The controller gravity is -15 whenever gravity is on, and 0 when it is off.
		_controller.Gravity = -15;
	}
	/// <summary>
	/// Carries out a requested throw in one physics step. It detaches the enemy, launches it with
	/// an impulse of 100 times the player's facing sideways and 300 upward, and arms the landing
	/// check. The first grounded step after that ends the flight as a Die1 death.
	/// </summary>
	void FixedUpdate()
	{
		Vector2 force = new Vector2(100f * player.transform.localScale.x, 300f);
		if (hold1)
		{
			gameObject.transform.SetParent(null);
			FrozenHold = true;
			ThrowForceX = player.transform.localScale.x * ThrowForce.x;
			direction = player.transform.localScale.x;
			TurnOnGravity();
			GetComponent<Rigidbody2D>().isKinematic = false;
			GetComponent<Rigidbody2D>().AddForce(force);
			pushingThrow = true;
			_controller.SetVerticalForce(ThrowForce.y);
			hold1 = false;
			checkHoldDown = true;
			nem = true;
		}
		if (checkHoldDown)
		{
			if (_controller.State.IsGrounded)
			{
				pushingThrow = false;
				FrozenHold = false;
				EnemyState.Die1 = true;
				EnemyState.Frozen = false;
				EnemyState.Idle = false;
			}
		}

	}

	/// <summary>
	/// Only stores the request. The throw happens on the next FixedUpdate.
	/// </summary>
	public void SetHold(bool value)
	{
		hold1 = value;
	}

	/// <summary>
	/// Stomp death. The award is twice GameManager's PointDemEnemy, and PointDemEnemy then doubles,
	/// so the award keeps growing across stomps. Example: at 100 this stomp gives 200 and the next
	/// gives 400. The sprite is squashed to 0.3 height and the object is destroyed after 0.5 s.
	/// </summary>
	void Die2()
	{
		if (EnemyState.Die2)
		{
			gameObject.layer = 0;
			if (!checkDie2)
			{
				checkDie2 = true;
				PersistentSingleton<GameManager>.Instance.AddPoints(PersistentSingleton<GameManager>.Instance.PointDemEnemy * 2);
				textPoint.GetComponent<MoveText>().SetText(PersistentSingleton<GameManager>.Instance.PointDemEnemy * 2);
				Vector3 startPosition = new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z);
				Instantiate(textPoint, startPosition, Quaternion.identity);
				PersistentSingleton<GameManager>.Instance.demEnemy++;
				PersistentSingleton<GameManager>.Instance.PointDemEnemy *= 2;
			}
			gameObject.tag = "Untagged";
			transform.localScale = new Vector3(1, 0.3f, 1);
			aiSimpleWalk.SetSpeedRun(0);
			stompable.setTeen(false);
			StartCoroutine("WaitForDie2");
			// Clears the controller's above, right and left collision flags each frame during the
			// stomp death.
			_controller.State.IsCollidingAbove = false;
			_controller.State.IsCollidingRight = false;
 			_controller.State.IsCollidingLeft = false;


		}
	}
	IEnumerator WaitForDie2()
	{
		yield return new WaitForSeconds(0.5f);

		Destroy(gameObject);
	}

	/// <summary>
	/// Lava death: a flame effect parented to the enemy, then removal after 0.5 s, with no points
	/// awarded.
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
				Vector3 startPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
				GameObject fire = Instantiate(FireBurn, startPosition, Quaternion.identity);
				fire.transform.SetParent(transform);
				Destroy(gameObject,0.5f);
			}
		}
	}
}
