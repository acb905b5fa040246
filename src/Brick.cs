/*
 * Makes a block that bounces and releases items from a list when a collider tagged Boom or Kill
 * enters its trigger. It also spawns the checkUp prefab at its starting position whenever one of
 * three helper checkers raises its checkUp flag. The item index lives in the shared
 * CheckBrickDisable.x, so every release moves it on by one, and hits stop releasing once it passes
 * the end of item. The visibility callbacks switch this script, its sprite, its animator and the
 * three checkers on and off together.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Brick : MonoBehaviour {
    private tk2dSpriteAnimator animator;
    public GameObject[] item;
    public GameObject checkUp;
    public check_brickdisable CheckBrickDisable;
    public checkColliderEnemy checkEnemy1;
    public checkColliderEnemy checkEnemy2;
    public Vector3 positionStart;
    public bool checkItem;

    private DG.Tweening.Tweener myAnim;

    // Use this for initialization
    void Start () {
        animator = GetComponent<tk2dSpriteAnimator>();
        positionStart = GetComponent<Transform>().position;
    }
	
	// Update is called once per frame
	void Update () {
        // All three flags are cleared together after one spawn, so flags raised in the same frame
        // still yield a single checkUp object.
        if(CheckBrickDisable.checkUp || checkEnemy1.checkUp || checkEnemy2.checkUp) {
            Instantiate(checkUp, positionStart, Quaternion.identity);
            CheckBrickDisable.checkUp = false;
            checkEnemy1.checkUp = false;
            checkEnemy2.checkUp = false;
        }
    }
    public void BrickDisable() {
        if(animator != null) {
            animator.Play("BrickDisable");
        }
    }
    void OnTriggerEnter2D(Collider2D collider) {
        // Example: with three items, hits release item[0], item[1] and item[2]; x is then 3, 3 <=
        // 2 fails, and further hits neither bounce nor release.
        if (collider.tag == "Boom" && CheckBrickDisable.x <= item.Length - 1) {
            // A new bounce starts only when none is playing: up 0.3 units over 0.1 s after a 0.05
            // s delay, then the second Yoyo loop brings it back down.
            if (myAnim == null || (myAnim != null && !myAnim.IsPlaying())) {
                myAnim = transform.DOMoveY(transform.position.y + 0.3f, 0.1f).SetLoops(2, DG.Tweening.LoopType.Yoyo).SetDelay(0.05f).SetAutoKill(true).Play();
            }
            InstantiateIem();

        }
        if (collider.tag == "Kill" && CheckBrickDisable.x <= item.Length - 1) {

            if (myAnim == null || (myAnim != null && !myAnim.IsPlaying())) {
                myAnim = transform.DOMoveY(transform.position.y + 0.3f, 0.1f).SetLoops(2, DG.Tweening.LoopType.Yoyo).SetDelay(0.05f).SetAutoKill(true).Play();
            }
            InstantiateIem();

        }
    }
    
        public void OnBecameVisible() {
        enabled = true;
        GetComponent<tk2dSpriteAnimator>().enabled = true;
        GetComponent<tk2dSprite>().enabled = true;
        if (CheckBrickDisable != null) {
            CheckBrickDisable.enabled = true;
        }
        if (checkEnemy1 != null) {
            checkEnemy1.enabled = true;
        }
        if (checkEnemy2 != null) {
            checkEnemy2.enabled = true;
        }

    }
    public void OnBecameInvisible() {
        enabled = false;
        GetComponent<tk2dSpriteAnimator>().enabled = false;
        GetComponent<tk2dSprite>().enabled = false;

        if(CheckBrickDisable != null) {
            CheckBrickDisable.enabled = false;
        }
        if (checkEnemy1 != null) {
            checkEnemy1.enabled = false;
        }
        if (checkEnemy2 != null) {
            checkEnemy2.enabled = false;
        }
    }
    public IEnumerator WaitForInstantiate() {
        yield return new WaitForSeconds(0.1f);
        // The index is read only after the 0.1 s wait, so a hit in that gap may find the items
        // already given out by the one before it.
        if (CheckBrickDisable.x > item.Length - 1) yield break;
        GameObject newItem = Instantiate(item[CheckBrickDisable.x]);
        newItem.transform.position = new Vector3(GetComponent<Transform>().position.x, GetComponent<Transform>().position.y +0.2f, 0f);
        CheckBrickDisable.x++;
    }
    public void InstantiateIem() {
        // When checkItem is false the item appears 0.1 s later and 0.2 units above the brick;
        // otherwise it appears at once at the brick's own position.
        if (!checkItem) {
            StartCoroutine("WaitForInstantiate");
        }
        else {
            GameObject newItem = Instantiate(item[CheckBrickDisable.x]);
            newItem.transform.position = new Vector3(GetComponent<Transform>().position.x, GetComponent<Transform>().position.y, 0f);
            CheckBrickDisable.x++;
        }
        

    }

}
