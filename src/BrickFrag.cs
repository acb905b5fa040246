/*
 * A breakable brick that shatters into four fragments. The check_brickfrag and
 * CheckBrickFragColliderEnemy sensors, and this object's own trigger, call BrickFragJump. The
 * first call plays a sound, spawns the fragment prefabs, throws them in DOTween arcs with spins,
 * and schedules the brick's destruction. It also sets checkBrickfragcollider, which tells the
 * enemy sensors to remove themselves. Each sensor also raises a checkUp flag; Update turns any
 * raised flag into one checkUp spawn and clears all three flags. The visibility callbacks switch
 * the script, its sprite and the sensors on and off together.
 */
using UnityEngine;
using DG.Tweening;


public class BrickFrag : MonoBehaviour {
    public GameObject[] item;
    public Vector3 brickfragEndValue1;
	public Vector3 brickfragEndValue2;
	public Vector3 brickFragRotate1;
	public Vector3 brickFragRotate2;
	public float positionYBrick;
	public GameObject checkUp;
	public check_brickfrag CheckBrickFrag;
	public CheckBrickFragColliderEnemy checkEnemy1;
	public CheckBrickFragColliderEnemy checkEnemy2;
	public Vector3 positionStart;
	public AudioClip Sounds;
	public bool checkBrickfragcollider;
	public bool CheckE00;
	
	private int jumpCalls;
	private Sequence myAnim0,
	                 myAnim1,
	                 myAnim2,
	                 myAnim3;
	Tweener myAnim0Rotate,
	                 myAnim1Rotate,
	                 myAnim2Rotate,
	                 myAnim3Rotate;
	void Start () {
    
		// The starting height sets where the fragments land, 15 units below it. For a brick at y =
		// 4 they land at y = -11.
		positionYBrick = transform.GetComponent<Transform> ().position.y;
		positionStart = transform.GetComponent<Transform> ().position;
	}

void Update () {
		// Update reads all three sensor references without null checks, unlike the visibility
		// callbacks, so each one must be assigned.
		if (CheckBrickFrag.checkUp || checkEnemy1.checkUp || checkEnemy2.checkUp) {
			// The spawn uses the position recorded in Start, not the current one.
			Instantiate (checkUp, positionStart, Quaternion.identity);
			CheckBrickFrag.checkUp = false;
			checkEnemy1.checkUp = false;
			checkEnemy2.checkUp = false;
		}
		
	}
	public void BrickFragJump(){
		// jumpCalls counts calls and only the first one acts, so overlapping triggers from several sensors
		// break the brick once.
		if (jumpCalls == 0) {
			checkBrickfragcollider = true;
			if (Sounds != null) {
				PersistentSingleton<SoundsManager>.Instance.PlaySound (Sounds, transform.position);
			}
			
			// item must hold at least four prefabs; indices 0 to 3 are spawned, each at the
			// brick's x and y with z forced to 0.
			GameObject a = Instantiate (item [0]);
			a.transform.position = new Vector3 (transform.GetComponent<Transform> ().position.x,
				                   transform.GetComponent<Transform> ().position.y, 0);

			// The left pair lands 2.5 units left of the brick. For a brick at (10, 4) that is
			// (7.5, -11). A z target of 1440 with FastBeyond360 gives four full turns over 3 s
			// instead of the shortest rotation.
			brickfragEndValue1 = new Vector3 (transform.position.x - 2.5f, positionYBrick - 15, 0);
			brickFragRotate1 = new Vector3 (0, 0, 1440);
			// A fresh tween field is null, so the first break always starts both tweens for this
			// fragment.
			if (myAnim0 == null || !myAnim0.IsPlaying () || myAnim0Rotate == null || !myAnim0Rotate.IsPlaying ()) {
				myAnim0 = a.transform.DOJump (brickfragEndValue1, 9f, 1, 1.5f);
				myAnim0Rotate = a.transform.DORotate (brickFragRotate1, 3f, RotateMode.FastBeyond360);
			}
			GameObject b = Instantiate (item [1]);
			
			b.transform.position = new Vector3 (transform.GetComponent<Transform> ().position.x,
				transform.GetComponent<Transform> ().position.y, 0);
			
			if (myAnim1 == null || !myAnim1.IsPlaying () || myAnim1Rotate == null || !myAnim1Rotate.IsPlaying ()) {
				// Jump power 7 against 9 for the other left fragment gives the two different arc
				// heights on the same path.
				myAnim1 = b.transform.DOJump (brickfragEndValue1, 7f, 1, 1.5f);
				myAnim1Rotate = b.transform.DORotate (brickFragRotate1, 3f, RotateMode.FastBeyond360);
			}
			// The right pair mirrors the left: +2.5 units and a -1440 spin.
			brickfragEndValue2 = new Vector3 (transform.position.x + 2.5f, positionYBrick - 15, 0);
			brickFragRotate2 = new Vector3 (0, 0, -1440);
			GameObject c = Instantiate (item [2]);
			
			c.transform.position = new Vector3 (transform.GetComponent<Transform> ().position.x,
				transform.GetComponent<Transform> ().position.y, 0);
			
			if (myAnim2 == null || !myAnim2.IsPlaying () || myAnim2Rotate == null || !myAnim2Rotate.IsPlaying ()) {            
				myAnim2 = c.transform.DOJump (brickfragEndValue2, 9f, 1, 1.5f);
				myAnim2Rotate = c.transform.DORotate (brickFragRotate2, 3f, RotateMode.FastBeyond360);
			}

			GameObject d = Instantiate (item [3]);
			
            d.transform.position = new Vector3 (transform.GetComponent<Transform> ().position.x,
                                                   transform.GetComponent<Transform> ().position.y, 0);
			if (myAnim3 == null || !myAnim3.IsPlaying () || myAnim3Rotate == null || !myAnim3Rotate.IsPlaying ()) {
				myAnim3 = d.transform.DOJump (brickfragEndValue2, 7f, 1, 1.5f);
				myAnim3Rotate = d.transform.DORotate (brickFragRotate2, 3f, RotateMode.FastBeyond360);
			}
			// CheckE00 picks the destroy delay: 0.01 s when set, 0.1 s otherwise. The fragments
			// are separate objects, so they keep flying after the brick is gone.
			if(CheckE00){
				Destroy (this.gameObject, (float) 0.01);
			}
			else {
				Destroy (this.gameObject, 0.1f);
			}
		}
		// Every call is counted, including the ones ignored above.
		jumpCalls++;
	}
	 
	void OnTriggerEnter2D(Collider2D collider) {
		if (collider.tag == "Boom") {
			CheckE00 = true;
			BrickFragJump();
		}
		if (collider.tag == "Kill") {
			CheckE00 = true;
			BrickFragJump();
		}
		// Here the flag is set after the call, so this break uses whatever CheckE00 held
		// beforehand.
		if (collider.tag == "BomBoss") {
            BrickFragJump();
			CheckE00 = true;
		}
	}
	/// <summary>
	/// Coming on screen re-enables the script, its sprite and each assigned sensor; going off
	/// screen switches them off, which stops the Update polling.
	/// </summary>
	public void OnBecameVisible(){
		enabled = true;
		GetComponent<tk2dSprite>().enabled = true;
		if (CheckBrickFrag != null) {
			CheckBrickFrag.enabled = true;
		}
		if (checkEnemy1 != null) {
			checkEnemy1.enabled = true;
		}
		if (checkEnemy2 != null) {
			checkEnemy2.enabled = true;
		}
	}
	public void OnBecameInvisible(){
		enabled = false;
		GetComponent<tk2dSprite>().enabled = false;
		if (CheckBrickFrag != null) {
			CheckBrickFrag.enabled = false;
		}
		if (checkEnemy1 != null) {
			checkEnemy1.enabled = false;
		}
		if (checkEnemy2 != null) {
			checkEnemy2.enabled = false;
		}
	}

}
