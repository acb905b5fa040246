/*
 * Player-side sensor for a BrickFrag. A player with status above 0 breaks the brick with the
 * longer destroy delay, while a player at status 0 only bumps the parent up 0.3 units. Any
 * collider tagged exactly Player sets checkUp, which BrickFrag.Update turns into a checkUp spawn.
 */
using UnityEngine;
using DG.Tweening;

public class check_brickfrag : MonoBehaviour {
	public BrickFrag brick;
	Tweener myAnim;
	public bool checkUp;

	void Start () {
	
	}
	
	void Update () {
	
	}
	void OnTriggerEnter2D(Collider2D collider){
		if (collider.gameObject.GetComponent<MainCharacter>()!=null) {
			if (collider.tag.Contains("Player") && collider.gameObject.GetComponent<MainCharacter>().status > 0) {
				brick.CheckE00 = false;
				brick.BrickFragJump();
			}
		}
		if (collider.gameObject.GetComponent<MainCharacter>()!=null) {
			if (collider.tag.Contains("Player") && collider.gameObject.GetComponent<MainCharacter>().status == 0) {
				
				if (myAnim == null || !myAnim.IsPlaying())
					myAnim = transform.parent.DOMoveY (transform.parent.position.y + 0.3f, 0.1f).SetLoops(2, LoopType.Yoyo).SetDelay(0.05f).SetAutoKill().Play();
			}
		}

		if (collider.tag == "Player") {
			checkUp = true;
		}
	}
}
