/*
 * Watches for the player pressing into this entrance and runs a timed transfer to the exit object
 * GameObjOut. Each frame, RayCheck casts three parallel rays from the side set by the direction
 * flags. A hit, plus input in the matching direction, locks the player's controls, turns off
 * gravity, makes the player invulnerable, pushes them inward, stops camera following and shows a
 * black UI image. After 2.5 s, either Delay or the ConverCamera coroutine (when CameraDownOut
 * swaps Camera1 for Camera2) moves the player to the exit and clears checkPress. Neither of them
 * turns the locked controls back on.
 */
using UnityEngine;
using System.Collections;

public class TelePortIn : MonoBehaviour {

    private GameObject player ;

    [Header("IN : Left : 270 Right : 90 Up :180")]
    public bool Down ;
    public bool Up ;
    public bool Left ;
    public bool Right ;
    /// <summary>
    /// The exit target. Delay and ConverCamera read a Teleporter component (Ground, Left, Right)
    /// and a BoxCollider2D from it, so both must be present.
    /// </summary>
    public GameObject GameObjOut ;
    private CameraController _cameraController ;
    private CameraTank _cameraTank ;
    /// <summary>
    /// Keeps ConverCamera from being started twice. It is set before the coroutine starts and
    /// cleared at its end.
    /// </summary>
    public bool checkTimeWait ;
    /// <summary>
    /// Optional. It is deactivated after the camera swap when assigned.
    /// </summary>
    public GameObject groundTank ;
    /// <summary>
    /// Set once entry starts so the per-frame ray check cannot trigger the sequence again. Delay
    /// or ConverCamera clears it at the teleport.
    /// </summary>
    private bool checkPress ;
    /// <summary>
    /// Only used when the old camera has a CameraTank, and it must then carry a FindCamera
    /// component.
    /// </summary>
    public GameObject BackGround ;
    private RaycastHit2D ray1 , ray2 , ray3 ;
    /// <summary>
    /// Sideways spacing of the two outer rays from the centre ray. For example, with offSet 0.3 and
    /// the pivot at x = 5, a Down or Up entrance casts from x = 4.7, 5 and 5.3.
    /// </summary>
    public float offSet ;
    public float rayLength ;
    public LayerMask LayerMask ;
    /// <summary>
    /// When true, entry ends with the ConverCamera swap between Camera1 (turned off) and Camera2
    /// (turned on) instead of Delay.
    /// </summary>
    public bool CameraDownOut ;
    public GameObject Camera1 ;
    public GameObject Camera2 ;


    // Use this for initialization
    void Start () {
        //find player
        player = GameObject.FindGameObjectWithTag ("Player");

        //couldn't find player
        if (player == null) {
            // The cached player is only read by the Up branch of RayCheck. The other branches go
            // through the GameManager's Player.
            Debug.LogError ("Couldn't find an object with tag 'Player'");
            return;
        }

        // Both cameras are looked up, but every follow toggle in this class uses _cameraController
        // first and falls back to _cameraTank only when no CameraController exists.
        _cameraController = FindObjectOfType<CameraController> ();
        _cameraTank = FindObjectOfType<CameraTank> ();

    }
	
	// Update is called once per frame
	void Update () {
        RayCheck ();
	}

    void RayCheck()
    {
        // Each ray starts 1.2 units from the pivot on one side and points back across it. For
        // example, a Down entrance at y = 3 casts upward from y = 1.8 for rayLength units.
        if (Down)
        {
            ray1 = CorgiRayCast(new Vector2 (transform.position.x , transform.position.y - 1.2f), Vector2.up, rayLength, LayerMask, true, Color.red);
            ray2 = CorgiRayCast(new Vector2 (transform.position.x - offSet , transform.position.y - 1.2f ), Vector2.up, rayLength, LayerMask, true, Color.red);
            ray3 = CorgiRayCast(new Vector2 (transform.position.x + offSet , transform.position.y - 1.2f), Vector2.up, rayLength, LayerMask, true, Color.red);
        }
        else if (Right)
        {
            ray1 = CorgiRayCast(new Vector2 (transform.position.x + 1.2f , transform.position.y ), Vector2.left, rayLength, LayerMask, true, Color.red);
            ray2 = CorgiRayCast(new Vector2 (transform.position.x + 1.2f , transform.position.y - offSet ), Vector2.left, rayLength, LayerMask, true, Color.red);
            ray3 = CorgiRayCast(new Vector2 (transform.position.x + 1.2f , transform.position.y + offSet), Vector2.left, rayLength, LayerMask, true, Color.red);
        }
        else if (Left)
        {
            ray1 = CorgiRayCast(new Vector2(transform.position.x - 1.2f, transform.position.y), Vector2.right, rayLength, LayerMask, true, Color.red);
            ray2 = CorgiRayCast(new Vector2(transform.position.x - 1.2f, transform.position.y - offSet), Vector2.right, rayLength, LayerMask, true, Color.red);
            ray3 = CorgiRayCast(new Vector2(transform.position.x - 1.2f, transform.position.y + offSet), Vector2.right, rayLength, LayerMask, true, Color.red);
        }
        // This is a separate if, not an else-if. If Up is set along with another flag, its
        // downward rays overwrite the ones just cast.
        if (Up)
        {
            ray1 = CorgiRayCast (new Vector2 (transform.position.x , transform.position.y + 1.2f), Vector2.down , rayLength, LayerMask, true, Color.red);
            ray2 = CorgiRayCast (new Vector2 (transform.position.x - offSet , transform.position.y + 1.2f), Vector2.down , rayLength, LayerMask, true, Color.red);
            ray3 = CorgiRayCast (new Vector2 (transform.position.x + offSet , transform.position.y + 1.2f), Vector2.down , rayLength, LayerMask, true, Color.red);
        }
        // RaycastHit2D converts to true on a hit, so a hit in any one of the three lanes is
        // enough. The branches below then require input along the flag's direction past a 0.1 dead
        // zone.
        if (ray1 || ray2 || ray3 )
        {
            // The Down case reads vertical input from MainCharacter. It fires when the input is
            // pressed downward past -0.1 and no entry is already running.
            if (PersistentSingleton<GameManager>.Instance.Player.GetComponent<MainCharacter>()._verticalMove < -0.1f && Down && !checkPress )
            {
                // Set before anything else so later frames, which still see the ray hit, skip
                // every branch until the teleport clears it.
                checkPress = true ;
                PersistentSingleton<GameManager>.Instance.Player.GravityActive (false);
                PersistentSingleton<GameManager>.Instance.Player.GetComponent<MainCharacter> ().SetNeverDie (true);
                // This object stays on layer 27 for the whole transfer. Delay or ConverCamera puts
                // it on layer 11 when the player is moved.
                this.gameObject.layer = 27 ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanJump = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanShoot = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanMoveFreely = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.Stop = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.Running = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.RunFast = false ;
                PersistentSingleton<GameManager>.Instance.Player.JumpEnabled = false ;
                // Pushes the player into the entrance at 2 units along the entry axis. Down uses
                // vertical -2, Left uses horizontal -2, Right horizontal +2 and Up vertical +2.
                PersistentSingleton<GameManager>.Instance.Player._controller.SetHorizontalForce (0) ;
                PersistentSingleton<GameManager>.Instance.Player._controller.SetVerticalForce (-2) ;
                // Only the camera picked by the CameraController-first rule stops following. Delay
                // resumes that same camera.
                if ( _cameraController != null )
                {
                    _cameraController.FollowsPlayer = false;
                }
                else if ( _cameraTank != null )
                {
                    _cameraTank.FollowsPlayer = false;
                }
                UIManager.Instance.SetActiveUIBlackImage (true);
                // Invoke calls Delay by its string name after 2.5 s, so renaming Delay stops the
                // teleport without a compile error.
                if ( !CameraDownOut ) Invoke ("Delay", 2.5f);
                else
                {
                    // The extra checkTimeWait guard stops a second coroutine from starting while
                    // one is still counting down.
                    if ( !checkTimeWait )
                    {
                        checkTimeWait = true ;
                        StartCoroutine (ConverCamera (Camera1 , Camera2 ));
                    }
                }
            }
            else if(Left && PersistentSingleton<GameManager>.Instance.Player._horizontalMove < -0.1f && !checkPress )
            {
                checkPress = true ;
                PersistentSingleton<GameManager>.Instance.Player.GravityActive (false);
                PersistentSingleton<GameManager>.Instance.Player.GetComponent<MainCharacter> ().SetNeverDie (true);
                this.gameObject.layer = 27 ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanJump = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanShoot = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanMoveFreely = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.Stop = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.Running = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.RunFast = false ;
                PersistentSingleton<GameManager>.Instance.Player.JumpEnabled = false ;
                PersistentSingleton<GameManager>.Instance.Player._controller.SetHorizontalForce (-2) ;
                PersistentSingleton<GameManager>.Instance.Player._controller.SetVerticalForce (0) ;
                if ( _cameraController != null )
                {
                    _cameraController.FollowsPlayer = false;
                }
                else if ( _cameraTank != null )
                {
                    _cameraTank.FollowsPlayer = false;
                }
                UIManager.Instance.SetActiveUIBlackImage (true);
                if ( !CameraDownOut ) Invoke ("Delay", 2.5f);
                else
                {
                    if ( !checkTimeWait )
                    {
                        checkTimeWait = true ;
                        StartCoroutine (ConverCamera (Camera1 , Camera2 ));
                    }
                }
            }
            else if (Right && PersistentSingleton<GameManager>.Instance.Player._horizontalMove > 0.1f && !checkPress )
            {
                checkPress = true ;
                PersistentSingleton<GameManager>.Instance.Player.GravityActive (false);
                PersistentSingleton<GameManager>.Instance.Player.GetComponent<MainCharacter> ().SetNeverDie (true);
                this.gameObject.layer = 27 ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanJump = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanShoot = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanMoveFreely = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.Stop = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.Running = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.RunFast = false ;
                PersistentSingleton<GameManager>.Instance.Player.JumpEnabled = false ;
                PersistentSingleton<GameManager>.Instance.Player._controller.SetHorizontalForce (2) ;
                PersistentSingleton<GameManager>.Instance.Player._controller.SetVerticalForce (0) ;
                if ( _cameraController != null )
                {
                    _cameraController.FollowsPlayer = false;
                }
                else if ( _cameraTank != null )
                {
                    _cameraTank.FollowsPlayer = false;
                }
                UIManager.Instance.SetActiveUIBlackImage (true);
                if ( !CameraDownOut ) Invoke ("Delay", 2.5f);
                else
                {
                    if ( !checkTimeWait )
                    {
                        checkTimeWait = true ;
                        StartCoroutine (ConverCamera (Camera1 , Camera2 ));
                    }
                }
            }
            else if (player.GetComponent<MainCharacter>()._verticalMove > 0.1f && Up && !checkPress )
            {
                checkPress = true ;
                PersistentSingleton<GameManager>.Instance.Player.GravityActive (false);
                PersistentSingleton<GameManager>.Instance.Player.SetGravity (false);
                this.gameObject.layer = 27 ;
                PersistentSingleton<GameManager>.Instance.Player.GetComponent<MainCharacter> ().SetNeverDie (true);
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanJump = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanShoot = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanMoveFreely = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.Stop = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.Running = false ;
                PersistentSingleton<GameManager>.Instance.Player.BehaviorState.RunFast = false ;
                PersistentSingleton<GameManager>.Instance.Player.JumpEnabled = false ;
                // Only the Up entry changes the exit's layer before the transfer.
                GameObjOut.layer = 10 ;
                PersistentSingleton<GameManager>.Instance.Player._controller.SetHorizontalForce (0) ;
                PersistentSingleton<GameManager>.Instance.Player._controller.SetVerticalForce (2) ;
                if ( _cameraController != null )
                {
                    _cameraController.FollowsPlayer = false;
                }
                else if ( _cameraTank != null )
                {
                    _cameraTank.FollowsPlayer = false;
                }
                UIManager.Instance.SetActiveUIBlackImage (true);
                if ( !CameraDownOut ) Invoke ("Delay", 2.5f);
                else
                {
                    if ( !checkTimeWait )
                    {
                        checkTimeWait = true ;
                        StartCoroutine (ConverCamera (Camera1 , Camera2 ));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Runs 2.5 s after entry when no camera swap is configured. It resumes following on the camera
    /// stopped at entry and calls SetGravity(true). It does not undo the GravityActive(false), the
    /// invulnerability or the disabled jump, shoot and free-movement flags set at entry.
    /// </summary>
    void Delay()
    {
        
        this.gameObject.layer = 11 ;
       
        if ( _cameraController != null )
        {
            _cameraController.FollowsPlayer = true;
        }
        else if ( _cameraTank != null )
        {
            _cameraTank.FollowsPlayer = true;
        }
        PersistentSingleton<GameManager>.Instance.Player.SetGravity (true);
        // Hides the exit's Ground object and enables the exit's collider before the player is
        // placed there.
        GameObjOut.GetComponent<Teleporter> ().Ground.SetActive (false);
        GameObjOut.GetComponent<BoxCollider2D> ().enabled = true ;
        // An exit with neither Left nor Right gets the player placed exactly at its pivot.
        // Sideways exits place the player 0.4 lower with z forced to 0; for example, an exit at
        // (10, 5, 0) gives (10, 4.6, 0).
        if ( !GameObjOut.GetComponent<Teleporter>().Left && !GameObjOut.GetComponent<Teleporter>().Right)
        {
            PersistentSingleton<GameManager>.Instance.Player.transform.position = GameObjOut.transform.position ;
        }
        else if ( GameObjOut.GetComponent<Teleporter>().Left || GameObjOut.GetComponent<Teleporter>().Right)
        {
            PersistentSingleton<GameManager>.Instance.Player.transform.position = new Vector3 (GameObjOut.transform.position.x , GameObjOut.transform.position.y - 0.4f , 0) ;
        }
       
        // Clearing this lets the entrance trigger again on a later approach.
        checkPress = false ;
    }

    /// <summary>
    /// Waits the same 2.5 s as the Invoke path, then repeats Delay's relocation and switches
    /// cameras. Follow is enabled on whichever of CameraController and CameraTank the new camera
    /// carries, or on both if it has both.
    /// </summary>
    public IEnumerator ConverCamera( GameObject oldCamera  , GameObject newCamera)
    {
        // The counter takes the values 2.5, 2.0, 1.5, 1.0 and 0.5, giving five 0.5 s waits.
        for (float timeWait = 2.5f; timeWait > 0f; timeWait -= 0.5f)
        {
            yield return new WaitForSeconds (0.5f);
        }

        this.gameObject.layer = 11 ;
        PersistentSingleton<GameManager>.Instance.Player.SetGravity (true);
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

        // The old camera is turned off before the new one is turned on, so both are never active
        // together.
        oldCamera.SetActive (false);
        newCamera.SetActive (true);

        if ( newCamera.GetComponent<CameraController> () != null )
        {
            newCamera.GetComponent<CameraController> ().FollowsPlayer = true ;
        }
        if ( newCamera.GetComponent<CameraTank> () != null )
        {
            newCamera.GetComponent<CameraTank> ().FollowsPlayer = true ;
        }
        if ( groundTank != null )
        {
            groundTank.SetActive (false);
        }
        // The background is only re-pointed when the camera being left had a CameraTank.
        if(oldCamera.GetComponent<CameraTank>() != null && BackGround != null )
        {
            BackGround.GetComponent<FindCamera> ().FindCameraInChil ();
        }
        // Both guards are cleared together, re-arming the ray check and allowing a later swap.
        checkTimeWait = false ;
        checkPress = false ;
            yield return null  ;
    }


    /// <summary>
    /// Draws the ray for the given length in the editor, then casts it against the mask. The colour
    /// only affects the drawn line.
    /// </summary>
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
            
        Debug.DrawRay(rayOriginPoint, rayDirection*rayDistance, color);

             

        return Physics2D.Raycast(rayOriginPoint, rayDirection , rayDistance , mask) ;
    }

}
