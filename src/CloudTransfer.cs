/*
 * When a falling player enters the trigger, the parent dips 0.3 units and returns over two 0.1 s
 * yoyo loops that start after 0.05 s. A new dip is not started while one is playing.
 */
using UnityEngine;
using DG.Tweening;
public class CloudTransfer : MonoBehaviour
{
    DG.Tweening.Tweener myAnim;
    // Use this for initialization
    void Start () 
    {
	
	}
	
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (myAnim == null || !myAnim.IsPlaying())
        {
            if (collider.tag == "Player" && collider.gameObject.GetComponent<MainCharacter>()._controller.State.IsFalling)
            {
                myAnim = transform.parent.DOMoveY(transform.parent.position.y - 0.3f, 0.1f).SetLoops(2, LoopType.Yoyo).SetDelay(0.05f).SetAutoKill(true).Play();
            }
        }

    }
	
}
