/*
 * Runs a walking enemy that moves at speed through aiSimpleWalk, with controller gravity zero
 * while alive. It is destroyed outright once it is more than 15 units horizontally or 8 vertically
 * from the player. Trigger hits set flags, and Run turns them into behaviour each frame. Kill or a
 * Fire projectile set checkDie. An Ice projectile freezes it for six seconds, after which it is
 * marked dead. A stomp through StompableBig awards combo points. A ground object is shown only
 * while frozen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FireBodyB01 : MonoBehaviour {
	public LayerMask LayerMask=0;
	private float ranger=10;
	public int PointsToAdd = 50;

	public AISimpleWalk aiSimpleWalk;

	public ControllerEnemy _controller;

	public StompableBig stompable;
	public float speed;

	RaycastHit2D rayRight;
	RaycastHit2D rayLeft;
	RaycastHit2D raydown;

	public float RayLength;
	Transform player;
	public GameObject IceCube;
	public GameObject ground;

	void Start () {
		_controller.Gravity = 0;
		var p = GameObject.FindGameObjectWithTag("Player");
		if (p == null) {
			Debug.LogError("Couldn't find an object with tag 'Player'");
			return;
		}
		player = p.transform;
	}

	void Update () {
		Run ();
		// For example, with the player at x 0 and the enemy at x 16, the gap of 16 exceeds 15 and
		// the enemy is destroyed, even while frozen or dying.
		if (Mathf.Abs (player.transform.position.x - transform.position.x) > 15 || Mathf.Abs (transform.position.y - player.transform.position.y) > 8) {
			Destroy (gameObject);
		}
		if (frozen) {
			ground.SetActive (true);
		} else {
			ground.SetActive (false);
		}
	}
	void Run(){
		
			// The alive branch runs only while not stomped, not dead and not frozen. It keeps the
			// enemy stompable and walking.
			if ((!stompable.hit && !checkDie && !frozen)) {	
				stompable.setTeen (true);			
				aiSimpleWalk.SetSpeedRun (speed);
		} else {

			if (frozen) {
				stompable.setTeen (false);
				aiSimpleWalk.SetSpeedRun (0);
				gameObject.tag = "Untagged";
				gameObject.layer = 0;
				if (!checkfrozen) {
					checkfrozen = true;
					Invoke("Ice",0f);
					StartCoroutine (WaitForFrozen ());
				}
			} else if (checkDie || stompable.hit) {
				// Both death causes let the enemy fall under a controller gravity of -15.
				_controller.Gravity = -15;
				if (checkDie) {
					if (!checkDie1) {
						checkDie1 = true;
						PersistentSingleton<GameManager>.Instance.AddPoints (PointsToAdd);
						textPoint.GetComponent<MoveText> ().SetText (PointsToAdd);
						Vector3 positionHit = new Vector3 (transform.position.x, transform.position.y, transform.position.z);
						Instantiate (textPoint, positionHit, Quaternion.identity);
						gameObject.tag = "Untagged";
						gameObject.layer = 0;
					}
				} else {
					// Stomp scoring doubles the combo value after awarding twice its old value,
					// the same rule as EnemyE18.
					if (stompable.hit && !checkDie2) {
						checkDie2 = true;
						PersistentSingleton<GameManager> .Instance.AddPoints (PersistentSingleton<GameManager>.Instance.PointDemEnemy * 2);
						textPoint.GetComponent<MoveText> ().SetText (PersistentSingleton<GameManager>.Instance.PointDemEnemy * 2);
						Vector3 positionHit = new Vector3(transform.position.x, transform.position.y+0.8f, transform.position.z);
						Instantiate(textPoint, positionHit, Quaternion.identity);
						PersistentSingleton<GameManager> .Instance.demEnemy += 1;
						PersistentSingleton<GameManager>.Instance.PointDemEnemy *= 2;
					}
				}
			}
		}
	}
	GameObject cloneIce;
	void Ice(){
		cloneIce = Instantiate (IceCube, transform.position, Quaternion.identity);
		cloneIce.transform.SetParent (transform);
		cloneIce.transform.position = new Vector3 (transform.position.x, transform.position.y+0.4f, transform.position.z);
	}


	/// <summary>
	/// Thawing does not revive the enemy. Setting checkDie sends the next Run into the death
	/// branch, which awards PointsToAdd once.
	/// </summary>
	IEnumerator WaitForFrozen(){
		yield return new WaitForSeconds(6f);		
		frozen = false;	
		checkDie = true;	
		if (cloneIce != null) {
			Destroy (cloneIce, 0f);
		}
	}

	public GameObject textPoint;
	bool checkDie1;
	bool checkDie2;
	bool checkDie;
	bool frozen;
	bool checkfrozen;
	void OnTriggerEnter2D(Collider2D collider){
		if (collider.tag == "Kill") {
			checkDie = true;
		}
		if (collider.tag == "ProjectileMain") {
			if (collider.gameObject.GetComponent<ProjectileB> ().NameProjectile == "Fire") {
				checkDie = true;
			}
			if (collider.gameObject.GetComponent<ProjectileB> ().NameProjectile == "Ice" && !checkfrozen) {
				frozen = true;
			}
		}
		if (collider.tag == "Kill") {
			checkDie = true;
		}

	}
}
