/*
 * Moves the sprite up and down with a DOTween yoyo tween on a frame-counted timer. Update counts
 * frames and starts a jump whenever the count reaches a multiple of 45 * (timeHold + duringtime *
 * 2). It flips the sprite upside down near the peak and back upright at the start height. A main
 * projectile hit plays Die, pauses the tween, hands the body to physics and destroys it after two
 * seconds. Visibility callbacks switch the script and sprite off while off screen, which pauses
 * the frame counter.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyE17LavaBoy : MonoBehaviour {
	Tweener myAnim;
	public float domovey;
	public int duringtime;
	public bool check;
	public float startPosition;
	public int timeHold;
	public bool pauseJump;
	tk2dSpriteAnimator animator;
	int x;
	int checkTime;
	void Start () {
		animator = GetComponent<tk2dSpriteAnimator> ();
		startPosition = GetComponent<Transform> ().position.y;
		x = 0;
		// Starts five frames short of the period, so the first jump comes about five frames after
		// Start. With timeHold 1 and duringtime 1, the period is 135 and checkTime starts at 130.
		checkTime = 45 * (timeHold + duringtime * 2) - 5;
	}
	void Update () {
		checkTime += 1;
		if (checkTime % (45 * (timeHold + duringtime * 2)) == 0) {
			E17Jump ();
		}
		if (pauseJump) {
			animator.Play ("Die");
			myAnim.Pause ();
			GetComponent<Rigidbody2D> ().isKinematic = false;
			Destroy (gameObject, 2);
		}
        var pos = GetComponent<Transform>().position;
        // Uses a 0.002 tolerance, because the tween may not land exactly on the peak value.
        if (pos.y >= startPosition + domovey - 0.002f)
        {
            check = true;
        }
        if (GetComponent<Transform>().position.y == startPosition)
        {
            check = false;
        }
        if (check) {
			GetComponent<Transform> ().localScale = new Vector2 (1, -1);
		} else
			GetComponent<Transform> ().localScale = new Vector2 (1, 1);
	}
	void OnTriggerEnter2D(Collider2D collider){
		if (collider.tag == "ProjectileMain") {
			pauseJump = true;
		}
	}
	void E17Jump(){
		// A new jump starts only when no tween is running. The two yoyo loops cover the rise and
		// the fall, each taking duringtime seconds.
		if (myAnim == null || !myAnim.IsPlaying ()) {
			myAnim = transform.DOMoveY (transform.position.y + domovey, duringtime)
				.SetDelay (0.05f)
				.SetLoops (2, LoopType.Yoyo)
				.Play ()
				.SetAutoKill ();
		}
	}
    /// <summary>
    /// Raises the became visible event.
    /// </summary>
    public void OnBecameVisible()
    {
        enabled = true;
        GetComponent<tk2dSpriteAnimator>().enabled = true;
        GetComponent<tk2dSprite>().enabled = true;
    }

    /// <summary>
    /// Raises the became invisible event.
    /// </summary>
    public void OnBecameInvisible()
    {
        enabled = false;
        GetComponent<tk2dSpriteAnimator>().enabled = false;
        GetComponent<tk2dSprite>().enabled = false;
    }
}
