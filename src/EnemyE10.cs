/*
 * Drives a Unity enemy that alternates between idling and firing a projectile, can be frozen,
 * carried and thrown, and dies by a knock-off jump, a squash, or burning. Each Update casts side
 * rays to choose the death-jump direction, runs Check to advance the idle/attack/frozen cycle
 * through timed coroutines, then applies whichever death flags triggers or stomps have set. Flags
 * live in an EnemyE10State instance, while private check* booleans latch one-shot work so that
 * polling every frame starts each coroutine, spawn or score award once. FixedUpdate carries out
 * throws requested from outside through SetHold and SetHoldUp.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class EnemyE10 : MonoBehaviour {
	
	/// the score value of this enemy
	public int PointsToAdd=50;
	
	/// <summary>
	/// Walker whose Flip is called on harmless side contact and whose fall avoidance, player-range
	/// check and run speed are switched off when frozen or dying.
	/// </summary>
	public AISimpleWalk aiSimpleWalk;
	
	/// <summary>
	/// Character controller used for the grounded test, added or set forces, gravity, and turning
	/// collisions off on the knock-off death.
	/// </summary>
	public ControllerEnemy _controller;
	
	/// <summary>
	/// Assigned only in Start, after a Player-tagged object has been found.
	/// </summary>
	public EnemyE10State EnemyState { get; protected set; }		
	
	/// <summary>
	/// Its hit, hitLeft and hitRight flags report stomps and side contacts; setTeen turns that
	/// detection on or off and is switched off while frozen or dead.
	/// </summary>
	public Stompable2 stompable;
	
	public GameObject FireE10;
	
	/// <summary>
	/// Only its localScale.x is read, as the facing sign when a throw starts.
	/// </summary>
	private Transform player;
	
	/// <summary>
	/// attack and idle are copied from the state each Update, so they only mirror the cycle and
	/// writing them changes nothing here.
	/// </summary>
	public bool attack;
	public bool idle;
	
	/// <summary>
	/// Latch that keeps WaitForIdle from being started again every frame while Idle stays true;
	/// cleared when an attack starts or the freeze ends.
	/// </summary>
	private bool checkIdle;
	
	/// <summary>
	/// Stomp latch: true means a stomp may be handled; WaitForHeath re-arms it 0.5 seconds after a
	/// stomp.
	/// </summary>
	private bool check = true;
	//Quản lý ////////////////////////////////////////////////////
	
	//phương thức quản lý hiệu ứng ice
	private GameObject cloneIce;
	public GameObject CubeIce;
	private bool checkIce;
	
	/// <summary>
	/// Enabled while frozen and not parented, and disabled once parented or unfrozen.
	/// </summary>
	public GameObject ground;
	/// <summary>
	/// Set once a frozen enemy has a parent; from then on Update stops re-enabling ground and
	/// turning gravity off, until WaitForFrozen clears it.
	/// </summary>
	private bool checkParent;
	
	/// <summary>
	/// Score-popup prefab; its MoveText gets the points before each clone is made, so the clone
	/// shows that value.
	/// </summary>
	public GameObject textPoint;
	
	/// <summary>
	/// checkDie1, checkDie2 and checkBurn make each death's score award or effect happen once,
	/// although the death methods run every frame.
	/// </summary>
	private bool checkDie1;
	private bool checkDie2;
	
	/// <summary>
	/// While true and the controller is airborne, Update adds ThrowForceX as horizontal force each
	/// frame; cleared on landing.
	/// </summary>
	private bool pushingThrow;
	
	//mặc đinh hướng gameobject
	private float direction=1;
	
	public AudioClip EnemyStomp;
	
	/// <summary>
	/// checkAttack keeps Check out of the attack branch until the next idle; checkAtt stops a
	/// second Fire being scheduled until WaitForAttack ends.
	/// </summary>
	private bool checkAttack;
	private bool checkAtt;
	
	//kiểm tra game object va chạm
	private GameObject gameObj;
	
	/// <summary>
	/// x is multiplied by the player's facing sign into ThrowForceX; y is the vertical force of a
	/// forward throw.
	/// </summary>
	public Vector2 ThrowForce;
	
	private float ThrowForceX;
	
	/// <summary>
	/// Set through SetHold; FixedUpdate consumes it once and clears it.
	/// </summary>
	public bool hold;
	
	/// <summary>
	/// Armed by a throw so that the next grounded FixedUpdate ends it with the knock-off death.
	/// </summary>
	private bool checkHoldDown;
	
	/// <summary>
	/// True from a throw until landing; other EnemyE10 instances read it in OnTriggerEnter2D and
	/// die on contact with this one while it is frozen.
	/// </summary>
	public bool FrozenHold;
	
	/// <summary>
	/// HightDie is the DOJump height and EndValueDie the x/y offset of the knock-off death jump,
	/// with x multiplied by the facing sign.
	/// </summary>
	public float HightDie;
	
	public Vector3 EndValueDie;
	
	/// <summary>
	/// Current death-jump tween; a new one starts only when none is playing.
	/// </summary>
	private Sequence myAnim0;
	
	/// <summary>
	/// Layers the side rays can hit; the default 0 matches no layer.
	/// </summary>
	public LayerMask LayerMask=0;		

	
	private RaycastHit2D rayCheckRight1;
	private RaycastHit2D rayCheckLeft1;
	private RaycastHit2D rayCheckRight2;
	private RaycastHit2D rayCheckLeft2;
	
	/// <summary>
	/// Reach of each of the four side rays.
	/// </summary>
	public float RayLength;
	
	public GameObject Hiteffect;
	
	/// <summary>
	/// Vertical force used instead of ThrowForce.y when HoldUp is set.
	/// </summary>
	public float ThrowForceUp;
	
	/// <summary>
	/// Chooses between the upward throw and the forward throw; set through SetHoldUp.
	/// </summary>
	private bool HoldUp;
	
	private bool checkBurn;
	public GameObject FireBurn;
	
	void Start () {
		// The trigger handler requires the "Enemy" tag on both objects; freezing and death change
		// layer and tag later.
		gameObject.layer = 12;
		gameObject.tag="Enemy";
		
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		// Returning here leaves EnemyState and player unassigned, so a Player-tagged object must
		// exist when this starts.
		if (go == null)
		{
			Debug.LogError("Couldn't find an object with tag 'Player'");
			return;
		}

		player = go.transform;
		
		// Initialize clears every flag; setting Idle afterwards starts the idle/attack cycle in
		// the first Check.
		EnemyState=new EnemyE10State();
		EnemyState.Initialize();
		
		EnemyState.Idle=true;

	}
	
	
	void Update()
	{
		// Keeps pushing a forward throw along while airborne, on top of the impulse given in
		// FixedUpdate.
		if(pushingThrow && !_controller.State.IsGrounded)
		{
			_controller.AddHorizontalForce(ThrowForceX);
		}
		// Removes the enemy once it has fallen below y = -10.
		if(transform.position.y<-10)
		{
			Destroy(gameObject);
		}
		// Order matters: rays set direction and Check may set Die2 before the death methods read
		// those values in this same frame.
		RaycastCheckDirection();
		Check();	
		Die();
		DieBurn();
		Die2();
		
		attack=EnemyState.Attack;
		idle=EnemyState.Idle;
		
		//nếu băng
		if(EnemyState.Frozen)
		{
			// While frozen the enemy sits on layer 10 and cannot be stomped; until it gets a
			// parent, ground is kept on and gravity off so it hangs in place.
			gameObject.layer=10;
			//vô hiệu hóa stompable
			stompable.setTeen(false);
			if(!checkParent)
			{
				
				ground.SetActive(true);
				
				TurnOffGravity();
			}
			// Once something parents it, ground is dropped and the walker's fall and range checks
			// are turned off; nothing in this class turns them back on.
			if(gameObject.transform.parent!=null)
			{
				ground.SetActive(false);
				checkParent=true;
				aiSimpleWalk.AvoidFalling=false;
				aiSimpleWalk.CheckRangerPlayer=false;
			}
			
			
		}
		else
		{
			
			// Layer 12 and stomping are restored only for a living enemy, so a dead one keeps
			// layer 0.
			if(!EnemyState.Die1 && !EnemyState.Die2 && !EnemyState.DieBurn)
			{
				
				stompable.setTeen(true);
				gameObject.layer=12;
				
			}
			//mở trọng lực
			
			TurnOnGravity();
			
			// With TurnOnGravity these run every frame while not frozen, so a parent set while
			// unfrozen is dropped on the next Update.
			ground.SetActive(false);
			
			gameObject.transform.SetParent(null);
			
		}
		// The ice cube is a child of this enemy, so it is removed here once the freeze ends.
		if(!EnemyState.Frozen && cloneIce!=null)
		{
			Destroy(cloneIce);
		}
		
	}
	
	
	
	/// <summary>
	/// Re-arms the stomp latch after half a second, so the stomp branch and its sound run at most
	/// once per 0.5 seconds while stompable.hit stays true.
	/// </summary>
	IEnumerator WaitForHeath()   
    {
        yield return new WaitForSeconds(0.5f);
		check = true;
    }
	
	void Check()
	{
		
		
		// A stomp is handled before the death and freeze checks below.
		if(stompable.hit && check==true)
		{
			
			
			
			check=false;
			StartCoroutine("WaitForHeath");
			
			EnemyState.Die2=true;
			if(EnemyStomp!=null)
			{
				PersistentSingleton<SoundsManager>.Instance.PlaySound(EnemyStomp, transform.position);
			}
			
		}
	
		// Die1 also clears Attack and Idle; the other deaths leave them as they are but still stop
		// the cycle by returning below.
		if(EnemyState.Die1)
		{
			EnemyState.Attack=false;
			EnemyState.Idle=false;
			
			return;
		}
		
		if(EnemyState.Die1 || EnemyState.Die2 || EnemyState.DieBurn)
		{
			return;
		}
		
		//cà rốt tấm công
		if(EnemyState.Attack && !checkAttack && !EnemyState.Frozen)
		{
			// Cycle trace: Idle starts WaitForIdle, which after 4 s sets Attack; this branch then
			// starts WaitForAttack and schedules Fire 0.4 s later, and after 0.9 s WaitForAttack
			// sets Idle again, so a shot comes about every 4.9 s.
			StartCoroutine("WaitForAttack");
			
			
			if(!checkAtt)
			{
				checkAttack=true;
				
				
				checkIdle=false;
				checkAtt=true;
				
				// Fire runs 0.4 s later whatever the state becomes in between, as long as the
				// object still exists.
				Invoke("Fire",0.4f);
				
			}
		}
		
		//nếu bị đóng băng
		if(EnemyState.Frozen)
		{
			//Đóng băng
			
			//vo hieu hóa stompable
			stompable.setTeen(false);
			
			// Cleared every frame while frozen, so a pending WaitForIdle or WaitForAttack that
			// sets them is undone on the next Check.
			EnemyState.Attack=false;
			EnemyState.Idle=false;
			
			// checkIce makes the ice spawn and the 6-second thaw timer happen once per freeze.
			if(!checkIce)
			{
				
				Invoke("Ice",0);
				checkIce=true;
				StartCoroutine("WaitForFrozen");
			}
		}
		
		if(EnemyState.Idle && !checkIdle)
		{
			
			checkAttack=false;
			
			
			checkIdle=true;
			StartCoroutine("WaitForIdle");
		}
		
	}
	
	IEnumerator WaitForIdle()   
    {
		
		yield return new WaitForSeconds(4);//Idle de di chuyen
		EnemyState.Idle=false;
		EnemyState.Attack=true;
		
    }
	
	IEnumerator WaitForAttack()   
    {
		
		yield return new WaitForSeconds(0.9f);
		EnemyState.Attack=false;
		EnemyState.Idle=true;
		
		
		
		checkAtt=false;
    }
	
	
	IEnumerator WaitForFrozen()   
    {
        yield return new WaitForSeconds(6);//Thời gian bị đóng băng
		// Thawing restores the tag, restarts the cycle with Idle and clears every latch the freeze
		// or cycle left set.
		EnemyState.Frozen=false;
		
		gameObject.tag="Enemy";
		
		EnemyState.Idle=true;
		DestroyObject(cloneIce);//phá hủy hiệu ứng ice
		checkIdle=false;
		
		checkAtt=false;
		checkAttack=false;
		
		stompable.setTeen(true);
		checkIce=false;
		checkParent=false;
    }
	
	public void Fire()
	{
		Vector2 instantiationEffect;
		
		// The shot appears 1.55 units above the pivot.
		instantiationEffect=new Vector2(transform.position.x,transform.position.y+1.55f);
			
			
		
		var projectile = Instantiate(FireE10,instantiationEffect, Quaternion.identity);
		// The projectile prefab must carry a FireE10 component; its SetTimeDestroy gets 2.
		projectile.GetComponent<FireE10>().SetTimeDestroy(2);
	}
	
	public void OnTriggerEnter2D(Collider2D collider2D)
	{
		// Both objects must be tagged "Enemy", so a dead, untagged enemy skips this whole block.
		if(collider2D.tag=="Enemy" && gameObject.tag=="Enemy")
		{
			//kiểm tra xem va chạm với object nào và nó đang ở trạng thái gì
			gameObj = collider2D.gameObject;
			
			//X1
			if(gameObj.GetComponent<Enemy1>()!=null && collider2D.tag=="Enemy")
			{
				// Pattern repeated for each enemy type below: if the other is in one of the listed
				// states, or frozen with FrozenHold set, this enemy takes the knock-off death and
				// a hit effect; otherwise a side contact makes it turn around. Enemy1 and
				// EnemyE03IdleBullet list RunFast, RunReady and Spin, EnemyE00 RunFast and
				// RunReady, the E01 and E16 types Spin, and the rest only the frozen case.
				if(gameObj.GetComponent<Enemy1>().EnemyState.RunFast 
					|| gameObj.GetComponent<Enemy1>().EnemyState.RunReady 
					||gameObj.GetComponent<Enemy1>().EnemyState.Spin 
					|| 
					(gameObj.GetComponent<Enemy1>().EnemyState.Frozen && gameObj.GetComponent<Enemy1>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					// The contact side sets the death-jump direction: hitLeft gives +1 and
					// hitRight -1, and if both are set -1 wins because it is tested last.
					if(stompable.hitLeft)
					{
						direction =1;
						Debug.Log("left");
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
			if(gameObj.GetComponent<EnemyE03IdleBullet>()!=null && collider2D.tag=="Enemy")
			{
				if(gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.RunFast 
					|| gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.RunReady 
					||gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.Spin 
					|| 
					(gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE03IdleBullet>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
						Debug.Log("left");
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
			//X2
			if(gameObj.GetComponent<EnemyE00>()!=null && collider2D.tag=="Enemy")
			{
				if(gameObj.GetComponent<EnemyE00>().EnemyState.RunFast 
					|| gameObj.GetComponent<EnemyE00>().EnemyState.RunReady 
					|| 
					(gameObj.GetComponent<EnemyE00>().EnemyState.Frozen && gameObj.GetComponent<EnemyE00>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
						Debug.Log("left");
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
			
			if(gameObj.GetComponent<EnemyE01>()!=null && collider2D.tag=="Enemy")
			{
				if(gameObj.GetComponent<EnemyE01>().EnemyState.Spin 
					|| 
					(gameObj.GetComponent<EnemyE01>().EnemyState.Frozen && gameObj.GetComponent<EnemyE01>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
						Debug.Log("left");
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
			if(gameObj.GetComponent<EnemyE01IdleBullet>()!=null && collider2D.tag=="Enemy")
			{
				if(gameObj.GetComponent<EnemyE01IdleBullet>().EnemyState.Spin ||
				(gameObj.GetComponent<EnemyE01IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE01IdleBullet>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
						Debug.Log("left");
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
			if(gameObj.GetComponent<EnemyE16>()!=null && collider2D.tag=="Enemy")
			{
				if(gameObj.GetComponent<EnemyE16>().EnemyState.Spin || (gameObj.GetComponent<EnemyE16>().EnemyState.Frozen && gameObj.GetComponent<EnemyE16>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
			if(gameObj.GetComponent<EnemyE16IdleBullet>()!=null && collider2D.tag=="Enemy")
			{
				if(gameObj.GetComponent<EnemyE16IdleBullet>().EnemyState.Spin || (gameObj.GetComponent<EnemyE16IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE16>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
			
			//X3
			if(gameObj.GetComponent<EnemyE02>()!=null && collider2D.tag=="Enemy")
			{
				
				
				if((gameObj.GetComponent<EnemyE02>().EnemyState.Frozen && gameObj.GetComponent<EnemyE02>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
			if(gameObj.GetComponent<EnemyE02IdleBullet>()!=null && collider2D.tag=="Enemy")
			{
				
				
				if((gameObj.GetComponent<EnemyE02IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE02IdleBullet>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
			
			if(gameObj.GetComponent<EnemyE04>()!=null && collider2D.tag=="Enemy")
			{
				
				
				if((gameObj.GetComponent<EnemyE04>().EnemyState.Frozen && gameObj.GetComponent<EnemyE04>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
			if(gameObj.GetComponent<EnemyE07>()!=null && collider2D.tag=="Enemy")
			{
				
				
				if((gameObj.GetComponent<EnemyE07>().EnemyState.Frozen && gameObj.GetComponent<EnemyE07>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
			if(gameObj.GetComponent<EnemyE07B>()!=null && collider2D.tag=="Enemy")
			{
				
				
				if((gameObj.GetComponent<EnemyE07B>().EnemyState.Frozen && gameObj.GetComponent<EnemyE07>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
			// Another EnemyE10 kills this one only while that one is frozen with FrozenHold set.
			if(gameObj.GetComponent<EnemyE10>()!=null && collider2D.tag=="Enemy")
			{
				
				
				if((gameObj.GetComponent<EnemyE10>().EnemyState.Frozen && gameObj.GetComponent<EnemyE10>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
			if(gameObj.GetComponent<EnemyE11>()!=null && collider2D.tag=="Enemy")
			{
				
				
				if((gameObj.GetComponent<EnemyE11>().EnemyState.Frozen && gameObj.GetComponent<EnemyE11>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
			if(gameObj.GetComponent<EnemyE12>()!=null && collider2D.tag=="Enemy")
			{
				
				
				if((gameObj.GetComponent<EnemyE12>().EnemyState.Frozen && gameObj.GetComponent<EnemyE12>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
			if(gameObj.GetComponent<EnemyE13>()!=null && collider2D.tag=="Enemy")
			{
				
				
				if((gameObj.GetComponent<EnemyE13>().EnemyState.Frozen && gameObj.GetComponent<EnemyE13>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}

			if(gameObj.GetComponent<EnemyE14>()!=null && collider2D.tag=="Enemy")
			{
				
				
				if((gameObj.GetComponent<EnemyE14>().EnemyState.Frozen && gameObj.GetComponent<EnemyE14>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
			if(gameObj.GetComponent<EnemyE15>()!=null && collider2D.tag=="Enemy")
			{
				
				
				if((gameObj.GetComponent<EnemyE15>().EnemyState.Frozen && gameObj.GetComponent<EnemyE15>().FrozenHold))
				{
					EnemyState.Die1 = true;
					HitDie();
					
					if(stompable.hitLeft)
					{
						direction =1;
					}
					if(stompable.hitRight)
					{
						direction=-1;
					}
				}
				else
				{
					if(stompable.hitLeft || stompable.hitRight)
					{
						aiSimpleWalk.Flip();
					}
					
				}
			}
			
		}
		
		
		//Fire Ice
		if(collider2D.tag=="ProjectileMain" && gameObject.tag=="Enemy")
		{
			// Any "ProjectileMain" collider must carry ProjectileB; "Fire" kills with the jump
			// death, "Ice" freezes.
			if(collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile=="Fire")
			{
				EnemyState.Die1 = true;
				HitDie();
			}
			
			//đóng băng
			if(collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile=="Ice")
			{
				if(!EnemyState.Frozen)
				{
					EnemyState.Frozen = true;
				}
			}
		}
			
		//cho phép nhận sự kiện khi nhân vật va chạm
		if(collider2D.tag=="Kill" && gameObject.tag=="Enemy")
		{
			
			EnemyState.Die1 = true;
			HitDie();
		}
		
		// These two tags check the Enemy tag inside, with the same result as "Kill".
		if(collider2D.tag=="KillAll" || collider2D.tag=="BrickUp")
		{
			
			if(gameObject.tag=="Enemy")
			{
				
				EnemyState.Die1 = true;
				HitDie();
			}
			
			
			
		}
		// A "Thung" contact squashes like a stomp and uses the doubling Die2 score.
		if(collider2D.tag=="Thung" && gameObject.tag=="Enemy")
		{
			
			EnemyState.Die2 = true;
		}
		
		// Same death as Die1 elsewhere, but without the hit effect.
		if(collider2D.tag=="Boom" && gameObject.tag=="Enemy")
		{
			
			EnemyState.Die1=true;
		}
		if(collider2D.tag=="Disable" && gameObject.tag=="Enemy")
		{
			
			// Destroyed at once, with no score.
			Destroy(gameObject);
		}
		// Lava burns the enemy whatever its tag, so even a dead one can switch to DieBurn.
		if(collider2D.tag=="Lava")
		{
			EnemyState.DieBurn=true;
		}
		
	}
	
	/// <summary>
	/// Called by name from Check once per freeze; the cube is made a child first and then moved
	/// 0.75 above the pivot in world space, so it follows the enemy and is removed with it.
	/// </summary>
	public void Ice()
	{
		Vector3 instantiationIce=transform.position;
		cloneIce=Instantiate(CubeIce,instantiationIce, Quaternion.identity);
		
		
		Vector3 instantiationCube;
		
		instantiationCube=new Vector3(transform.position.x,transform.position.y+0.75f,transform.position.z);
		
		cloneIce.transform.SetParent(transform);
		//thiết lập vị trí hiệu ứng cube ice trong không gian với điểm cần đến
		cloneIce.transform.position=instantiationCube;
		
	}
	
	/// <summary>
	/// Throw handling runs in the physics step; hold is set by SetHold and acts once per request.
	/// </summary>
	void FixedUpdate()
	{
		if(hold)
		{
			
			gameObject.transform.SetParent(null);
			
			FrozenHold=true;
			// The player's facing sign drives both the death-jump direction and the throw: with
			// localScale.x = -1 and ThrowForce.x = 5, ThrowForceX is -5 and the impulse is (-500,
			// 100).
			direction=player.transform.localScale.x;
			ThrowForceX=player.transform.localScale.x*ThrowForce.x;
			
			TurnOnGravity();
			
			if(!HoldUp)
			{
				
				// TurnOnGravity does not clear isKinematic, which TurnOffGravity set while frozen,
				// so it is cleared here so the impulse can act on the body.
				GetComponent<Rigidbody2D>().isKinematic=false;
				TurnOnGravity();
				
				
				
				pushingThrow=true;
				Vector2 throwImpulse =new Vector2(ThrowForceX*100,100);
				GetComponent<Rigidbody2D>().AddForce(throwImpulse);
				
			
				_controller.SetVerticalForce(ThrowForce.y);
			}
			else
			{
				// An upward throw gets only a vertical force, with no impulse and no horizontal
				// pushing.
				_controller.SetVerticalForce(ThrowForceUp);
			}
			
			hold=false;
			checkHoldDown=true;
			
			
		}
		// The first grounded physics step after a throw ends it: the freeze is cleared and the
		// thrown enemy takes the jump death.
		if(checkHoldDown && _controller.State.IsGrounded)
		{
			
			pushingThrow=false;
			FrozenHold=false;
			EnemyState.Frozen=false;
			EnemyState.Die1=true;
		}
	}
	
	/// <summary>
	/// Read in the next FixedUpdate; setting false before then cancels the request.
	/// </summary>
	public void SetHold(bool value)
	{
		hold=value;

	}
	//dừng trọng lực
	private void TurnOffGravity()
	{
		// Zero gravity plus a kinematic body keeps a frozen enemy from falling or being moved by
		// physics forces.
		GetComponent<Rigidbody2D>().gravityScale=0;
        _controller.Gravity=0;//không dính vào mặt đất
		GetComponent<Rigidbody2D>().isKinematic=true;

    }

    /// <summary>
    /// Turns back gravity, allowing the character to fall again
    /// </summary>
	//active trọng lực
    private void TurnOnGravity()
	{
		GetComponent<Rigidbody2D>().gravityScale=1;
		// Restores the controller gravity to -15; TurnOffGravity sets it to 0 while frozen.
		_controller.Gravity=-15;
		
    }
	
	
	void Die2()
	{
		if(EnemyState.Die2)
		{
			gameObject.layer = 0;
			
			// Score chain: with PointDemEnemy at 100 this awards and shows 200, then doubles
			// PointDemEnemy to 200, so the next squash gives 400; the counter lives on the shared
			// GameManager.
			if(checkDie2==false)
			{
				checkDie2=true;
				PersistentSingleton<GameManager>.Instance.AddPoints(PersistentSingleton<GameManager>.Instance.PointDemEnemy*2);
				textPoint.GetComponent<MoveText>().SetText(PersistentSingleton<GameManager>.Instance.PointDemEnemy*2);
				
				Vector3 instantiationEffect;
				
				instantiationEffect=new Vector3(transform.position.x,transform.position.y+0.8f,transform.position.z);
				
				var clonEff=Instantiate(textPoint,instantiationEffect, Quaternion.identity);
				
				PersistentSingleton<GameManager>.Instance.demEnemy++;
				PersistentSingleton<GameManager>.Instance.PointDemEnemy*=2;
			}
			
			// Runs each frame while Die2 is set: untags, flattens to 30% height, stops motion and
			// running, and disables stomping.
			gameObject.tag="Untagged";
			
			transform.localScale=new Vector3(1,0.3f,1);
			GetComponent<Rigidbody2D>().velocity=new Vector3(0,0);
			
			aiSimpleWalk.SetSpeedRun(0);
			
			//vo hieu hoa
			stompable.setTeen(false);
			
			// A new WaitForDie2 starts every frame; the first one destroys the object one second
			// after the squash.
			StartCoroutine("WaitForDie2");
		}
	}
	
	IEnumerator WaitForDie2()   
    {
        yield return new WaitForSeconds(1);
		Destroy(gameObject);
    }
	
	void Die()
	{
		// Die1 death: scores PointsToAdd once, then turns collisions off and plays a 2 s DOJump
		// arc, with WaitForDie destroying the object after 2 s.
		if(EnemyState.Die1)
		{
			
			gameObject.layer = 0;
			Vector3 instantiationEffect;
			
			
			if(checkDie1==false)
			{
				checkDie1=true;
				PersistentSingleton<GameManager>.Instance.AddPoints(PointsToAdd);
				
				textPoint.GetComponent<MoveText>().SetText(PointsToAdd);
				
				
				
				instantiationEffect=new Vector3(transform.position.x,transform.position.y+0.8f,transform.position.z);
				
				var clonEff=Instantiate(textPoint,instantiationEffect, Quaternion.identity);
			}
			gameObject.tag="Untagged";
			
			//vo hieu hoa
			stompable.setTeen(false);
			
			aiSimpleWalk.AvoidFalling=false;
			
			EnemyState.Idle=false;
			
			_controller.CollisionsOff();
			
			//y di chuyen
			Vector3 endValue;
			
			// endValue is recomputed each frame but used only when a jump starts; at (3, 1) with
			// direction -1 and EndValueDie (2, 1) the jump ends at (1, 2) with z set to 0.
			endValue=new Vector3(transform.position.x+direction*EndValueDie.x,transform.position.y+EndValueDie.y,0);
			
			// Keeps a new tween from starting every frame while the jump plays.
			if(myAnim0==null || !myAnim0.IsPlaying()){
				myAnim0=transform.DOJump(endValue, HightDie, 1, 2f,false);
			}
			
			StartCoroutine("WaitForDie");
		}
	}
	
	IEnumerator WaitForDie()   
    {
        yield return new WaitForSeconds(2);
		Destroy(gameObject);
    }
	
	/// <summary>
	/// Rays at 0.15 and 0.55 above the pivot look for blockers on each side; a left hit sets
	/// direction 1 and a right hit -1, and when both sides hit the right one wins as it is tested
	/// last. Direction only shapes the death jump and is overwritten when thrown.
	/// </summary>
	void RaycastCheckDirection ()
	{
		Vector2 rayOriginPoint;
		
		rayOriginPoint =new Vector2(transform.position.x,transform.position.y+0.15f);
		
		Vector2 rayOriginPoint2;
		
		rayOriginPoint2=new Vector2(transform.position.x,transform.position.y+0.55f);
		
		rayCheckRight1 = CorgiRayCast (rayOriginPoint, Vector2.right, RayLength, LayerMask, true, Color.yellow);
		rayCheckLeft1 = CorgiRayCast (rayOriginPoint, Vector2.left, RayLength, LayerMask, true, Color.yellow);

		rayCheckRight2 = CorgiRayCast (rayOriginPoint2, Vector2.right, RayLength, LayerMask, true, Color.yellow);
		rayCheckLeft2 = CorgiRayCast (rayOriginPoint2, Vector2.left, RayLength, LayerMask, true, Color.yellow);
		
		if(rayCheckLeft1 || rayCheckLeft2)
		{
			direction=1;
			
		}
		if(rayCheckRight1 || rayCheckRight2)
		{
			
			direction=-1;
		}
	}
	
	/// <summary>
	/// Draws the ray in the Scene view and returns the first hit on the mask within the distance;
	/// RaycastHit2D converts to true only when a collider was hit.
	/// </summary>
	static public RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }
	/// <summary>
	/// Spawns the hit effect 0.2 above the pivot and destroys it after half a second.
	/// </summary>
	void HitDie()
	{
		Vector2 hitPosition;
		
		hitPosition=new Vector2(transform.position.x,transform.position.y+0.2f);
		
		var FxHit=Instantiate (Hiteffect, hitPosition, Quaternion.identity);
		
		if(FxHit!=null)
		{
			Destroy(FxHit,0.5f);
		}
	}
	
	/// <summary>
	/// Must be set before a SetHold(true) request is consumed to get the upward throw.
	/// </summary>
	public void SetHoldUp(bool value)
	{
		HoldUp=value;
	}
	
	/// <summary>
	/// Re-enables this script, every child and every Behaviour on the object when its renderer
	/// becomes visible.
	/// </summary>
	public void OnBecameVisible()
	{
		this.enabled = true;
		for (int i = 0; i < gameObject.transform.childCount; i++)
		 {
			GameObject child = gameObject.transform.GetChild(i).gameObject;

			child.SetActive(true);

		}
		
		 foreach (Behaviour b in gameObject.GetComponents<Behaviour>()) {
			b.enabled = true;
		}
	}

	/// <summary>
	/// Off screen, children are deactivated and all Behaviours, this one last, disabled, so Update
	/// stops; coroutines and Invoke calls already running on this script keep going.
	/// </summary>
	public void OnBecameInvisible()
	{
		for (int i = 0; i < gameObject.transform.childCount; i++)
		 {
			GameObject child = gameObject.transform.GetChild(i).gameObject;

			child.SetActive(false);

		}
		
		 foreach (Behaviour b in gameObject.GetComponents<Behaviour>()) {
			b.enabled = false;
		}
		this.enabled = false;
	}
	
	/// <summary>
	/// Lava death: untags and moves to layer 0 each frame; once, a FireBurn effect is parented to
	/// the enemy and the object is destroyed 0.5 s later together with it.
	/// </summary>
	private void DieBurn()
	{
		if(EnemyState.DieBurn)
		{
			gameObject.tag="Untagged";
			
			gameObject.layer = 0;
			
			if(checkBurn==false)
			{
				checkBurn=true;
				
				Vector3 instantiationFlash;

				instantiationFlash=new Vector3(transform.position.x,transform.position.y,transform.position.z);

				var clonFlash=Instantiate(FireBurn,instantiationFlash, Quaternion.identity);
				

				clonFlash.transform.SetParent(transform);
				
				Destroy(gameObject,0.5f);
			}
		}
	}	
	
}

/// <summary>
/// Plain flag set read and written by EnemyE10; several flags can be true at once and each death
/// method reacts to its own.
/// </summary>
public class EnemyE10State
{
    /// <summary>
    /// Clears all six flags; Start calls it before setting Idle.
    /// </summary>
    public virtual void Initialize()
    {
        Die1 = false;
		Die2=false;
		
		Attack=false;
		Frozen=false;
		
		Idle=false;
		
		DieBurn=false;
		
    }
	
	public bool Die1 { get; set; }		
	public bool Die2 { get; set; }	
	public bool Frozen { get; set; }	
	
	public bool Attack { get; set; }		
	public bool Idle { get; set; }
	
	public bool DieBurn { get; set; }
}
