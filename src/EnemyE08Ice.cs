/*
 * Runs one enemy as a per-frame state machine over the flags of an EnemyE08CState: idle, attack,
 * frozen and three ways of dying. Each Update first calls Check, which turns flags into timed
 * coroutines: the idle wait leads to an attack, the attack fires a FireE08 copy and returns to
 * idle, and a freeze lasts six seconds. Update then runs Die and DieBurn and applies the layer,
 * gravity and parenting for the frozen or thawed state. The flags are set from outside through
 * OnTriggerEnter2D and stompable.hit, and boolean latches such as checkAttack, checkIdle, checkIce
 * and checkDie1 keep one-time effects from repeating every frame. A Player-tagged object must
 * exist at Start, since EnemyState is created only after that lookup succeeds.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class EnemyE08Ice : MonoBehaviour
{
	/// <summary>
	/// Shared flag set that Check, the coroutines, the trigger handler and Update all read and
	/// write; it is the only source of truth for the enemy's mode.
	/// </summary>
	public EnemyE08CState EnemyState { get; protected set; }
	public AISimpleWalk aiSimpleWalk;
	public ControllerEnemy _controller;
	public Stompable2 stompable;
	private Transform player;
	/// <summary>
	/// True from the moment an attack is scheduled until WaitForAttack ends, so no second shot can
	/// start inside the one-second attack window.
	/// </summary>
	private bool coFire;
	public GameObject FireE08;
	private bool checkIce;
	private GameObject cloneIce;
	public GameObject CubeIce;
	private float direction;

	/// <summary>
	/// This field, idle and frozen are copies of EnemyState flags that Update refreshes every
	/// frame, so writes to them are overwritten on the next frame.
	/// </summary>
	public bool attack;

	public bool idle;

	private bool checkAttack, checkIdle;

	public bool frozen;
	public int PointsToAdd = 50;
	public GameObject ground;
	/// <summary>
	/// checkParent is set once something parents the frozen enemy and cleared only by
	/// WaitForFrozen.
	/// </summary>
	bool checkFrozen, checkParent;
	/// <summary>
	/// Gate for stomp handling: Check closes it on a stomp and WaitForHeath reopens it half a
	/// second later.
	/// </summary>
	private bool check = true;
	private bool checkDie1, checkDie2;
	public GameObject textPoint;
	public AudioClip EnemyStomp;
	GameObject gameObj;
	public float HightDie;
	public Vector3 EndValueDie;
	/// <summary>
	/// Holds the DOTween jump started by Die, so that Die can tell whether a jump is still playing
	/// before it starts another.
	/// </summary>
	Sequence myAnim0;
	/// <summary>
	/// Seconds that WaitForIdle waits between entering idle and setting Attack.
	/// </summary>
	public float timeIdle = 3;
	/// <summary>
	/// Two rays per side, cast from 0.15 and 0.55 units above the pivot by RaycastCheckDirection.
	/// </summary>
	RaycastHit2D rayCheckRight1, rayCheckLeft1, rayCheckRight2, rayCheckLeft2;
	public float RayLength;
	/// <summary>
	/// With the default empty mask, every ray hits nothing until a mask is assigned in the
	/// inspector.
	/// </summary>
	public LayerMask LayerMask = 0;
	#region Unity
	void Start()
	{
		gameObject.tag = "Enemy";
		// Layer 12 is the same value Update restores whenever the enemy is neither frozen nor
		// dying.
		gameObject.layer = 12;
		GameObject findPlayer = GameObject.FindGameObjectWithTag("Player");
		if (findPlayer == null)
		{
			Debug.LogError("Couldn't find an object with tag 'Player'");
			return;
		}
		player = findPlayer.transform;

		EnemyState = new EnemyE08CState();
		EnemyState.Initialize();
		// Starting in Idle makes the first Check begin the idle wait, which leads to the first
		// attack after timeIdle seconds.
		EnemyState.Idle = true;
	}

	void Update()
	{
		// Check runs first, so a stomp that sets Die2 here is scored by the Die2 block in this
		// same Update rather than one frame later.
		Check();
		Die();
		DieBurn();
		RaycastCheckDirection();
		attack = EnemyState.Attack;
		idle = EnemyState.Idle;
		frozen = EnemyState.Frozen;
		// While frozen, the enemy is moved to layer 10 and cannot be stomped; until it is
		// parented, the ground object stays active and gravity is held off every frame.
		if (EnemyState.Frozen)
		{

			gameObject.layer = 10;
			stompable.setTeen(false);
			if (!checkParent)
			{
				ground.SetActive(true);
				TurnOffGravity();
			}
			// Once something parents this enemy while it is frozen, checkParent stays true until
			// the thaw. Till then the ground object and gravity changes above are skipped, because
			// the parent moves it.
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
			// Die and DieBurn have already set layer 0 earlier in this frame, so the alive layer
			// and stompability are restored only when no death flag is set.
			if (!EnemyState.Die1 && !EnemyState.Die2 && !EnemyState.DieBurn)
			{
				gameObject.layer = 12;
				stompable.setTeen(true);
			}
			// This branch runs on every unfrozen frame, so it drops any parent assigned while the
			// enemy is not frozen.
			TurnOnGravity();
			ground.SetActive(false);
			gameObject.transform.SetParent(null);
		}
		// The block repeats every frame until the object is gone; it starts another WaitForDie2
		// each time, and the earliest one destroys the enemy 0.5 seconds after Die2 was first
		// seen.
		if (EnemyState.Die2)
		{
			gameObject.layer = 0;
			if (!checkDie2)
			{
				checkDie2 = true;
				// Die2 pays double the current PointDemEnemy, then doubles it below, so
				// successive Die2 deaths pay more each time: with 10 the payouts are 20, 40, 80.
				// checkDie2 keeps this to once per enemy, although this block runs every frame.
				PersistentSingleton<GameManager>.Instance.AddPoints(PersistentSingleton<GameManager>.Instance.PointDemEnemy * 2);
				textPoint.GetComponent<MoveText>().SetText(PersistentSingleton<GameManager>.Instance.PointDemEnemy * 2);
				Vector3 moveTextPosition = new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z);
				GameObject moveText = Instantiate(textPoint, moveTextPosition, Quaternion.identity);
				PersistentSingleton<GameManager>.Instance.demEnemy++;
				PersistentSingleton<GameManager>.Instance.PointDemEnemy *= 2;
			}
			gameObject.tag = "Untagged";
			// Squashes the enemy to 30 percent height as the flattened look of a stomp death.
			transform.localScale = new Vector3(1f, 0.3f, 1f);
			aiSimpleWalk.SetSpeedRun(0);
			stompable.setTeen(false);
			StartCoroutine("WaitForDie2");
			// Clears the controller's side and top collision flags every frame while the squashed
			// body waits to be destroyed.
			_controller.State.IsCollidingAbove = false;
			_controller.State.IsCollidingRight = false;
			_controller.State.IsCollidingLeft = false;
		}
	}
	#endregion
	IEnumerator WaitForHeath()
	{
		yield return new WaitForSeconds(0.5f);
		check = true;
	}
	IEnumerator WaitForDie2()
	{
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
	#region Private Methods
	/// <summary>
	/// The stomp test comes first and may set Die2. Then either every death flag shuts down attack
	/// and idle, or the attack, frozen and idle branches run in that order. The frozen branch
	/// clears Idle before the idle test, so no idle wait can start while the enemy is frozen.
	/// </summary>
	private void Check()
	{
		if (stompable.hit && check)
		{
			check = false;
			StartCoroutine("WaitForHeath");
			EnemyState.Die2 = true;
			if (EnemyStomp != null)
			{
				PersistentSingleton<SoundsManager>.Instance.PlaySound(EnemyStomp, transform.position);
			}
		}
		if (EnemyState.Die1 || EnemyState.Die2 || EnemyState.DieBurn)
		{
			stompable.setTeen(false);

			EnemyState.Attack = false;
			EnemyState.Idle = false;
		}
		else
		{
			// One cycle with timeIdle 3: Idle starts WaitForIdle; after 3 seconds Attack is set, a
			// shot is fired and WaitForAttack runs; 1 second later Idle returns. That gives one
			// shot about every 4 seconds.
			if (EnemyState.Attack && !checkAttack && !EnemyState.Frozen && !stompable.hit && !coFire)
			{

				checkAttack = true;
				// Clearing checkIdle here lets the Idle that WaitForAttack sets start a fresh idle
				// wait.
				checkIdle = false;
				coFire = true;
				Invoke("Fire", 0);
				StartCoroutine("WaitForAttack");
			}

			if (EnemyState.Frozen)
			{
				Debug.Log("Frozen");
				stompable.setTeen(false);

				EnemyState.Idle = false;
				EnemyState.Attack = false;
				// checkIce limits each freeze to one ice cube and one six-second timer, even
				// though this branch runs every frozen frame.
				if (!checkIce)
				{
					Debug.Log("Ice");
					Invoke("Ice", 0);
					checkIce = true;
					StartCoroutine("WaitForFrozen");
				}
			}

			if (EnemyState.Idle && !checkIdle && !stompable.hit)
			{

				EnemyState.Frozen = false;
				// checkAttack is cleared so the Attack set later by WaitForIdle can fire again.
				checkIdle = true;
				EnemyState.Attack = false;
				checkAttack = false;
				StartCoroutine("WaitForIdle");
			}
		}
	}
	/// <summary>
	/// The FireE08 copy is spawned at the enemy, then moved 0.87 times localScale.x toward the side
	/// opposite the scale sign. With scale.x 1 and x 4, it ends at x 3.13. GoesRightInitially is
	/// copied only when true; otherwise the prefab's own value stays.
	/// </summary>
	private void Fire()
	{
		Vector3 firePosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		GameObject clone = Instantiate(FireE08, firePosition, Quaternion.identity);
		if (aiSimpleWalk.GoesRightInitially)
		{
			clone.GetComponent<AISimpleWalk>().GoesRightInitially = true;
		}
		clone.transform.position = new Vector3(transform.position.x - transform.localScale.x * 0.87f, transform.position.y, transform.position.z);

	}
	/// <summary>
	/// The thaw undoes the freeze after six seconds and resets checkIce, checkIdle and checkParent,
	/// so the next Check restarts the idle cycle and a later freeze spawns a new cube.
	/// </summary>
	private IEnumerator WaitForFrozen()
	{
		yield return new WaitForSeconds(6);
		EnemyState.Frozen = false;
		Destroy(cloneIce);
		stompable.setTeen(true);
		checkIce = false;
		EnemyState.Idle = true;
		gameObject.transform.SetParent(null);
		checkIdle = false;
		checkParent = false;
	}
	private IEnumerator WaitForAttack()
	{
		yield return new WaitForSeconds(1);
		EnemyState.Attack = false;
		EnemyState.Idle = true;
		coFire = false;

	}
	private IEnumerator WaitForIdle()
	{
		yield return new WaitForSeconds(timeIdle);
		EnemyState.Attack = true;
		EnemyState.Idle = false;

	}
	/// <summary>
	/// The ice cube is made a child of the enemy, 0.4 units up and 0.03 times localScale.x
	/// sideways, so it follows the enemy until WaitForFrozen destroys it.
	/// </summary>
	public void Ice()
	{
		Vector3 spawnPosition = transform.position;
		cloneIce = Instantiate(CubeIce, spawnPosition, Quaternion.identity);
		Vector3 VectorIce = new Vector3(transform.position.x + transform.localScale.x * 0.03f, transform.position.y + 0.4f, transform.position.z);
		cloneIce.transform.SetParent(this.transform);
		cloneIce.transform.position = VectorIce;
	}
	#endregion

	/// <summary>
	/// Both objects must still be tagged Enemy, so a dying enemy that has become Untagged is
	/// ignored. Each known enemy type is tested in turn, and each has its own list of dangerous
	/// states. If the other enemy is in one of them, this enemy dies with a hit effect; if not,
	/// side contact reported by stompable makes the walker turn around.
	/// </summary>
	public void OnTriggerEnter2D(Collider2D collider2D)
	{
		if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy")
		{
			gameObj = collider2D.gameObject;
			if (gameObj.GetComponent<Enemy1>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<Enemy1>().EnemyState.RunFast || gameObj.GetComponent<Enemy1>().EnemyState.RunReady || gameObj.GetComponent<Enemy1>().EnemyState.Spin || (gameObj.GetComponent<Enemy1>().EnemyState.Frozen && gameObj.GetComponent<Enemy1>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					// If both hitLeft and hitRight are set, the second assignment wins and
					// direction ends at -1.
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
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			if (gameObj.GetComponent<EnemyE03IdleBullet>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.RunFast || gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.RunReady || gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.Spin || (gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE03IdleBullet>().FrozenHold))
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
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			// EnemyE00 is dangerous while running or when frozen and held, but not while spinning.
			if (gameObj.GetComponent<EnemyE00>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<EnemyE00>().EnemyState.RunFast || gameObj.GetComponent<EnemyE00>().EnemyState.RunReady || (gameObj.GetComponent<EnemyE00>().EnemyState.Frozen && gameObj.GetComponent<EnemyE00>().FrozenHold))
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
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			// The EnemyE01 and EnemyE16 types count only spinning, or being frozen and held, as
			// dangerous.
			if (gameObj.GetComponent<EnemyE01>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<EnemyE01>().EnemyState.Spin || (gameObj.GetComponent<EnemyE01>().EnemyState.Frozen && gameObj.GetComponent<EnemyE01>().FrozenHold))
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
				if (gameObj.GetComponent<EnemyE01IdleBullet>().EnemyState.Spin || (gameObj.GetComponent<EnemyE01IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE01IdleBullet>().FrozenHold))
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
				if (gameObj.GetComponent<EnemyE16>().EnemyState.Spin || (gameObj.GetComponent<EnemyE16>().EnemyState.Frozen && gameObj.GetComponent<EnemyE16>().FrozenHold))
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
				if (gameObj.GetComponent<EnemyE16IdleBullet>().EnemyState.Spin || (gameObj.GetComponent<EnemyE16IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE16>().FrozenHold))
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
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			// From here on, each type is dangerous only when it is frozen and held.
			if (gameObj.GetComponent<EnemyE02>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<EnemyE02>().EnemyState.Frozen && gameObj.GetComponent<EnemyE02>().FrozenHold)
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
						direction = 1;
					}
					if (stompable.hitRight)
					{
						direction = -1;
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
				if (gameObj.GetComponent<EnemyE04>().EnemyState.Frozen && gameObj.GetComponent<EnemyE04>().FrozenHold)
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
				if (gameObj.GetComponent<EnemyE07>().EnemyState.Frozen && gameObj.GetComponent<EnemyE07>().FrozenHold)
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
				// The FrozenHold value is read from an EnemyE07 component. The same reasoning as
				// for EnemyE16IdleBullet applies.
				if (gameObj.GetComponent<EnemyE07B>().EnemyState.Frozen && gameObj.GetComponent<EnemyE07>().FrozenHold)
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
						direction = 1;
					}
					if (stompable.hitRight)
					{
						direction = -1;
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
				if (gameObj.GetComponent<EnemyE11>().EnemyState.Frozen && gameObj.GetComponent<EnemyE11>().FrozenHold)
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
						direction = 1;
					}
					if (stompable.hitRight)
					{
						direction = -1;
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
				if (gameObj.GetComponent<EnemyE13>().EnemyState.Frozen && gameObj.GetComponent<EnemyE13>().FrozenHold)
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
				if (gameObj.GetComponent<EnemyE14>().EnemyState.Frozen && gameObj.GetComponent<EnemyE14>().FrozenHold)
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
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
			if (gameObj.GetComponent<EnemyE15>() != null && collider2D.tag == "Enemy")
			{
				if (gameObj.GetComponent<EnemyE15>().EnemyState.Frozen && gameObj.GetComponent<EnemyE15>().FrozenHold)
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
				else
				{
					if (stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
				}
			}
		}
		// The projectile is expected to carry a ProjectileB. A Fire projectile kills the enemy. An
		// Ice projectile freezes it only when it is not already frozen, so a second Ice hit does
		// not restart the freeze.
		if (collider2D.tag == "ProjectileMain" && gameObject.tag == "Enemy")
		{

			if (collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire")
			{
				EnemyState.Die1 = true;
			}
			if (collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Ice" && !EnemyState.Frozen)
			{
				EnemyState.Frozen = true;
			}
		}
		if (collider2D.tag == "Kill" && gameObject.tag == "Enemy")
		{
			EnemyState.Die1 = true;
		}
		if (collider2D.tag == "Thung" && gameObject.tag == "Enemy")
		{
			EnemyState.Die2 = true;
		}
		if (collider2D.tag == "Boom" && gameObject.tag == "Enemy")
		{
			EnemyState.Die1 = true;
		}
		// A Disable trigger removes the enemy at once, without points or a death animation.
		if (collider2D.tag == "Disable" && gameObject.tag == "Enemy")
		{
			Destroy(gameObject);
		}
		// Lava is not gated on the Enemy tag, so an enemy that is already dying can still switch
		// to burning.
		if (collider2D.tag == "Lava")
		{
			EnemyState.DieBurn = true;
		}
		if (collider2D.tag == "KillAll" && gameObject.tag == "Enemy")
		{
			EnemyState.Die1 = true;
		}
	}
	/// <summary>
	/// Die repeats every frame while Die1 is set, but checkDie1 pays PointsToAdd only once. The
	/// jump target is x + scale.x * EndValueDie.x and y + EndValueDie.y: from (5, 2) with scale.x
	/// -1 and EndValueDie (2, -5) it is (3, -3). DOJump makes one jump of height HightDie over 2
	/// seconds.
	/// </summary>
	private void Die()
	{
		if (EnemyState.Die1)
		{
			stompable.setTeen(false);
			if (!checkDie1)
			{
				checkDie1 = true;
				PersistentSingleton<GameManager>.Instance.AddPoints(PointsToAdd);
				textPoint.GetComponent<MoveText>().SetText(PointsToAdd);
				Vector3 moveTextPosition = new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z);
				GameObject moveText = Instantiate(textPoint, moveTextPosition, Quaternion.identity);
			}

			gameObject.layer = 0;
			gameObject.tag = "Untagged";
			aiSimpleWalk.AvoidFalling = false;
			EnemyState.Idle = false;
			_controller.CollisionsOff();
			Vector3 endValue = new Vector3(transform.position.x + transform.localScale.x * EndValueDie.x, transform.position.y + EndValueDie.y, 0);
			if (myAnim0 == null || !myAnim0.IsPlaying())
			{
				myAnim0 = transform.DOJump(endValue, HightDie, 1, 2, false);
			}
			// A new WaitForDie starts each frame; the first one destroys the enemy 2 seconds in,
			// the same length as the jump.
			StartCoroutine("WaitForDie");
		}
	}
	private IEnumerator WaitForDie()
	{
		yield return new WaitForSeconds(2f);
		Destroy(gameObject);
	}
	/// <summary>
	/// When both sides hit, the right test runs last, so direction ends at -1; when neither side
	/// hits, direction keeps its last value.
	/// </summary>
	private void RaycastCheckDirection()
	{
		Vector2 raycastOrigin1 = new Vector2(transform.position.x, transform.position.y + 0.15f);
		Vector2 raycastOrigin2 = new Vector2(transform.position.x, transform.position.y + 0.55f);
		rayCheckRight1 = CorgiRayCast(raycastOrigin1, Vector2.right, RayLength, LayerMask, true, Color.yellow);
		rayCheckLeft1 = CorgiRayCast(raycastOrigin1, Vector2.left, RayLength, LayerMask, true, Color.yellow);
		rayCheckRight2 = CorgiRayCast(raycastOrigin2, Vector2.right, RayLength, LayerMask, true, Color.yellow);
		rayCheckLeft2 = CorgiRayCast(raycastOrigin2, Vector2.left, RayLength, LayerMask, true, Color.yellow);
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
	/// Draws the ray with Debug.DrawRay for the Scene view, then returns the first hit on mask
	/// within rayDistance. The returned RaycastHit2D converts to true only when a collider was hit.
	/// </summary>
	public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
	{
		Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
		return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
	}
	public GameObject Hiteffect;
	/// <summary>
	/// The hit effect is spawned 0.2 units above the pivot and destroyed after half a second.
	/// </summary>
	private void HitDie()
	{
		Vector2 effectPoint = new Vector2(transform.position.x, transform.position.y + 0.2f);
		GameObject effectBoom = Instantiate(Hiteffect, effectPoint, Quaternion.identity);
		if (effectBoom != null)
		{
			Destroy(effectBoom, 0.5f);
		}
	}
	public float ThrowForceUp;
	private bool HoldUp;
	/// <summary>
	/// Update calls this every frozen frame while the enemy has no parent. Zeroing both the
	/// Rigidbody2D and the controller gravity and making the body kinematic keeps the frozen enemy
	/// from falling.
	/// </summary>
	private void TurnOffGravity()
	{
		GetComponent<Rigidbody2D>().gravityScale = 0;
		_controller.Gravity = 0f;
		GetComponent<Rigidbody2D>().isKinematic = true;
	}
	/// <summary>
	/// Update calls this every unfrozen frame and restores the controller's gravity to -15.
	/// </summary>
	private void TurnOnGravity()
	{
		GetComponent<Rigidbody2D>().gravityScale = 1;
		_controller.Gravity = -15f;
	}
	public void SetHoldUp(bool value)
	{
		HoldUp = value;
	}
	private bool checkBurn;
	public GameObject FireBurn;
	/// <summary>
	/// Clearing the tag on every burning frame blocks all tag-gated triggers. On the first frame
	/// only, the FireBurn effect is made a child, so it is removed with the enemy, and destruction
	/// is set for 0.5 seconds later. This death path awards no points.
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
				Vector3 burnPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
				GameObject clone = Instantiate(FireBurn, burnPosition, Quaternion.identity);
				clone.transform.SetParent(this.transform);
				Destroy(gameObject, 0.5f);
			}
		}
	}
}
