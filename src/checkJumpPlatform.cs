/*
 * Bounce pad trigger. A player entering gets an upward force: ForceJump if Jump was pressed within
 * the last 0.5 s while the player could jump, otherwise forcePlayer.y. Enemies and items entering
 * are moved by forceEnemy or forceItem for about half a second. After each bounce, check blocks
 * another one for 0.3 s, and coroutines clear each flag once its delay has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class checkJumpPlatform : MonoBehaviour {
    public Vector2 forcePlayer;
    public Vector2 forceEnemy;
    public Vector2 forceItem;
    public JumpPlatform jumpPlatform;
    public bool checkEnemy;
    public bool checkItem;
    public GameObject Enemy;
    public GameObject Item;
    public float ForceJump;
    public bool check;
    public bool checkJump;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (checkEnemy)
        {
            if (Enemy != null)
            {
                Enemy.transform.Translate(forceEnemy * Time.deltaTime);
                // A new WaitForCheckEnemy starts on every frame while the flag is set, so the
                // first to finish, 0.5 s after contact, clears it.
                StartCoroutine("WaitForCheckEnemy");
            }
        }
        if(checkItem)
            if (Item != null)
            {
                Item.transform.Translate(forceItem * Time.deltaTime);
                StartCoroutine("WaitForCheckItem");
            }
        // checkJump is armed by the button press wherever the player is, so a press just before
        // landing gives the stronger bounce.
        if (CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            if (PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanJump)
            {
                checkJump = true;
                StartCoroutine("WaitForCheckJump");
            }
        }  
        
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            // The two player branches differ only on checkJump, and each clears check, so at most
            // one force is applied per entry.
            if (check && !checkJump)
            {
                collider.GetComponent<Controller>().SetVerticalForce(forcePlayer.y);
                check = false;
                StartCoroutine("WaitForCheck");
            }
        }
        
        if (collider.tag == "Player")
        {
            if (check && checkJump)
            {
                collider.GetComponent<Controller>().SetVerticalForce(ForceJump);
                check = false;
                StartCoroutine("WaitForCheck");
            }
        }
        if (collider.tag == "Enemy")
        {
            checkEnemy = true;
            // Only the latest enemy is kept; a second enemy entering replaces the first.
            Enemy = collider.gameObject;
        }
        if(collider.tag == "Item")
        {
            Item = collider.gameObject;
            checkItem = true;
        }
    }
    IEnumerator WaitForCheck()
    {
        yield return new WaitForSeconds(0.3f);
        check = true;
    }
    IEnumerator WaitForCheckJump()
    {
        yield return new WaitForSeconds(0.5f);
        checkJump = false;
    }
    IEnumerator WaitForCheckEnemy()
    {
        yield return new WaitForSeconds(0.5f);
        checkEnemy = false;
    }
    IEnumerator WaitForCheckItem()
    {
        yield return new WaitForSeconds(0.5f);
        checkItem = false;
    }

}
