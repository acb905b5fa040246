/*
 * Drives a snake enemy that rises from a base height and sinks back, spits fire at the player, can
 * be frozen in an ice cube, and dies when it touches certain tags or enemies. Each frame, Update
 * rebuilds its state from the sign of VelocityY, the height above the base and the player's
 * position, then applies velocity, layer, facing and firing. The turns at top and bottom, the fire
 * cooldown and the thaw are put off with Invoke and coroutines, which only change flags or
 * VelocityY. OnTriggerEnter2D supplies the kill and freeze signals, and the visibility callbacks
 * pause the component while it is off screen.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SnakeFire: MonoBehaviour {

	Tweener myAnim;
	/// <summary>
	/// Replaced in Start by the transform of the object tagged Player, so any value set in the
	/// Inspector is not kept, and Start expects such an object to exist.
	/// </summary>
	public Transform MainCharactor;
	tk2dSpriteAnimator animator;
	/// <summary>
	/// World y captured in Start; every height test in Update measures from it, so the snake
	/// travels from this base up to base plus Length.
	/// </summary>
	float positionSnakeStart;
	public GameObject Fire;
	/// <summary>
	/// Horizontal and vertical speed of spawned fire; the four fire methods only change their
	/// signs.
	/// </summary>
	public float speedFireX;
	public float speedFireY;
	/// <summary>
	/// Ice cube attached to the snake, created by Ice and destroyed by WaitForFrozen.
	/// </summary>
	GameObject cloneIce;
	public GameObject CubeIce;
	/// <summary>
	/// True while frozen; it blocks firing, the facing flip and the hiding near the player, and
	/// moves the snake to the Default layer.
	/// </summary>
	public bool checkIce;
	/// <summary>
	/// Set by an Ice projectile hit; the next Update turns it into a freeze.
	/// </summary>
	public bool startCubeIce;
	public bool snakeDie;
	/// <summary>
	/// When true, Update drives the body with VelocityY and enables the collider; when false the
	/// collider is off and velocity is not assigned.
	/// </summary>
	public bool startSnake;
	/// <summary>
	/// Current vertical speed; its sign alone decides Up each frame, so direction really changes
	/// only when VelocityDown or VelocityUp rewrites it.
	/// </summary>
	public float VelocityY;
	/// <summary>
	/// Rise speed, copied from VelocityY in Start; the descent uses its negative.
	/// </summary>
	public float startVelocity;
	public bool Up;
	/// <summary>
	/// True during the first second of each pause at the top or bottom.
	/// </summary>
	public bool Sleep;
	/// <summary>
	/// StartUp and StartDown record which turn is already queued, so each visit to an end of the
	/// travel queues only one Invoke.
	/// </summary>
	public bool StartUp;
	public bool StartDown;
	/// <summary>
	/// Vertical scale kept through every flip of x; only a value of exactly 1 turns on the hiding
	/// near the player.
	/// </summary>
	public float Scale;
	public bool checkPlayer;
	public GameObject SnakeDie;
	/// <summary>
	/// Height above the base at which the rise stops.
	/// </summary>
	public float Length;
	/// <summary>
	/// Fire cooldown gate: cleared by any shot and set again by WaitForCheck after 5 s.
	/// </summary>
	bool check = true;
	/// <summary>
	/// Chooses when firing happens: true fires only when at least 1.5 above the base, false only
	/// within 0.1 of the base.
	/// </summary>
	public bool checkSide;
	/// <summary>
	/// Horizontal range on either side within which the player draws fire.
	/// </summary>
	public float distance;
	public float distanceCubeIce;
	/// <summary>
	/// Lets the running-EnemyE00 kill happen only once.
	/// </summary>
	public bool checkEnemyE00;

	// Use this for initialization
	void Start () {
		transform.localScale = new Vector3(1,Scale,1);
		// Captured before any turn rewrites VelocityY, so it must be positive in the Inspector for
		// the rise to go up.
		startVelocity = VelocityY;

		positionSnakeStart = transform.position.y;
		animator = GetComponent<tk2dSpriteAnimator>();

		GameObject Player = GameObject.FindGameObjectWithTag("Player");
		MainCharactor = Player.transform;
	}
	
	// Update is called once per frame
	void Update () {

		//Chỉ hoạt động khi player nằm trong khoàng cách nhất định
		// Only horizontal distance counts here; the player may be at any height.
		if(Mathf.Abs(transform.GetComponent<Transform>().position.x-MainCharactor.transform.position.x) <= 1)
		{
			checkPlayer = true;	
		}else
		{
			checkPlayer = false;
		}

		// At the top, VelocityY stays positive until VelocityDown runs 2 s later, so Up turns true
		// again the frame after the turn sets it false; StartDown keeps the turn from being queued
		// twice.
		if(VelocityY >= 0)
		{
			Up = true;
		}else
		{
			Up = false;
		}

		// Uses startSnake as the previous frame left it, because the hiding block further down
		// updates it after this point.
		if(startSnake == true)
		{
			GetComponent<Rigidbody2D>().velocity = new Vector2(0,VelocityY);
			GetComponent<BoxCollider2D>().enabled = true;
		}else
		{
			GetComponent<BoxCollider2D>().enabled = false;
		}

		if(Up == true)
		{
			// At the top the body is stopped, again each frame it waits there. The reverse move is
			// queued once, for 2 s, and Sleep is lifted after 1 s.
			if(transform.GetComponent<Transform>().position.y-positionSnakeStart>= Length)
			{
				GetComponent<Rigidbody2D>().Sleep();
				if(StartDown == false)
				{
					Sleep = true;
					StartDown = true;
					StartUp = false;
					// Setting Up false lasts only this frame; the check below finds the snake
					// above the base and does nothing.
					Up = false;
					Invoke("VelocityDown",2f);
					StartCoroutine("WaitForSleep");
				}
			}
		}
		if(Up == false)
		{
			// The bottom is reached at or below the base height, with no margin. As at the top, the
			// turn is queued once.
			if(positionSnakeStart - transform.GetComponent<Transform>().position.y >= 0)
			{
				GetComponent<Rigidbody2D>().Sleep();
				if(StartUp == false)
				{
					Sleep = true;
					StartUp = true;
					StartDown = false;
					Up = true;
					Invoke("VelocityUp",2f);
					StartCoroutine("WaitForSleep");
				}
			}
		}

		// Reapplied every frame, so the layer follows checkIce.
		if(checkIce == true)
		{
			gameObject.layer = LayerMask.NameToLayer("Default");
		}else
		{
			gameObject.layer = LayerMask.NameToLayer("Enemy");
		}

		// Example: with the player 0.5 units away horizontally and the snake 0.005 above its base,
		// startSnake becomes false, so next frame the collider turns off and the snake stays down;
		// once risen it keeps moving. Any other Scale skips this block.
		if(Scale == 1 && checkIce == false)
		{
			if(checkPlayer == true)
			{
				if(transform.GetComponent<Transform>().position.y-positionSnakeStart <= 0.01f)
				{
					startSnake = false;
				}else
				{
					startSnake = true;
				}
			}else
			{
				startSnake = true;
			}
		}

		// Sets the rise speed again only after a bottom turn has set StartUp and the 1 s Sleep has
		// passed; the first rise after Start relies on VelocityY from the Inspector.
		if(Up == true )
		{
			if((transform.GetComponent<Transform>().position.y-positionSnakeStart < Length) && (Sleep == false) && (StartUp == true))
			{
				VelocityY = startVelocity;
			}
		}
		if(Up == false)
		{
			// The same for the descent, using the negative of startVelocity once StartDown is set.
			if((positionSnakeStart-transform.GetComponent<Transform>().position.y < Length ) && (Sleep == false) && (StartDown == true))
			{
				VelocityY = -startVelocity;
			}
		}

		// Runs once per freeze: checkIce makes this block skip until WaitForFrozen clears both
		// flags 8 s later. Clearing startSnake turns the collider off from the next frame.
		if(startCubeIce == true && checkIce == false)
		{
			GetComponent<Rigidbody2D>().Sleep();
			startSnake = false;
			Ice();
			checkIce = true;
			StartCoroutine("WaitForFrozen");
		}

		// Replayed every frame while frozen and alive.
		if(checkIce == true && snakeDie == false)
		{
			animator.Play("SnakeFrozen");
		}

		// Flips x to -1 when the player is level with or to the right of the snake; a frozen snake
		// keeps x at 1.
		if(transform.position.x <= MainCharactor.transform.position.x && checkIce == false)
		{
			transform.localScale = new Vector3 (-1, Scale, 1);
		}else
		{
			transform.localScale = new Vector3 (1, Scale, 1);
		}

		// Example: snake at x 5, y 4, player at x 3, y 1, distance 4: the gap of 2 lies in range
		// and the snake is higher, so it plays SnakeLeftLow and fires down-left, if it is at least
		// 1.5 above its base.
		if(checkSide == true)
		{
			// Only the first matching block fires in each cooldown, since each one clears check;
			// when x and y are both equal, the left-low case wins.
			if((transform.position.x - MainCharactor.transform.position.x >= 0) && (transform.position.x - MainCharactor.transform.position.x <= distance) && (transform.position.y >= MainCharactor.transform.position.y) && (check == true) && checkIce == false)
			{
				if(transform.position.y-positionSnakeStart >= 1.5f)
				{
					animator.Play("SnakeLeftLow");
					// The shot leaves 0.5 s after the animation starts and takes the snake's
					// position at that moment.
					Invoke("snakeFireLeftLow",0.5f);
					check = false;
					StartCoroutine("WaitForCheck");
				}
			}

			if((transform.position.x - MainCharactor.transform.position.x >= 0) && (transform.position.x - MainCharactor.transform.position.x <= distance) && (transform.position.y <= MainCharactor.transform.position.y) && (check == true) && checkIce == false)
			{
				if(transform.position.y-positionSnakeStart >= 1.5f)
				{
					animator.Play("SnakeLeftHigh");
					Invoke("snakeFireLeftHigh",0.5f);
					check = false;
					StartCoroutine("WaitForCheck");
				}
			}

			// The right-side cases reuse the left animations; the x flip set above mirrors them.
			if((transform.position.x - MainCharactor.transform.position.x <= 0) && (transform.position.x - MainCharactor.transform.position.x >= -distance) && (transform.position.y >= MainCharactor.transform.position.y) && (check == true) && checkIce == false)
			{
				if(transform.position.y-positionSnakeStart >= 1.5f)
				{
					animator.Play("SnakeLeftLow");
					Invoke("snakeFireRightLow",0.5f);
					check = false;
					StartCoroutine("WaitForCheck");
				}
			}

			if((transform.position.x - MainCharactor.transform.position.x <= 0) && (transform.position.x - MainCharactor.transform.position.x >= -distance) && (transform.position.y <= MainCharactor.transform.position.y) && (check == true) && checkIce == false)
			{
				if(transform.position.y-positionSnakeStart >= 1.5f)
				{
					animator.Play("SnakeLeftHigh");
					Invoke("snakeFireRightHigh",0.5f);
					check = false;
					StartCoroutine("WaitForCheck");
				}
			}
		}

		if(checkSide == false)
		{
			if((transform.position.x - MainCharactor.transform.position.x >= 0) && (transform.position.x - MainCharactor.transform.position.x <= distance) && (transform.position.y >= MainCharactor.transform.position.y) && (check == true) && checkIce == false)
			{
				// Same four cases as above, but fired only while within 0.1 of the base.
				if(transform.position.y - positionSnakeStart <= 0.1f)
				{
					animator.Play("SnakeLeftLow");
					Invoke("snakeFireLeftLow",0.5f);
					check = false;
					StartCoroutine("WaitForCheck");
				}
			}
			if((transform.position.x - MainCharactor.transform.position.x >= 0) && (transform.position.x - MainCharactor.transform.position.x <= distance) && (transform.position.y <= MainCharactor.transform.position.y) && (check == true) && checkIce == false)
			{
				if(transform.position.y - positionSnakeStart <= 0.1f)
				{
					animator.Play("SnakeLeftHigh");
					Invoke("snakeFireLeftHigh",0.5f);
					check = false;
					StartCoroutine("WaitForCheck");
				}
			}
			if((transform.position.x - MainCharactor.transform.position.x <= 0) && (transform.position.x - MainCharactor.transform.position.x >= -distance) && (transform.position.y >= MainCharactor.transform.position.y) && (check == true) && checkIce == false)
			{
				if(transform.position.y - positionSnakeStart <= 0.1f)
				{
					animator.Play("SnakeLeftLow");
					Invoke("snakeFireRightLow",0.5f);
					check = false;
					StartCoroutine("WaitForCheck");
				}
			}
			if((transform.position.x - MainCharactor.transform.position.x <= 0) && (transform.position.x - MainCharactor.transform.position.x >= -distance) && (transform.position.y <= MainCharactor.transform.position.y) && (check == true) && checkIce == false)
			{
				if(transform.position.y - positionSnakeStart <= 0.1f)
				{
					animator.Play("SnakeLeftHigh");
					Invoke("snakeFireRightHigh",0.5f);
					check = false;
					StartCoroutine("WaitForCheck");
				}
			}
		}
	}

	/// <summary>
	/// Each shot spawns at the snake's x and y with z set to 0; Left gives a negative x speed and
	/// Low a negative y speed.
	/// </summary>
	void snakeFireLeftLow()
	{
		GameObject cloneFire = Instantiate(Fire);
		cloneFire.transform.position = new Vector3(GetComponent<Transform>().position.x,GetComponent<Transform>().position.y,0);
		cloneFire.GetComponent<Rigidbody2D>().velocity = new Vector2(-speedFireX,-speedFireY);
	}

	void snakeFireLeftHigh()
	{
		GameObject cloneFire = Instantiate(Fire);
		cloneFire.transform.position = new Vector3(GetComponent<Transform>().position.x,GetComponent<Transform>().position.y,0);
		cloneFire.GetComponent<Rigidbody2D>().velocity = new Vector2(-speedFireX,speedFireY);
	}

	void snakeFireRightLow()
	{
		GameObject cloneFire = Instantiate(Fire);
		cloneFire.transform.position = new Vector3(GetComponent<Transform>().position.x,GetComponent<Transform>().position.y,0);
		cloneFire.GetComponent<Rigidbody2D>().velocity = new Vector2(speedFireX,-speedFireY);
	}

	void snakeFireRightHigh()
	{
		GameObject cloneFire = Instantiate(Fire);
		cloneFire.transform.position = new Vector3(GetComponent<Transform>().position.x,GetComponent<Transform>().position.y,0);
		cloneFire.GetComponent<Rigidbody2D>().velocity = new Vector2(speedFireX,speedFireY);
	}

	IEnumerator WaitForCheck()  
	{
		yield return new WaitForSeconds(5);
		check = true;
	}
	/// <summary>
	/// Parenting before placing puts the cube distanceCubeIce above the snake in world space and
	/// makes it follow the snake; cloneIce keeps it for WaitForFrozen to destroy.
	/// </summary>
	public void Ice()
	{
		cloneIce = Instantiate(CubeIce, transform.position, Quaternion.identity);
		Vector3 iceCubePosition = new Vector3(transform.position.x,  transform.position.y + distanceCubeIce, transform.position.z);
		cloneIce.transform.parent = transform;
		cloneIce.transform.position = iceCubePosition;
	}

	/// <summary>
	/// After 8 s the snake thaws: movement restarts and startCubeIce is cleared, so a later Ice hit
	/// can freeze it again.
	/// </summary>
	IEnumerator WaitForFrozen()  
	{
		yield return new WaitForSeconds(8);
		DestroyObject(cloneIce);
		checkIce = false;
		startSnake = true;
		startCubeIce = false;
	}
	/// <summary>
	/// Lets the speed updates in Update run again after 1 s; the direction itself changes only at
	/// the 2 s Invoke.
	/// </summary>
	IEnumerator WaitForSleep()  
	{
		yield return new WaitForSeconds(1);
		Sleep = false;
	}

	public void VelocityDown()
	{
		VelocityY = -startVelocity;
	}

	public void VelocityUp()
	{
		VelocityY = startVelocity;
	}

	/// <summary>
	/// Undoes OnBecameInvisible; a frozen snake stays stopped until WaitForFrozen restarts it.
	/// </summary>
	public void OnBecameVisible()
	{
		enabled = true;
		GetComponent<tk2dSpriteAnimator>().enabled = true;
		GetComponent<tk2dSprite>().enabled = true;
		if(checkIce == false)
		{
			startSnake = true;
		}
	}

	/// <summary>
	/// Stops Update, animation and sprite while off screen; a frozen snake's startSnake is left as
	/// it is.
	/// </summary>
	public void OnBecameInvisible()
	{
		enabled = false;
		GetComponent<tk2dSpriteAnimator>().enabled = false;
		GetComponent<tk2dSprite>().enabled = false;
		GetComponent<Rigidbody2D>().Sleep();
		if(checkIce == false)
		{
			startSnake = false;
		}
	}
	void OnTriggerEnter2D(Collider2D collider)
	{
		// Every kill path spawns the death effect, destroys the snake after 0.1 s and sets
		// snakeDie, after which later triggers are ignored.
		if(snakeDie == true) return;
		// KillAll and Kill tags kill the snake outright.
		if(collider.tag == "KillAll")
		{
			Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
			Destroy(gameObject,0.1f);
			snakeDie = true;
		}

		// Projectiles are told apart by ProjectileB.NameProjectile: Fire kills, while Ice only
		// sets startCubeIce, which Update turns into a freeze.
		if(collider.tag == "ProjectileMain")
		{
			if(collider.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire")
			{
				Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
				Destroy(gameObject,0.1f);
				snakeDie = true;
			}
			if(collider.gameObject.GetComponent<ProjectileB>().NameProjectile == "Ice")
			{
				startCubeIce = true;
			}
		}
		if(collider.tag == "Kill")
		{
			Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
			Destroy(gameObject,0.1f);
			snakeDie = true;
		}

		// An Enemy-tagged object kills the snake if it carries one of the listed components in one
		// of these states: running fast (EnemyE00, Enemy1), spinning (Enemy1, EnemyE01, EnemyE16),
		// asleep while held (Enemy1, EnemyE01), or frozen (fifteen checks, Enemy1 through
		// EnemyE14).
		if(collider.tag == "Enemy")
		{
			// checkEnemyE00 is set only by this running kill, so the frozen EnemyE00 check further
			// down still applies.
			if(collider.gameObject.GetComponent<EnemyE00>() != null && checkEnemyE00 == false)
			{
				if(collider.gameObject.GetComponent<EnemyE00>().EnemyState.RunFast == true)
				{
					checkEnemyE00 = true;
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<Enemy1>() != null)
			{
				if(collider.gameObject.GetComponent<Enemy1>().EnemyState.RunFast == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<Enemy1>() != null)
			{
				if(collider.gameObject.GetComponent<Enemy1>().EnemyState.Spin == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
				if(collider.gameObject.GetComponent<Enemy1>().EnemyState.Sleep == true && collider.gameObject.GetComponent<Enemy1>().holding == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<EnemyE01>() != null)
			{
				if(collider.gameObject.GetComponent<EnemyE01>().EnemyState.Spin == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
				if(collider.gameObject.GetComponent<EnemyE01>().EnemyState.Sleep == true && collider.gameObject.GetComponent<EnemyE01>().holding == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<EnemyE16>() != null)
			{
				if(collider.gameObject.GetComponent<EnemyE16>().EnemyState.Spin == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			} 			
			// Frozen checks: a frozen enemy of any listed type that touches the snake kills it.
			if(collider.gameObject.GetComponent<Enemy1>() != null)
			{
				if(collider.gameObject.GetComponent<Enemy1>().EnemyState.Frozen == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<EnemyE00>() != null)
			{
				if(collider.gameObject.GetComponent<EnemyE00>().EnemyState.Frozen == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<EnemyE01>() != null)
			{
				if(collider.gameObject.GetComponent<EnemyE01>().EnemyState.Frozen == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<EnemyE02>() != null)
			{
				if(collider.gameObject.GetComponent<EnemyE02>().EnemyState.Frozen == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<EnemyE04>() != null)
			{
				if(collider.gameObject.GetComponent<EnemyE04>().EnemyState.Frozen == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<EnemyE06>() != null)
			{
				if(collider.gameObject.GetComponent<EnemyE06>().EnemyState.Frozen == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<EnemyE07>() != null)
			{
				if(collider.gameObject.GetComponent<EnemyE07>().EnemyState.Frozen == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<EnemyE07B>() != null)
			{
				if(collider.gameObject.GetComponent<EnemyE07B>().EnemyState.Frozen == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<EnemyE10>() != null)
			{
				if(collider.gameObject.GetComponent<EnemyE10>().EnemyState.Frozen == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<EnemyE11>() != null)
			{
				if(collider.gameObject.GetComponent<EnemyE11>().EnemyState.Frozen == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<EnemyE12>() != null)
			{
				if(collider.gameObject.GetComponent<EnemyE12>().EnemyState.Frozen == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<EnemyE15>() != null)
			{
				if(collider.gameObject.GetComponent<EnemyE15>().EnemyState.Frozen == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<EnemyE16>() != null)
			{
				if(collider.gameObject.GetComponent<EnemyE16>().EnemyState.Frozen == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<EnemyE13>() != null)
			{
				if(collider.gameObject.GetComponent<EnemyE13>().EnemyState.Frozen == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
			if(collider.gameObject.GetComponent<EnemyE14>() != null)
			{
				if(collider.gameObject.GetComponent<EnemyE14>().EnemyState.Frozen == true)
				{
					Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
					Destroy(gameObject,0.1f);
					snakeDie = true;
				}
			}
		}
	}


}
