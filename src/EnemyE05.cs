/*
 * Controls an enemy that hovers near its spawn height and lunges when the player comes within
 * horizontal range. It can also be stomped for points or frozen. Update runs Check every frame.
 * Check scores a stomp first, then halts all behaviour once dead, then applies freezing, idle
 * drift back toward the start height, and the attack kick. Boolean latches keep one-shot actions
 * from repeating every frame. WaitForAttack and WaitForFrozen clear those latches after their
 * delays.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class EnemyE05 : MonoBehaviour
{
	public ControllerEnemy _controller;
	public Stompable2 stompable;
	private bool die1;
	private bool die2;
	private bool frozen;
	public bool idle;
	public bool attack;
	private Transform player;
	private bool checkRandom;
	private Vector2 randomSpeed;
	public float rangerAttack;
	private GameObject cloneIce;
	private bool checkAttack;
	private Vector3 startPos;
	public float speedIdle;
	public GameObject CubeIce; 
	[Header("Choose Velocity")]
	public bool chooseVelocity;
	public Vector2 speed;
	[Header("Random Velocity")]
	public Vector2 MinSpeed;
	public Vector2 MaxSpeed;
	private bool checkIce;
	private bool checkAtt;

	/// <summary>
	/// Starts true so the stomp reward is granted on the first hit frame only.
	/// </summary>
	private bool check=true;

	public AudioClip EnemyStomp;

	public float HightDie;

	public Vector3 EndValueDie;
	Sequence myAnim0;

	void Start()
	{
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		if (go == null) 
		{
			Debug.LogError("Couldn't find an object with tag 'Player'");
			return;
		}
		player = go.transform;

		startPos = transform.position;

		idle = true;

	}
	void Update()
	{
		Check ();
	}
	void Check()
	{
		if(stompable.hit && check)
		{
			check=false;
			StartCoroutine("WaitForHeath");
			// The reward grows with the running enemy count: with demEnemy at 0 it gives 200, at 1
			// it gives 400.
			PersistentSingleton<GameManager>.Instance.AddPoints(200+200*PersistentSingleton<GameManager>.Instance.demEnemy);
			PersistentSingleton<GameManager>.Instance.demEnemy++;
			if (EnemyStomp != null)
			{
				PersistentSingleton<SoundsManager>.Instance.PlaySound(EnemyStomp,transform.position);
			}
		}
		if(stompable.hit)
		{
			die2=true;
		}
		if(die1 || die2)
		{
			attack=false;
			idle=false;
			return;
		}


		if(transform.position.y<-10)
		{
			Destroy(gameObject);
		}

		if(frozen)
		{
			// While frozen, the enemy gets real gravity and collisions and cannot be stomped.
			// checkIce ensures only one ice block and one six-second timer per freeze.
			gameObject.layer=10;
			_controller.CollisionsOn();
			_controller.GetComponent<Rigidbody2D>().gravityScale=1;
			stompable.setTeen(false);
			attack=false;
			idle=false;
			if(!checkIce)
			{
				_controller.SetVerticalForce(0);
				Invoke("Ice",0);
				checkIce=true;
				StartCoroutine("WaitForFrozen");
			}
		}

		if(idle && !frozen)
		{
			_controller.Gravity=0;
			// The range test uses only the horizontal distance; height is ignored.
			if(Mathf.Abs(transform.position.x - player.position.x)<rangerAttack && !checkAtt)
			{
				checkAtt=true;
				idle=false;
				attack=true;
			}
			else if(Mathf.Abs(transform.position.y - startPos.y)>0.5f)
			{
				// Outside a 0.5 band around the start height, a vertical speed of 1 pushes it
				// back. The horizontal sign follows localScale.x, so facing decides direction.
				// Inside the band, velocity is left as it was.
				if(transform.position.y-startPos.y > 0.5f)
				{
					GetComponent<Rigidbody2D>().velocity=new Vector2(-speedIdle*transform.localScale.x,-1);
				}
				else if(startPos.y - transform.position.y > 0.5f)
				{
					GetComponent<Rigidbody2D>().velocity=new Vector2(-speedIdle*transform.localScale.x,1);
				}
			}
		}
		
		if(attack)
		{
			if(!checkAttack)
			{
				checkAttack=true;
				checkAtt=false;
				StartCoroutine("WaitForAttack");
				if(chooseVelocity)
				{
					GetComponent<Rigidbody2D>().velocity=new Vector2(-speed.x*transform.localScale.x,speed.y);
				}
				else
				{
					// checkRandom is never cleared, so the random speed is rolled once and reused
					// on every attack.
					if(!checkRandom)
					{
						checkRandom=true;
						randomSpeed.x=Random.Range(MinSpeed.x,MaxSpeed.x);
						randomSpeed.y=Random.Range(MinSpeed.y,MaxSpeed.y);
					}
					
					GetComponent<Rigidbody2D>().velocity=new Vector2(-randomSpeed.x*transform.localScale.x,randomSpeed.y);
				}
			}
			// The attack ends once the enemy has dropped more than 1 unit below its start height.
			if(startPos.y-transform.position.y>1)
			{
				attack=false;
				idle=true;
			}
		}
	}
	IEnumerator WaitForAttack()
	{
		yield return new WaitForSeconds(2f);
		checkAttack=false;
	}
	IEnumerator WaitForFrozen()
	{
		yield return new WaitForSeconds(6);
		gameObject.tag="Enemy";
		gameObject.layer=12;
		frozen=false;
		idle=true;
		DestroyObject(cloneIce);
		stompable.setTeen(true);
		checkIce=false;
		gameObject.transform.SetParent(null);
	}
	public void Ice()
	{
		Vector3 pos = transform.position;

		cloneIce=Instantiate(CubeIce, pos, Quaternion.identity);
		Vector3 icePosition;
		// The ice is parented to the enemy so it moves with it, and sits 0.75 units above the
		// enemy's pivot.
		icePosition=new Vector3(transform.position.x,transform.position.y+0.75f,transform.position.z);
		cloneIce.transform.SetParent (this.transform);
		cloneIce.transform.position = icePosition;
	}
	IEnumerator WaitForDie()
	{
		yield return new WaitForSeconds(2f);
		Destroy(gameObject);
	}
}
