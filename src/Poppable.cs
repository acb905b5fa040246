/*
 * Bumps the parent up 0.3 units and back when the player enters. No new bump starts while the
 * previous one is still playing.
 */
using UnityEngine;
using DG.Tweening;

public class Poppable : MonoBehaviour {
	Tweener myAnim;
	// Use this for initialization
	void Start () {
		
	}
	void OnTriggerEnter2D(Collider2D other )
	{
		if (myAnim == null || !myAnim.IsPlaying()) {
			if (other.tag == "Player") {
				myAnim = transform.parent.DOMoveY (transform.parent.position.y + 0.3f, 0.1f).SetLoops(2, LoopType.Yoyo).SetDelay(0.05f).SetAutoKill().Play();
			}
		}	
	}
}
