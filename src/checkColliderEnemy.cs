/*
 * Enemy-side bump sensor for an item brick. While the brick still has items, an entering enemy can
 * bump the parent up 0.3 units and ask the Brick for its next item. This happens for a
 * fast-running EnemyE00 or Enemy1, or a spinning Enemy1, EnemyE01 or EnemyE16. The item counter x
 * is read from check_brickdisable, and once it equals the Brick's item count the Brick is told to
 * disable itself.
 */
using UnityEngine;
using DG.Tweening;
public class checkColliderEnemy : MonoBehaviour {
	public check_brickdisable checkBrickDisable;
	public float DomoveY;
	public Brick brick;
	Tweener myAnim;
	public bool checkUp;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnTriggerEnter2D(Collider2D collider){
		// x <= Length - 1 means x is still a valid item index. With an empty item array the test
		// is 0 <= -1, which is false, so nothing spawns.
		if (collider.tag.Contains ("Enemy") && checkBrickDisable.x <= brick.item.Length-1) {
			if (collider.gameObject.GetComponent<EnemyE00>() != null) {
				if (collider.gameObject.GetComponent<EnemyE00>().EnemyState.RunFast) {
					
					// The bump is skipped while the previous bump tween is still playing, but the
					// item request below still runs.
					if (myAnim == null || !myAnim.IsPlaying())
						myAnim = transform.parent.DOMoveY (transform.parent.position.y + 0.3f, 0.1f).SetLoops(2, LoopType.Yoyo).SetDelay(0.05f).SetAutoKill().Play();
					brick.InstantiateIem ();
				}
			}
			if (collider.gameObject.GetComponent<Enemy1>() != null) {
				if (collider.gameObject.GetComponent<Enemy1>().EnemyState.RunFast) {
					
					if (myAnim == null || !myAnim.IsPlaying())
						myAnim = transform.parent.DOMoveY (transform.parent.position.y + 0.3f, 0.1f).SetLoops(2, LoopType.Yoyo).SetDelay(0.05f).SetAutoKill().Play();
					brick.InstantiateIem ();
				}
			}
			// An Enemy1 that is both RunFast and Spin was served by the block above.
			if (collider.gameObject.GetComponent<Enemy1>() != null) {
				if (collider.gameObject.GetComponent<Enemy1>().EnemyState.Spin && !collider.gameObject.GetComponent<Enemy1>().EnemyState.RunFast) {
					
					if (myAnim == null || !myAnim.IsPlaying())
						myAnim = transform.parent.DOMoveY (transform.parent.position.y + 0.3f, 0.1f).SetLoops(2, LoopType.Yoyo).SetDelay(0.05f).SetAutoKill().Play();
					brick.InstantiateIem ();
				}
			}
			if (collider.gameObject.GetComponent<EnemyE01>() != null) {
				if (collider.gameObject.GetComponent<EnemyE01>().EnemyState.Spin) {
					
					if (myAnim == null || !myAnim.IsPlaying())
						myAnim = transform.parent.DOMoveY (transform.parent.position.y + 0.3f, 0.1f).SetLoops(2, LoopType.Yoyo).SetDelay(0.05f).SetAutoKill().Play();
					brick.InstantiateIem ();		
				}
			}
			if (collider.gameObject.GetComponent<EnemyE16>() != null) {
				if (collider.gameObject.GetComponent<EnemyE16>().EnemyState.Spin) {
					
					if (myAnim == null || !myAnim.IsPlaying())
						myAnim = transform.parent.DOMoveY (transform.parent.position.y + 0.3f, 0.1f).SetLoops(2, LoopType.Yoyo).SetDelay(0.05f).SetAutoKill().Play();
					brick.InstantiateIem ();				
				}
			}
			
		}
		// This runs for every entering collider, not only enemies, so any touch disables a brick
		// whose items are used up. For example, with 3 items and x at 3 the brick is disabled.
		if (brick.item.Length == checkBrickDisable.x) {
			brick.BrickDisable ();
		}
	} 
}
