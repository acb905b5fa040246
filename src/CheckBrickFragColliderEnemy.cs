/*
 * Enemy-side sensor of a BrickFrag. It breaks the brick when a RunFast-tagged collider or a
 * fast-running or spinning enemy enters, and it destroys itself once the brick reports that it
 * broke.
 */
using UnityEngine;
using DG.Tweening;
public class CheckBrickFragColliderEnemy : MonoBehaviour {
	public BrickFrag Brickfrag;
	Tweener myAnim;
	public bool checkUp;
	public bool checkEnemyE00;
	

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Brickfrag.checkBrickfragcollider){
			Destroy(this.gameObject);
		}
	}
	void OnTriggerEnter2D(Collider2D collider){
		if (collider.tag == "RunFast") {
			// Only the RunFast tag selects the short destroy delay; enemy hits keep whatever
			// CheckE00 already holds.
			Brickfrag.CheckE00 = true;
			Brickfrag.BrickFragJump();
		}
		if (collider.tag.Contains ("Enemy")) {
			// A collider that matches several cases calls BrickFragJump several times, and the
			// brick's call counter ignores all but the first.
			if (collider.gameObject.GetComponent<Enemy1>() != null) {
				if (collider.gameObject.GetComponent<Enemy1>().EnemyState.RunFast) {
					Brickfrag.BrickFragJump ();
				}
			}
			if (collider.gameObject.GetComponent<Enemy1>() != null) {
				if (collider.gameObject.GetComponent<Enemy1>().EnemyState.Spin) {
					Brickfrag.BrickFragJump ();
				}
			}
			if (collider.gameObject.GetComponent<EnemyE01>() != null) {
				if (collider.gameObject.GetComponent<EnemyE01>().EnemyState.Spin) {
					Brickfrag.BrickFragJump ();				
				}
			}
			if (collider.gameObject.GetComponent<EnemyE16>() != null) {
				if (collider.gameObject.GetComponent<EnemyE16>().EnemyState.Spin) {
					Brickfrag.BrickFragJump ();				
				}
			}
		}
	}
}
