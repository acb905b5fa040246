/*
 * As soon as it spawns, plays the "Boom3" animation and sound, enables its box collider and
 * destroys the object half a second later.
 */
using UnityEngine;

public class BoomInIce : MonoBehaviour {
    private tk2dSpriteAnimator animator;
    public AudioClip soundBoom;
    // Use this for initialization
    void Start ()
    {
      
        animator = GetComponent<tk2dSpriteAnimator>();
        animator.Play("Boom3");
        PersistentSingleton<SoundsManager>.Instance.PlaySound(soundBoom, transform.position);
        GetComponent<BoxCollider2D>().enabled = true;
        Destroy(gameObject, 0.5f);
       
	}
}
