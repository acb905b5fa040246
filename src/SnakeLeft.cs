/*
 * Drives a patrolling snake enemy that moves back and forth along x between its spawn x and spawn
 * x plus Length, pausing at each end, and that can be frozen in an ice cube or killed on contact.
 * Update rebuilds its behaviour from shared flags every frame. It writes the Rigidbody2D velocity
 * only while startSnake is true, turns at the ends through Invoke and the WaitForSleep coroutine,
 * and hands freezing to Ice and WaitForFrozen. OnTriggerEnter2D only raises flags or spawns the
 * SnakeDie object and schedules destruction. The visibility callbacks switch the component off and
 * on.
 */
using UnityEngine;
using System.Collections;

public class SnakeLeft : MonoBehaviour {
	/// <summary>
	/// Patrol span in world units, measured from posStart toward +x; the far end counts as reached
	/// once x - posStart &gt;= Length.
	/// </summary>
	public float Length;
	public tk2dSpriteAnimator animator;
	GameObject cloneIce;
	public GameObject CubeIce;
	/// <summary>
	/// startCubeIce is the freeze request raised by an Ice projectile; checkIce marks the freeze as
	/// applied, so it runs once until WaitForFrozen clears both.
	/// </summary>
	public bool checkIce,startCubeIce;
	/// <summary>
	/// World x captured in Start; it is the near end of the patrol and the base for both end tests.
	/// </summary>
	public float posStart;
	/// <summary>
	/// startSnake gates movement and the collider; once snakeDie is set, animation changes stop and
	/// further trigger handling is skipped.
	/// </summary>
	public bool snakeDie,startSnake;
	public float VelocityX;
	/// <summary>
	/// Copy of the inspector value of VelocityX; turns only flip its sign, so the speed never
	/// changes.
	/// </summary>
	public float startVelocity;
	public bool Left;
	/// <summary>
	/// Sleep is true for the first second of each end pause; StartRight and StartLeft record which
	/// end was last reached, so each end fires its turn once.
	/// </summary>
	public bool Sleep,StartLeft,StartRight;
	public GameObject SnakeDie;
	public float Rotate;
	public GameObject Mainchar;
	public bool check;
	public bool checkEnemyE00;
	/// <summary>
	/// Offset along world x from the snake to the ice cube placed by Ice.
	/// </summary>
	public float distanceCubeIce;
	void Start () {
		transform.Rotate (0,0,Rotate);
		startVelocity = VelocityX;
		animator = GetComponent<tk2dSpriteAnimator> ();
		posStart = GetComponent<Transform> ().position.x;
		// Requires an object tagged Player, since Update reads Mainchar on its first line.
		Mainchar = GameObject.FindGameObjectWithTag ("Player");
	}
	void Update(){
		// check measures only the x distance to the player, ignoring y; it is read only by the
		// Rotate 90 and -90 stops below.
		if (Mathf.Abs (GetComponent<Transform> ().position.x - Mainchar.transform.position.x) <= 1) {
			check = true;
		} else {
			check = false;
		}
		// Direction is rederived from the sign of VelocityX every frame, so the Left value set at
		// a turn lasts only for the rest of that frame; a VelocityX of zero counts as Left.
		if (VelocityX >= 0) {
			Left = true;
		} else {
			Left = false;
		}
		// The velocity is not written while startSnake is false, and the BoxCollider2D is enabled
		// only while it is true.
		if (startSnake) {
			GetComponent<Rigidbody2D> ().velocity = new Vector2 (VelocityX, 0);
			GetComponent<BoxCollider2D> ().enabled = true;
		} else {
			GetComponent<BoxCollider2D> ().enabled = false;
		}
		// A frozen snake leaves the Enemy layer for as long as checkIce holds.
		if (checkIce) {
			gameObject.layer = LayerMask.NameToLayer ("Default");
		} else {
			gameObject.layer = LayerMask.NameToLayer ("Enemy");
		}
		// Example with posStart 3, Length 4 and startVelocity 2: the snake moves at +2 until x
		// reaches 7 and sleeps there, and 2 s later VelocityRight sets -2; at x 3 or less the next
		// block makes the mirror turn, and VelocityLeft restores +2 after another 2 s.
		if (Left) {
			if (GetComponent<Transform> ().position.x - posStart >= Length) {
				GetComponent<Rigidbody2D> ().Sleep ();
				// The Sleep above holds the snake each frame it sits past the end; the turn, its
				// Invoke and the coroutine start only on the first.
				if (!StartRight) {
					Sleep = true;
					StartRight = true;
					StartLeft = false;
					Left = false;
					// The turn lands at 2 s, while WaitForSleep clears Sleep after 1 s.
					Invoke ("VelocityRight", 2);
					StartCoroutine ("WaitForSleep");
				}
			}
		}
		// Mirror turn at the near end, at any x at or below posStart. It also runs in the same
		// frame as a far-end turn, but its test fails there whenever Length is positive.
		if (!Left) {
			if (posStart - GetComponent<Transform>().position.x >= 0) {
				GetComponent<Rigidbody2D> ().Sleep ();
				if (!StartLeft) {
					Sleep = true;
					StartLeft = true;
					StartRight = false;
					Left = true;
					Invoke ("VelocityLeft", 2);
					StartCoroutine ("WaitForSleep");
				}
			}
		}
		// After a turn, these blocks keep VelocityX at full speed in the direction of travel while
		// the snake is inside the span. Before the first turn StartLeft and StartRight are both
		// false unless set in the inspector, so neither block runs.
		if (Left) {
			if (GetComponent<Transform> ().position.x - posStart < Length && !Sleep && StartLeft) {
				VelocityX = startVelocity;
			}
		}
		if (!Left) {
			if (posStart - GetComponent<Transform>().position.x < 0 && !Sleep && StartRight) {
				VelocityX = -startVelocity;
			}
		}
		// checkIce blocks this block for as long as the ice lasts, and WaitForFrozen clears
		// startCubeIce together with checkIce after 8 s.
		if (startCubeIce && !checkIce) {
			GetComponent<Rigidbody2D> ().Sleep ();
			startSnake = false;
			Ice ();
			checkIce = true;
			StartCoroutine ("WaitForFrozen");
		}
		// Play is requested every frame; once snakeDie is set, neither clip is requested again.
		if (checkIce && !snakeDie) {
			animator.Play ("SnakeFrozen");
		}
		if (!checkIce && !snakeDie) {
			animator.Play ("Snake");
		}
		// These are exact comparisons, so only a Rotate of exactly 90 or -90 takes these branches.
		// For those values, startSnake is forced true every frame while the snake is not frozen.
		// The exception is when the player is within 1 unit in x and the snake stands at the end
		// named in the branch; the snake is then held and Update returns.
		if (Rotate == 90) {
			if (!checkIce) {
				if (check) {
					// Example: with posStart 3 and Length 4, the snake holds when its x is within
					// 0.01 of 7.
					if (Mathf.Abs (GetComponent<Transform> ().position.x - posStart - Length) <= 0.01f) {
						startSnake = false;
						return;
					}
				} 
				startSnake = true;
			}
		}
		if (Rotate == -90) {
			if (!checkIce) {
				if (check) {
					// At -90 the hold happens at the near end instead, for any x at or below
					// posStart.
					if (GetComponent<Transform> ().position.x - posStart  <= 0) {
						startSnake = false;
						return;
					}
				} 
				startSnake = true;
			}
		}
	}
	void OnTriggerEnter2D (Collider2D collider) {
		// A snake already dying spawns no second SnakeDie in the 0.1 s before it goes.
		if (snakeDie) return;
		if (collider.tag == "KillAll") {
			// Every death case spawns SnakeDie with a z rotation of -Rotate, except the held-enemy
			// cases, which use no rotation. Each then schedules destruction after 0.1 s and sets
			// snakeDie. The cases are tested in sequence without returning.
			Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
			Destroy (gameObject, 0.1f);
			snakeDie = true;
		}
		if (collider.gameObject.GetComponent<EnemyE00> () != null) {
			// checkEnemyE00 lets this EnemyE00 case fire at most once per snake.
			if (!checkEnemyE00) {
				if (collider.gameObject.GetComponent<EnemyE00> ().EnemyState.RunFast)  {
					checkEnemyE00 = true;
					Instantiate (SnakeDie, GetComponent<Transform> ().position,Quaternion.Euler (0, 0, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
		}
		if (collider.gameObject.GetComponent<Enemy1> () != null) {
			if (collider.gameObject.GetComponent<Enemy1> ().EnemyState.RunFast)  {
				Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
				Destroy (gameObject, 0.1f);
				snakeDie = true;
			}
		}
		if (collider.gameObject.GetComponent<Enemy1> () != null) {
			if (collider.gameObject.GetComponent<Enemy1> ().EnemyState.Spin) {
				Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
				Destroy (gameObject, 0.1f);
				snakeDie = true;
			}
			if (collider.gameObject.GetComponent<Enemy1> ().EnemyState.Sleep) {
				if (collider.gameObject.GetComponent<Enemy1> ().holding) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position,Quaternion.identity);
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
		}
		if (collider.gameObject.GetComponent<EnemyE01> () != null) {
			if (collider.gameObject.GetComponent<EnemyE01> ().EnemyState.Spin) {
				Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
				Destroy (gameObject, 0.1f);
				snakeDie = true;
			}
			if (collider.gameObject.GetComponent<EnemyE01> ().EnemyState.Sleep) {
				if (collider.gameObject.GetComponent<EnemyE01> ().holding) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position,Quaternion.identity);
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
		}
		if (collider.gameObject.GetComponent<EnemyE16> () != null) {
			if (collider.gameObject.GetComponent<EnemyE16> ().EnemyState.Spin) {
				Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
				Destroy (gameObject, 0.1f);
				snakeDie = true;
			}
		}
		// A Fire projectile kills the snake. An Ice projectile only raises startCubeIce, and
		// Update performs the freeze on its next run. Any collider tagged ProjectileMain must
		// carry a ProjectileB.
		if (collider.tag == "ProjectileMain") {
			if (collider.gameObject.GetComponent<ProjectileB> ().NameProjectile == "Fire") {
				Instantiate (SnakeDie, GetComponent<Transform> ().position,Quaternion.Euler (0, 0, -Rotate));
				Destroy (gameObject, 0.1f);
				snakeDie = true;
			}
			if (collider.gameObject.GetComponent<ProjectileB> ().NameProjectile == "Ice") {
				startCubeIce = true;
			}
		}
		if (collider.tag == "Kill") {
			Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
			Destroy (gameObject, 0.1f);
			snakeDie = true;
		}
		// Contact with any of the listed enemy types in its Frozen state kills the snake; each
		// type is checked on its own.
		if (collider.tag == "Enemy") {
			if (collider.gameObject.GetComponent<Enemy1> () != null) {
				if (collider.gameObject.GetComponent<Enemy1> ().EnemyState.Frozen) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE00> () != null) {
				if (collider.gameObject.GetComponent<EnemyE00> ().EnemyState.Frozen) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE01> () != null) {
				if (collider.gameObject.GetComponent<EnemyE01> ().EnemyState.Frozen) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE02> () != null) {
				if (collider.gameObject.GetComponent<EnemyE02> ().EnemyState.Frozen) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE04> () != null) {
				if (collider.gameObject.GetComponent<EnemyE04> ().EnemyState.Frozen) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE06> () != null) {
				if (collider.gameObject.GetComponent<EnemyE06> ().EnemyState.Frozen) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE07> () != null) {
				if (collider.gameObject.GetComponent<EnemyE07> ().EnemyState.Frozen) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE07B> () != null) {
				if (collider.gameObject.GetComponent<EnemyE07B> ().EnemyState.Frozen) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE10> () != null) {
				if (collider.gameObject.GetComponent<EnemyE10> ().EnemyState.Frozen) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE11> () != null) {
				if (collider.gameObject.GetComponent<EnemyE11> ().EnemyState.Frozen) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE12> () != null) {
				if (collider.gameObject.GetComponent<EnemyE12> ().EnemyState.Frozen) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE15> () != null) {
				if (collider.gameObject.GetComponent<EnemyE15> ().EnemyState.Frozen) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE16> () != null) {
				if (collider.gameObject.GetComponent<EnemyE16> ().EnemyState.Frozen) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE13> () != null) {
				if (collider.gameObject.GetComponent<EnemyE13> ().EnemyState.Frozen) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE14> () != null) {
				if (collider.gameObject.GetComponent<EnemyE14> ().EnemyState.Frozen) {
					Instantiate (SnakeDie, GetComponent<Transform> ().position, Quaternion.Euler (0, 0, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
		}
	}
	public void Ice(){
		// cloneIce keeps the cube so that WaitForFrozen can remove it; the cube's rotation is
		// fixed at 90 about z whatever Rotate is.
		cloneIce = Instantiate (CubeIce, transform.position, Quaternion.Euler (0,0,90));
		Vector3 iceCubePosition = new Vector3 (transform.position.x + distanceCubeIce, transform.position.y, transform.position.z);
		// The cube is parented before its position is set, so the world position is assigned and
		// the cube then follows the snake. Example: a snake at x 5 with distanceCubeIce 0.5 gets a
		// cube at x 5.5 with the snake's y and z.
		cloneIce.transform.SetParent (transform);
		cloneIce.transform.position = iceCubePosition;
	}
	IEnumerator WaitForFrozen() {
		// A coroutine keeps running while the component is disabled offscreen, so the thaw can
		// land while Update is off; its startSnake then takes effect when Update resumes.
		yield return new WaitForSeconds(8);
		DestroyObject(cloneIce);
		checkIce = false; 
		startSnake = true;
		startCubeIce = false;
	}
	IEnumerator WaitForSleep() {
		// Clears Sleep one second into the two-second pause started at each end.
		yield return new WaitForSeconds(1);
		Sleep = false;
	}
	public void VelocityRight(){
		// Called by Invoke 2 s after the far-end stop; it turns motion toward -x.
		VelocityX = -startVelocity;
	}
	public void VelocityLeft(){
		VelocityX = startVelocity;
	}
	public void OnBecameVisible () {
		enabled = true;
		GetComponent<tk2dSpriteAnimator> ().enabled = true;
		GetComponent<tk2dSprite> ().enabled = true;
		// A frozen snake stays still; the thaw restarts it.
		if (!checkIce) {
			startSnake = true;
		}
	}

	/// <summary>
	/// Offscreen snakes stop updating, drawing and moving; OnBecameVisible restores all of it and
	/// restarts the patrol, unless the snake is frozen.
	/// </summary>
	public void OnBecameInvisible () {
		enabled = false;
		GetComponent<tk2dSpriteAnimator> ().enabled = false;
		GetComponent<tk2dSprite> ().enabled = false;
		GetComponent<Rigidbody2D> ().Sleep ();
		startSnake = false;
	}
}
