/*
 * A cloud that turns angry while the player is on it and breaks after timeDestroy angry frames,
 * playing CloudDie and destroying itself half a second later. Leaving resets the count and the
 * green animation. Off-screen, the script, animator and sprite are disabled, and they are
 * re-enabled when visible.
 */
using UnityEngine;

public class cloudGreen : MonoBehaviour {
    public bool check;
    public bool cloudDie;
    public int timeDestroy;
    public tk2dSpriteAnimator animator;
    int angryFrames ;
    // Use this for initialization
    void Start () {
        animator = GetComponent<tk2dSpriteAnimator>();
    }
	
	// Update is called once per frame
	void Update () {
	    if(check == true && cloudDie == false)
        {
            animator.Play("CloudAngry");
            // angryFrames counts frames, not seconds, so the lifetime depends on frame rate; 60 at 60 fps is
            // one second.
            angryFrames++;
        }
        // Leaving before timeDestroy restarts the count from zero.
        if(check == false && cloudDie == false)
        {
            animator.Play("CloudGreen");
            angryFrames = 0;
        }
        // The counter must equal timeDestroy exactly; after cloudDie is set the counter no longer
        // grows.
        if (check == true && angryFrames == timeDestroy)
        {
            cloudDie = true;
            animator.Play("CloudDie");
            Object.Destroy(this.gameObject, 0.5f);
        }
	}
    void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.tag == "Player")
        {
            check = true;
        }
    }
    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            check = false;
        }

    }
    public void OnBecameVisible()
    {
        this.enabled = true;
        GetComponent<tk2dSpriteAnimator>().enabled = true;
        GetComponent<tk2dSprite>().enabled = true;
    }
    public void OnBecameInvisible()
    {
        // Disabling this script pauses Update, so the angry count does not advance off-screen.
        this.enabled = false;
        GetComponent<tk2dSpriteAnimator>().enabled = false;
        GetComponent<tk2dSprite>().enabled = false;
    }
}
