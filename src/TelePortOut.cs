/*
 * Drives the player out of an exit after a transfer. Each frame it casts three upward rays from
 * 1.2 units below its pivot; while any of them hits, it hides the black UI image and checks the
 * player's distance from the pivot. Within 0.65 units along the exit axis, the player is pushed
 * outward. Past 0.7 units vertically (Down or Up) or 0.69 horizontally (Left or Right), the exit
 * restores layer 11 and ends invulnerability. Vertical exits also turn gravity and controls back
 * on and disable this collider. ConverCamera is a separate 3.5 s relocation and camera swap.
 */
using UnityEngine;
using System.Collections;

public class TelePortOut : MonoBehaviour {

    private GameObject player ;
    public bool Down ;
    public bool Up ;
    public bool Left ;
    public bool Right ;
    public GameObject GameObjOut ;
    private CameraController _cameraController ;
    public bool checkTimeWait ;
    private RaycastHit2D ray1 , ray2 , ray3;
    public float offSet ;
    public float rayLength ;
    public LayerMask LayerMask ;
    public bool CameraDownOut ;
    public GameObject Camera1 ;
    public GameObject Camera2 ;

    // Use this for initialization
    void Start () {
        //find player
        player = GameObject.FindGameObjectWithTag ("Player");

        //couldn't find player
        if (player == null) {
            Debug.LogError ("Couldn't find an object with tag 'Player'");
            return;
        }

        _cameraController = FindObjectOfType<CameraController>() ;
		
	}
	
	// Update is called once per frame
	void Update () {
        RayCheck ();
	}

    void RayCheck()
    {
        // The rays always start below the pivot and point up, whatever the direction flags say.
        ray1 = CorgiRayCast(new Vector2 (transform.position.x , transform.position.y - 1.2f), Vector2.up, rayLength, LayerMask, true, Color.red);
        ray2 = CorgiRayCast(new Vector2 (transform.position.x - offSet , transform.position.y - 1.2f ), Vector2.up, rayLength, LayerMask, true, Color.red);
        ray3 = CorgiRayCast(new Vector2 (transform.position.x + offSet , transform.position.y - 1.2f), Vector2.up, rayLength, LayerMask, true, Color.red);
        if (ray1 || ray2 || ray3)
        {
            
            // This runs on every frame with a hit, not just the first one.
            UIManager.Instance.SetActiveUIBlackImage (false);
            // While the player is still within 0.65 of the pipe along the exit axis, keep pushing
            // at 2 units (1 for Up); once past that, the later branches release control.
            if ( Down && player.transform.position.y - transform.position.y < 0.65f)
            {
                this.gameObject.layer = 10 ;
                PersistentSingleton<GameManager>.Instance.Player._controller.SetHorizontalForce (0) ;
                PersistentSingleton<GameManager>.Instance.Player._controller.SetVerticalForce (2) ;
                
            }
            else if (Right && transform.position.x - player.transform.position.x < 0.65f )
            {
                this.gameObject.layer = 10 ;
                PersistentSingleton<GameManager>.Instance.Player._controller.SetHorizontalForce (-2) ;
                PersistentSingleton<GameManager>.Instance.Player._controller.SetVerticalForce (0) ;
               
            }
            else if (Left && player.transform.position.x - transform.position.x < 0.65f)
            {
                this.gameObject.layer = 10 ;
                PersistentSingleton<GameManager>.Instance.Player._controller.SetHorizontalForce (2) ;
                PersistentSingleton<GameManager>.Instance.Player._controller.SetVerticalForce (0) ;
              
            }
                else if ( Up && transform.position.y - player.transform.position.y < 0.65f)
                {
                    this.gameObject.layer = 10 ;
                    // Up exits turn gravity off and push down at 1 unit, half the speed of the
                    // other directions.
                    PersistentSingleton<GameManager>.Instance.Player.GravityActive (false);
                    PersistentSingleton<GameManager>.Instance.Player._controller.SetHorizontalForce (0) ;
                    PersistentSingleton<GameManager>.Instance.Player._controller.SetVerticalForce (-1) ;
                }
            else if(Mathf.Abs(transform.position.y - player.transform.position.y) > 0.7f && ( Down || Up ))
            {
                this.gameObject.layer = 11 ;
                PersistentSingleton<GameManager>.Instance.Player.GetComponent<MainCharacter> ().SetNeverDie (false);
                PersistentSingleton<GameManager>.Instance.Player.GravityActive (true);
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanMoveFreely = true ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanJump = true ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanShoot = true ;
                PersistentSingleton<GameManager>.Instance.Player.JumpEnabled = true ;
                // After a vertical release this exit's own collider is disabled.
                this.gameObject.GetComponent<BoxCollider2D>().enabled = false ;
            }
            else if(Mathf.Abs(transform.position.x - player.transform.position.x) > 0.69f)
            {
                if ( Left || Right)
                {
                    this.gameObject.layer = 11 ;
                    PersistentSingleton<GameManager>.Instance.Player.GetComponent<MainCharacter> ().SetNeverDie (false);
                }
            }

        }
    }

    /// <summary>
    /// Waits seven 0.5 s steps (3.5 s), then relocates the player using the same rule as the
    /// entrance's ConverCamera and swaps the cameras. Unlike that version, it does not restore
    /// gravity and only resumes following for a CameraController.
    /// </summary>
    public IEnumerator ConverCamera(GameObject oldCamera , GameObject newCamera)
    {
        for (float timeWait = 3.5f; timeWait > 0f; timeWait -= 0.5f)
        {
            yield return new WaitForSeconds (0.5f);
        }

        this.gameObject.layer = 11 ;
        GameObjOut.GetComponent<Teleporter> ().Ground.SetActive (false);
        GameObjOut.GetComponent<BoxCollider2D> ().enabled = true ;
        if ( !GameObjOut.GetComponent<Teleporter>().Left && !GameObjOut.GetComponent<Teleporter>().Right)
        {
            PersistentSingleton<GameManager>.Instance.Player.transform.position = GameObjOut.transform.position ;
        }
        else if ( GameObjOut.GetComponent<Teleporter>().Left || GameObjOut.GetComponent<Teleporter>().Right)
        {
            PersistentSingleton<GameManager>.Instance.Player.transform.position = new Vector3 (GameObjOut.transform.position.x , GameObjOut.transform.position.y - 0.4f , 0) ;
        }

        oldCamera.SetActive (false);
        newCamera.SetActive (true);

        if ( newCamera.GetComponent<CameraController> () != null )
        {
            newCamera.GetComponent<CameraController> ().FollowsPlayer = true ;
        }
        checkTimeWait = false ;
        yield return null ;
    }

    /// <summary>
    /// Same ray helper as the entrance: it draws the ray, then returns the Physics2D hit.
    /// </summary>
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {

        Debug.DrawRay(rayOriginPoint, rayDirection*rayDistance, color);



        return Physics2D.Raycast(rayOriginPoint, rayDirection , rayDistance , mask) ;
    }

}
