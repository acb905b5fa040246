/*
 * Drives one enemy through a flag-based cycle held in EnemyE08CState: wait timeIdle seconds, fire
 * one projectile, wait a second, then idle again, with freezing, stomps, collision kills and lava
 * overriding that cycle. Update runs Check, Die, DieBurn and the wall raycasts each frame, then
 * copies the flags into inspector fields and applies the frozen or thawed physics setup. Timed
 * transitions live in coroutines that flip flags later, while the check* booleans act as one-shot
 * latches so each spawn, timer or score award starts once per entry. OnTriggerEnter2D only sets
 * flags or destroys outright, and the per-frame methods act on those flags.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class EnemyE08C : MonoBehaviour 
{
	public AISimpleWalk aiSimpleWalk;
	public ControllerEnemy _controller;
	public Stompable2 stompable;
	private Transform player;
	/// <summary>
	/// Latch that blocks a second Fire while WaitForAttack is pending; WaitForAttack clears it.
	/// </summary>
	private  bool coFire;
	public GameObject FireE08;
	/// <summary>
	/// True from the ice block spawn until WaitForFrozen ends, so each freeze gets one block and
	/// one thaw timer.
	/// </summary>
	private bool checkIce;
	private GameObject cloneIce;
	public GameObject CubeIce;
	/// <summary>
	/// Set to 1 after a hit or wall on the left and -1 on the right; both checks run left first, so
	/// the right side wins when both are true.
	/// </summary>
	private float direction;
	/// <summary>
	/// attack, idle and frozen are overwritten from EnemyState every Update, so setting them from
	/// outside does not change the state.
	/// </summary>
	public bool attack;
	public bool idle;
	bool checkAttack;
	bool checkIdle;
	public bool frozen;
	public GameObject ground;
	bool checkFrozen;
	bool checkParent;
	/// <summary>
	/// Starts true so the first stomp counts; cleared on a stomp and restored 0.5 s later by
	/// WaitForHeath.
	/// </summary>
	bool check = true;
	/// <summary>
	/// checkDie1 and checkDie2 make each death path award its points and spawn its score text once.
	/// </summary>
	bool checkDie1;
	bool checkDie2;
	public GameObject textPoint;

	public EnemyE08CState EnemyState { get; protected set; }
	public AudioClip EnemyStomp;

	void Start () 
	{
		// Tag "Enemy" and layer 12 mark a live enemy; death switches to "Untagged" and layer 0 and
		// freezing to layer 10, and every trigger branch but Lava requires the "Enemy" tag, so a
		// dead body ignores further hits.
		gameObject.tag = "Enemy";
		gameObject.layer = 12;
		GameObject playerObject = GameObject.FindGameObjectWithTag ("Player");

		if (playerObject == null) {
			Debug.LogError ("Couldn't find an object with tag 'Player'");
			// Returning here skips creating EnemyState, so the state cycle below never starts.
			return;
		}
		player = playerObject.transform;

		EnemyState = new EnemyE08CState ();
		EnemyState.Initialize ();
		// Starting in Idle makes the first Check start the WaitForIdle timer.
		EnemyState.Idle = true;
		}	

	void Update ()
	{
		// Check runs first so a stomp seen this frame has already set Die2 when the Die2 block at
		// the end of Update runs.
		Check ();
		Die ();
		DieBurn ();
		RaycastCheckDirection ();
		attack = EnemyState.Attack;
		idle = EnemyState.Idle;
		frozen = EnemyState.Frozen;
		// While frozen the body is not stompable, the ground object is switched on and gravity is
		// turned off, so the block hangs where it froze until something takes it as a child.
		if (EnemyState.Frozen) {
			gameObject.layer = 10;
			stompable.setTeen (false);
			if (!checkParent) {
				ground.SetActive (true);
				TurnOffGravity ();
			}
			// Having a parent means something is holding the frozen block; the ground is dropped
			// and walking checks are disabled, and checkParent stops the hang-in-place step from
			// coming back until the thaw.
			if (gameObject.transform.parent != null) {
				ground.SetActive (false);
				checkParent = true;
				aiSimpleWalk.AvoidFalling = false;
				aiSimpleWalk.CheckRangerPlayer = false;
			}
		} else {
			// Layer 12 and stompability come back only outside the death states, so a thaw during
			// a death keeps the body on layer 0.
			if (!EnemyState.Die1 && !EnemyState.Die2 && !EnemyState.DieBurn) {
				gameObject.layer = 12;
				stompable.setTeen (true);
			}
			TurnOnGravity ();
			ground.SetActive (false);
			// Clearing the parent every unfrozen frame releases the body from whatever held it
			// while frozen.
			gameObject.transform.SetParent (null);
		}
		if (EnemyState.Die2) {
			gameObject.layer = 0;
			if(!checkDie2)
			{
				checkDie2 = true;
				// Each stomp kill awards twice PointDemEnemy and then doubles it: with 100 this
				// kill gives 200 and the next stomp kill sees 200 and gives 400.
				PersistentSingleton<GameManager>.Instance.AddPoints(PersistentSingleton<GameManager>.Instance.PointDemEnemy*2);
				textPoint.GetComponent<MoveText>().SetText(PersistentSingleton<GameManager>.Instance.PointDemEnemy*2);
				Vector3 posPointText;
				posPointText = new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z);
				GameObject cloneTextPoint;
				cloneTextPoint = Instantiate(textPoint, posPointText, Quaternion.identity);
				PersistentSingleton<GameManager>.Instance.demEnemy++;
				PersistentSingleton<GameManager>.Instance.PointDemEnemy*=2;
			}		
			tag = "Untagged";
			// Squashes the body to 30% height and stops its walk for the 0.5 s before destruction.
			transform.localScale = new Vector3 (1, 0.3f, 1);
			aiSimpleWalk.SetSpeedRun (0f);
			stompable.setTeen (false);
			// This runs every frame while Die2 holds; the earliest of these 0.5 s timers destroys
			// the object.
			StartCoroutine ("WaitForDie2");
			_controller.State.IsCollidingAbove = false;
			_controller.State.IsCollidingRight = false;
			_controller.State.IsCollidingLeft = false;
		}

}	
	IEnumerator WaitForHeath()
	{
		yield return new WaitForSeconds (0.5f);
		check = true;
	}

	IEnumerator WaitForDie2()
	{
		yield return new WaitForSeconds (0.5f);
		Destroy (gameObject);

	}

	void Check ()
	{
		// A stomp counts only while check is true, giving a 0.5 s window in which stompable.hit
		// cannot start the death twice.
		if (stompable.hit && check == true) {
			check = false;
			StartCoroutine ("WaitForHeath");
			EnemyState.Die2 = true;

			//play an enemy sound
			if (EnemyStomp != null)
			{
				PersistentSingleton<SoundsManager>.Instance.PlaySound(EnemyStomp,transform.position);
			}
		}

		// Once any death flag is set, Attack and Idle are cleared and the method returns, so no
		// shot, freeze or idle timer starts on a dying body.
		if (EnemyState.Die1 || EnemyState.Die2 || EnemyState.DieBurn) {
			stompable.setTeen (false);
			EnemyState.Attack = false;
			EnemyState.Idle = false;
			return;
		} 

		// Fire spawns one projectile and WaitForAttack returns to Idle after 1 s and clears
		// coFire, which stops repeat shots meanwhile.
		if (EnemyState.Attack && !checkAttack && !EnemyState.Frozen && !stompable.hit && !coFire)
		{	
			checkAttack = true;
			checkIdle = false;
			coFire = true;
			Invoke ("Fire", 0f);	
			StartCoroutine ("WaitForAttack");

		}

		// This block must stay before the Idle one: it clears Idle, otherwise the Idle branch
		// would reset Frozen and cancel a fresh freeze.
		if (EnemyState.Frozen) {
			stompable.setTeen (false);
			EnemyState.Idle = false;
			EnemyState.Attack = false;
			if (!checkIce) {				
				Invoke ("Ice", 0f);
				checkIce = true;
				StartCoroutine ("WaitForFrozen");
			}
		}

		// Entering Idle clears the attack latch and starts WaitForIdle, which sets Attack after
		// timeIdle seconds, closing the idle-fire loop.
		if (EnemyState.Idle && !checkIdle && !stompable.hit) {
			EnemyState.Frozen = false;
			checkIdle = true;
			EnemyState.Attack = false;
			checkAttack = false;
			StartCoroutine ("WaitForIdle");
		}

	}

	/// <summary>
	/// Seconds spent idle before each shot.
	/// </summary>
	public float timeIdle = 3f;
	void Fire ()
	{
		Vector3 posClone;
		posClone = new Vector3 (transform.position.x ,transform.position.y,transform.position.z );	
		GameObject cloneFire = Instantiate (FireE08, posClone, Quaternion.identity);
		// The shot starts 0.87 units behind the facing: with localScale.x 1 it appears at x minus
		// 0.87, with -1 at x plus 0.87, lifted by posCloneFire.y.
		cloneFire.transform.position = new Vector3 (transform.position.x - (transform.localScale.x * 0.87f), transform.position.y + posCloneFire.y,transform.position.z);
		// Both branches give the speed SpeedFire.x; only the flip of the shot's walker differs
		// with GoesRightInitially.
		if (aiSimpleWalk.GoesRightInitially) {
			cloneFire.GetComponent<AISimpleWalk> ().Flip ();
			cloneFire.GetComponent<AISimpleWalk> ().SetSpeedRun (SpeedFire.x);
		} else {
			cloneFire.GetComponent<AISimpleWalk> ().SetSpeedRun (SpeedFire.x);
		}
	}

	public Vector2 SpeedFire;
	public Vector3 posCloneFire;
	/// <summary>
	/// Holds the object of the latest enemy collider handled in OnTriggerEnter2D.
	/// </summary>
	GameObject gameObj;


	IEnumerator WaitForFrozen()
	{
		// After 6 s the enemy thaws: the ice block goes, stompability returns and the idle, attack
		// and parent latches reset so the idle-fire cycle restarts from Idle.
		yield return new WaitForSeconds (6f);
		EnemyState.Frozen = false;
		DestroyObject (cloneIce);
		stompable.setTeen (true);
		checkIce = false;
		EnemyState.Idle = true;
		gameObject.transform.SetParent (null);
		checkIdle = false;
		checkAttack = false;
		checkParent = false;
	}

	IEnumerator WaitForAttack()
	{
		// Ends the attack phase one second after a shot and returns the enemy to Idle.
		yield return new WaitForSeconds (1f);
		EnemyState.Attack = false;
		EnemyState.Idle = true;
		coFire = false;
	}

	IEnumerator WaitForIdle()
	{
		// After timeIdle seconds Attack is set, which Check turns into one shot.
		yield return new WaitForSeconds (timeIdle);
		EnemyState.Attack = true;
		EnemyState.Idle = false;
	}
		

	public void Ice ()
	{
		Vector3 posClone;
		posClone = new Vector3 (transform.position.x, transform.position.y, transform.position.z);
		cloneIce = Instantiate (CubeIce, posClone, Quaternion.identity);
		Vector3 vec;
		vec = new Vector3 (transform.position.x + (transform.localScale.x * 0.03f),
			                transform.position.y + 0.4f, transform.position.z);
		// Parenting keeps the ice block on the enemy as it moves; it sits 0.4 above the pivot,
		// shifted 0.03 by the facing.
		cloneIce.transform.SetParent (transform);// khới tạo quay theo enemy
		cloneIce.transform.position = vec;
	}
		
	public void OnTriggerEnter2D (Collider2D collider2D)
	{
		// For each listed enemy type, a dangerous state of the other enemy kills this one with a
		// hit effect and records the hit side, while plain side contact just turns it around.
		// Because && binds tighter than ||, Frozen alone is harmless: it kills only with
		// FrozenHold. EnemyE00 adds RunFast and RunReady without Spin, EnemyE01 and EnemyE16 types
		// count Spin, and types from EnemyE02 on count only a held frozen body.
		if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy") {
			
				gameObj = collider2D.gameObject;
				if (gameObj.GetComponent<Enemy1> () != null && collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<Enemy1> ().EnemyState.RunFast || gameObj.GetComponent<Enemy1> ().EnemyState.RunReady ||
						gameObj.GetComponent<Enemy1> ().EnemyState.Spin ||
						gameObj.GetComponent<Enemy1> ().EnemyState.Frozen && gameObj.GetComponent<Enemy1> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
						if (stompable.hitLeft == true) {
							direction = 1;
							Debug.Log ("left");
						}if(stompable.hitRight == true) {
							direction = -1;
						}} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				}
				if (gameObj.GetComponent<EnemyE03IdleBullet> () != null && collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE03IdleBullet> ().EnemyState.RunFast ||
						gameObj.GetComponent<EnemyE03IdleBullet> ().EnemyState.RunReady ||
						gameObj.GetComponent<EnemyE03IdleBullet> ().EnemyState.Spin ||
						gameObj.GetComponent<EnemyE03IdleBullet> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE03IdleBullet> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
						if (stompable.hitLeft == true) {
							direction = 1;
							Debug.Log ("left");
						}if(stompable.hitRight == true) {
							direction = -1;
						}} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				} if (gameObj.GetComponent<EnemyE00> () != null && collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE00> ().EnemyState.RunFast ||
						gameObj.GetComponent<EnemyE00> ().EnemyState.RunReady ||
						gameObj.GetComponent<EnemyE00> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE00> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
					if (stompable.hitLeft == true) {
						direction = 1;
						Debug.Log ("left");
					}if(stompable.hitRight == true) {
						direction = -1;
					}} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				}if (gameObj.GetComponent<EnemyE01> () != null && collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE01> ().EnemyState.Spin || gameObj.GetComponent<EnemyE01> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE01> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
					if (stompable.hitLeft == true) {
						direction = 1;
						Debug.Log ("left");
					}if(stompable.hitRight == true) {
						direction = -1;
					}} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				} if (gameObj.GetComponent<EnemyE01IdleBullet> () != null && collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE01IdleBullet> ().EnemyState.Spin || gameObj.GetComponent<EnemyE01IdleBullet> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE01IdleBullet> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
					if (stompable.hitLeft == true) {
						direction = 1;
						Debug.Log ("left");
					}if(stompable.hitRight == true) {
						direction = -1;
					}} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				}
				if (gameObj.GetComponent<EnemyE16> () != null && collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE16> ().EnemyState.Spin || 
						gameObj.GetComponent<EnemyE16> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE16> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
						if (stompable.hitLeft == true) {
							direction = 1;
						}	if (stompable.hitRight == true) {
							direction = -1;
						}
					} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				}
				if (gameObj.GetComponent<EnemyE16IdleBullet> () != null && collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE16IdleBullet> ().EnemyState.Spin || 
						gameObj.GetComponent<EnemyE16IdleBullet> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE16> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
						if (stompable.hitLeft == true) {
							direction = 1;
						}	if (stompable.hitRight == true) {
							direction = -1;
						}
					} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				}if (gameObj.GetComponent<EnemyE02> () != null &&  collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE02> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE02> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
						if (stompable.hitLeft == true) {
							direction = 1;
						}
						if(stompable.hitRight == true) {
							direction = -1;
						}

					} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				}if (gameObj.GetComponent<EnemyE02IdleBullet> () != null &&  collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE02IdleBullet> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE02IdleBullet> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
						if (stompable.hitLeft == true) {
							direction = 1;
						}
						if(stompable.hitRight == true) {
							direction = -1;
						}
					} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				} if (gameObj.GetComponent<EnemyE04> () != null &&  collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE04> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE04> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
					if (stompable.hitLeft == true) {
						direction = 1;
					}
					if(stompable.hitRight == true) {
						direction = -1;
					}
					} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				}if (gameObj.GetComponent<EnemyE07> () != null &&  collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE07> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE07> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
					if (stompable.hitLeft == true) {
						direction = 1;
					}
					if(stompable.hitRight == true) {
						direction = -1;
					}
					} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				}if (gameObj.GetComponent<EnemyE07B> () != null &&  collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE07B> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE07> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
					if (stompable.hitLeft == true) {
						direction = 1;
					}
					if(stompable.hitRight == true) {
						direction = -1;
					}
					} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				}if (gameObj.GetComponent<EnemyE10> () != null &&  collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE10> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE10> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
					if (stompable.hitLeft == true) {
						direction = 1;
					}
					if(stompable.hitRight == true) {
						direction = -1;
					}
					} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				}if (gameObj.GetComponent<EnemyE11> () != null &&  collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE11> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE11> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
					if (stompable.hitLeft == true) {
						direction = 1;
					}
					if(stompable.hitRight == true) {
						direction = -1;
					}
					} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				}if (gameObj.GetComponent<EnemyE12> () != null &&  collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE12> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE12> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
					if (stompable.hitLeft == true) {
						direction = 1;
					}
					if(stompable.hitRight == true) {
						direction = -1;
					}
					} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				}if (gameObj.GetComponent<EnemyE13> () != null &&  collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE13> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE13> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
					if (stompable.hitLeft == true) {
						direction = 1;
					}
					if(stompable.hitRight == true) {
						direction = -1;
					}
					} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				}if (gameObj.GetComponent<EnemyE14> () != null &&  collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE14> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE14> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
					if (stompable.hitLeft == true) {
						direction = 1;
					}
					if(stompable.hitRight == true) {
						direction = -1;
					}
					} else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				}if (gameObj.GetComponent<EnemyE15> () != null &&  collider2D.tag == "Enemy") {
					if (gameObj.GetComponent<EnemyE15> ().EnemyState.Frozen && gameObj.GetComponent<EnemyE15> ().FrozenHold) {
						EnemyState.Die1 = true;
						HitDie ();
					if (stompable.hitLeft == true) {
						direction = 1;
					}
					if(stompable.hitRight == true) {
						direction = -1;
					}
				}else if (stompable.hitLeft == true || stompable.hitRight == true) {
						aiSimpleWalk.Flip ();
					}
				}
		}
		// The projectile's NameProjectile chooses the effect: "Fire" starts the jump death and
		// "Ice" freezes a body that is not already frozen.
		if(collider2D.tag == "ProjectileMain" && gameObject.tag == "Enemy") 
		{
			if(collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire")
			{
				EnemyState.Die1 = true;
			}
			if(collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Ice" && !EnemyState.Frozen)
			{
				EnemyState.Frozen = true;
			}
		}
		if (collider2D.tag == "Kill" && gameObject.tag == "Enemy") {
			EnemyState.Die1 = true;
		}
		if (collider2D.tag == "KillAll" && gameObject.tag == "Enemy") {
			EnemyState.Die1 = true;
		}if (collider2D.tag == "Thung" && gameObject.tag == "Enemy") {
			EnemyState.Die2 = true;
		}if (collider2D.tag == "Boom" && gameObject.tag == "Enemy") {
			EnemyState.Die1 = true;
		}if (collider2D.tag == "Disable" && gameObject.tag == "Enemy") {
			// "Disable" removes the enemy at once, with no points and no death animation.
			Destroy (gameObject);
		}		
		// Lava needs no "Enemy" tag, so it burns the body in any state.
		if (collider2D.tag == "Lava") {
			EnemyState.DieBurn = true;
		}

	}



	public float HightDie;
	public Vector3 EndValueDie;
	Sequence myAnim0;
	/// <summary>
	/// Flat award for the jump death, unlike the doubling stomp award.
	/// </summary>
	public int PointsToAdd = 50;
	void Die()
	{
		if (EnemyState.Die1) {
			stompable.setTeen (false);
            Vector3 posPointText;
            GameObject cloneTextPoint;
            if(!checkDie1) {
				checkDie1 = true;
				PersistentSingleton<GameManager>.Instance.AddPoints(PointsToAdd);
				textPoint.GetComponent<MoveText>().SetText(PointsToAdd);
				posPointText = new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z);
				cloneTextPoint = Instantiate(textPoint, posPointText, Quaternion.identity);
			}	
			gameObject.layer = 0;
			gameObject.tag = "Untagged";
			aiSimpleWalk.AvoidFalling = false;
			EnemyState.Idle = false;
			// Turning collisions off lets the body fall through the level during its death jump.
			_controller.CollisionsOff ();
			Vector3 EndValueDie1;
			// The jump target is mirrored by the facing: EndValueDie.x is scaled by localScale.x,
			// so with x = 2 and scale -1 the body lands 2 units to the left.
			EndValueDie1 = new Vector3 (transform.position.x + transform.localScale.x * EndValueDie.x,
				transform.position.y + EndValueDie.y, 0);		
			// Die runs every frame while Die1 holds, and this check keeps those calls from
			// restarting the 2 s jump while it plays.
			if (myAnim0 == null || !myAnim0.IsPlaying ()) {			
				myAnim0 = gameObject.transform.DOJump (EndValueDie1, HightDie, 1, 2f, false);
			}		
			StartCoroutine ("WaitForDie");
		}
			}

	IEnumerator WaitForDie()
	{
		// Matches the 2 s jump length, so the body is removed as its jump ends.
		yield return new WaitForSeconds (2f);
		Destroy (gameObject);
	}

	RaycastHit2D rayCheckRight1;
	RaycastHit2D rayCheckLeft1;
	RaycastHit2D rayCheckRight2;
	RaycastHit2D rayCheckLeft2;
	public float RayLength;
	public LayerMask LayerMask = 0;
	/// <summary>
	/// Casts left and right at two heights, 0.15 and 0.55 above the pivot, over RayLength on
	/// LayerMask; a hit on either ray of a side sets direction, and the right side is checked last
	/// so it wins.
	/// </summary>
	void RaycastCheckDirection()
	{
		Vector2 raycastOrigin1;
		raycastOrigin1 = new Vector2 (transform.position.x, transform.position.y + 0.15f);
		Vector2 raycastOrigin2;
		raycastOrigin2 = new Vector2 (transform.position.x, transform.position.y + 0.55f);
		rayCheckRight1 = CorgiRayCast (raycastOrigin1, Vector2.right, RayLength, LayerMask, true, Color.yellow);
		rayCheckLeft1 = CorgiRayCast (raycastOrigin1, Vector2.left, RayLength, LayerMask, true, Color.yellow);
		rayCheckRight2 = CorgiRayCast (raycastOrigin2, Vector2.right, RayLength, LayerMask, true, Color.yellow);
		rayCheckLeft2 = CorgiRayCast (raycastOrigin2, Vector2.left, RayLength, LayerMask, true, Color.yellow);

		if (rayCheckLeft1 || rayCheckLeft2) {
			direction = 1;
		}
		if (rayCheckRight1 || rayCheckRight2) {
			direction = -1;
		}
	}
		
	/// <summary>
	/// Draws the ray in the Scene view and returns the first hit on mask; a RaycastHit2D counts as
	/// true in a condition only when something was hit.
	/// </summary>
	public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
	{
		Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
		return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
	}

	public GameObject Hiteffect;
	public float ThrowForceUp;

	/// <summary>
	/// Spawns the hit effect 0.2 above the pivot and removes it after 0.5 s.
	/// </summary>
	void HitDie()
	{
		Vector2 posEffect;
		posEffect = new Vector2 (transform.position.x, transform.position.y + 0.2f);
		GameObject cloneAttackEffect;
		cloneAttackEffect = Instantiate (Hiteffect, posEffect, Quaternion.identity);
		if (cloneAttackEffect != null) {
			Destroy (cloneAttackEffect, 0.5f);
		}
	}

	/// <summary>
	/// Gravity is zeroed both on the Rigidbody2D and on the controller, and the body is made
	/// kinematic, so neither physics nor the controller pulls it down.
	/// </summary>
	void TurnOffGravity()
	{
		GetComponent<Rigidbody2D>().gravityScale = 0;
		_controller.Gravity = 0;
		GetComponent<Rigidbody2D> ().isKinematic = true;
	}
	/// <summary>
	/// Restores gravity 1 on the Rigidbody2D and -15 on the controller.
	/// </summary>
	void TurnOnGravity()
	{
		GetComponent<Rigidbody2D>().gravityScale = 1;
		_controller.Gravity = -15;
	}

	bool HoldUp;
	public void SetHoldUp(bool value)
	{
		HoldUp = value;
	}

	bool checkBurn;
	public GameObject FireBurn;
	/// <summary>
	/// The burn death spawns one fire effect as a child so it moves with the body and removes the
	/// enemy after 0.5 s; checkBurn keeps later frames from spawning more.
	/// </summary>
	void DieBurn()
	{
		if (EnemyState.DieBurn) {
			gameObject.tag = "Untagged";
			gameObject.layer = 0;
			if (!checkBurn) {
				checkBurn = true;
				Vector3 posClone;
				posClone = new Vector3 (transform.position.x ,transform.position.y,transform.position.z );	
				GameObject cloneFireBurn = Instantiate (FireBurn, posClone,Quaternion.identity);
				cloneFireBurn.transform.SetParent (transform);
				Destroy (gameObject,0.5f);
			}
		}
	}

}
/// <summary>
/// Plain flag set for the enemy; several flags can be true at once, and the enemy gives the death
/// flags priority through Check's early return.
/// </summary>
public class EnemyE08CState
{
	public bool Idle { get; set; } 
	public bool Frozen { get; set; }
	public bool Attack { get; set; }
	public bool Die1 { get; set; } 
	public bool Die2 { get; set; } 
	public bool DieBurn { get; set; } 

	/// <summary>
	/// Resets every flag to false; the enemy sets Idle right after calling it.
	/// </summary>
	public virtual void Initialize()
	{
		Idle = false;
		Frozen = false;
		Attack = false;
		Die1 = false;
		Die2 = false;
		DieBurn = false;
	}

}
