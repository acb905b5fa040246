using UnityEngine;
using System.Collections;

/// <summary>
/// Walks left or right and turns at walls, holes, bricks, enemies above the leading edge, and at
/// rangerMove from its start.
/// </summary>
public class AISimpleWalk : MonoBehaviour
{
    /// whether or not the object will avoid holes in the ground - if not checked, the object will fall off a falling platform
    public bool AvoidFalling;
    /// this object's speed, in units per second
    private float Speed;
    /// a layermask used to let the character know where a platform is, for the auto jump feature
    public LayerMask PlatformMask = 0;
    /// if true, this object will initially move to the right
    public bool GoesRightInitially = true;
    /// the length of the ray used to check for walls
    public float RayLength = 3f;
    public UnityEngine.RaycastHit2D ray;
    public UnityEngine.RaycastHit2D rayCheckGround;
    protected ControllerEnemy _controller;

    public Vector2 _direction;
    protected Vector2 _startPosition;
    protected Vector2 _initialDirection;
    protected Vector3 _initialScale;
    protected Vector3 _holeDetectionOffset;
    /// the length of the ray to use to detect platform borders
	float _holeDetectionRayLength = 0.8f;
    bool getSpeed;

    //Private
    public bool CheckRangerPlayer;
    Vector2 SpeedUp;
    float jumpSpeedY;
    float jumpSpeedX;
    public float RayLengthEnemy = 0.8f;
    public bool ranger;
    public float rangerMove;
    public bool checkRangerMove;
    private Vector3 startPos;
    private float offSetX;
    private float SpeedVertical;
    public bool checkFlipEnemy;
    private RaycastHit2D rayEnemyL;
    private RaycastHit2D rayEnemyR;
    public LayerMask LayerMaskEnemy;
    public bool flip;
    bool colliBrick;

    /// <summary>
    /// On awake, grabs the controller and sets the initial direction
    /// </summary>
    protected virtual void Awake()
    {
        _controller = GetComponent<ControllerEnemy>();
        _startPosition = (Vector2)transform.position;
        _direction = (GoesRightInitially) ? UnityEngine.Vector2.right : -UnityEngine.Vector2.right;
        _initialDirection = _direction;
        _initialScale = transform.localScale;
        _holeDetectionOffset = new Vector3(0.2f, 0.1f, 0);
    }
    private void Start()
    {
        startPos = this.transform.position;
        // The sprite art faces left, so localScale.x is kept opposite to the direction.
        this.transform.localScale = new Vector3(-_direction.x, 1, 1);
    }
    /// <summary>
    /// On update, controls the movement, checks for walls and detects holes where appropriate
    /// </summary>
    protected virtual void Update()
    {
        _controller.movementDirection = _direction.x;
        // A scale sign matching the direction means the sprite faces the wrong way, so it is reset
        // here.
        if (transform.localScale.x * _direction.x > 0)
        {
            transform.localScale = new Vector3(-_direction.x, 1, 1);
        }
        if (CheckRangerPlayer)
        {
            CheckRanger();
        }
        CheckRangerMove();
        // Speed is 0 until SetSpeedRun is called, so the enemy stands still until then.
        _controller.SetHorizontalForce(_direction.x * Speed);
        // The vertical force is applied only on the ground, so SpeedVertical acts as a hop.
        if (_controller.State.IsGrounded)
        {
            _controller.SetVerticalForce(SpeedVertical);
        }

        // Each check below may call Flip. Two flips in the same frame cancel out, so, for example,
        // a wall and a hole together leave the direction unchanged.
        CheckForWalls();

        if (AvoidFalling)
        {
            CheckForHoles();
        }
        if (colliBrick)
        {
            Flip();
        }
        if (checkFlipEnemy)
        {
            CheckEnemyFlip();
        }
    }
    public void SetVerticalSpeed(float speed)
    {
        SpeedVertical = speed;
    }
    public void SetSpeedRun(float speed)
    {
        Speed = speed;
    }
    public void SetSpeedJump(Vector2 speed)
    {
        SpeedUp = speed;
        jumpSpeedY = SpeedUp.y;
        // Captures the direction sign at call time, and later flips do not change it.
        jumpSpeedX = SpeedUp.x * _direction.x;
    }
    /// <summary>
    /// Enables or disables flipping when another enemy is detected
    /// </summary>
    public void SetCheckFlipEnemy(bool check)
    {
        checkFlipEnemy = check;
    }
    /// <summary>
    /// if the object's controller is colliding aside, and the object is facing that way, flips this object
    /// </summary>
    protected virtual void CheckForWalls()
    {
        if ((_direction.x < 0 && _controller.State.IsCollidingLeft) || (_direction.x > 0 && _controller.State.IsCollidingRight))
        {
            Flip();
        }
    }
    /// <summary>
    /// Casts a ray down just ahead of the object and flips it when no platform is found.
    /// </summary>
    protected virtual void CheckForHoles()
    {
        // The probe starts 0.2 ahead and 0.1 up and reaches 0.8 down. The enemy turns when there
        // is no platform within 0.7 below its feet.
        Vector2 _holeDetectionRayOrigin = new Vector2(transform.position.x + _direction.x * _holeDetectionOffset.x, transform.position.y + _holeDetectionOffset.y);

        RaycastHit2D hit = CorgiRayCast(_holeDetectionRayOrigin, Vector2.down, _holeDetectionRayLength, PlatformMask, true, Color.yellow);
        if (!hit)
        {
            Flip();
        }
    }
    private void CheckEnemyFlip()
    {
        // Starts 0.5 ahead and casts upward, so it finds enemies above the leading edge, not those
        // straight ahead.
        Vector2 vOriginEnemyL = new Vector2(transform.position.x + _direction.x * 0.5f, transform.position.y + 0.1f); ;
        rayEnemyL = CorgiRayCast(vOriginEnemyL, Vector2.up, RayLengthEnemy, LayerMaskEnemy, true, Color.white);
        if(rayEnemyL)
        {
            Flip();
        }
    }
    /// <summary>
    /// Check player on raycast
    /// </summary>
    private void CheckRanger()
    {
        Vector2 rayOrigin = new Vector2(transform.position.x, transform.position.y + 0.2f);

        // Ground is tested first. Ground within RayLength hides any player behind it and clears
        // ranger.
        rayCheckGround = CorgiRayCast(rayOrigin, _direction, RayLength, 1 << LayerMask.NameToLayer("Ground"), true, Color.yellow);
        if (!rayCheckGround)
        {
            ray = CorgiRayCast(rayOrigin, _direction, RayLength, 1 << LayerMask.NameToLayer("Player"), true, Color.black);
            if (ray)
            {
                ranger = true;
            }
            else
            {
                // A new coroutine starts every frame the player is unseen. Each one clears ranger
                // two seconds later, even after a fresh sighting, until the next sighting sets it
                // again.
                StartCoroutine("WaitForHit");
            }
        }
        else
        {
            ranger = false;
        }
    }
    /// <summary>
    /// Clears the ranger flag after a delay when the player is out of range
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForHit()
    {
        yield return new WaitForSeconds(2f);
        ranger = false;
    }
    /// <summary>
    /// inverts this object's velocity and direction
    /// </summary>

    public void Flip()
    {
        // Clearing colliBrick makes one brick contact cause exactly one turn.
        colliBrick = false;
        _direction.x = -_direction.x;
        this.transform.localScale = new Vector3(-this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);

    }
    /// <summary>
    /// Casts a ray of the specified length in the specified direction and returns any object it hits
    /// </summary>
    /// <returns>The ray cast.</returns>
    /// <param name="rayOriginPoint">Ray origin.</param>
    /// <param name="rayDirection">Ray direction.</param>
    /// <param name="rayDistance">Ray distance.</param>
    /// <param name="mask">Mask.</param>
    /// <param name="debug">If set to <c>true</c> debug.</param>
    /// <param name="color">Color.</param>
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
        // Draws the ray in the editor, then raycasts against mask only.
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }

    /// <summary>
    /// Check Enemy move in range
    /// Distance check offset
    /// </summary>
    private void CheckRangerMove()
    {
        if (checkRangerMove)
        {
            // offSetX is refreshed only while checkRangerMove is true. Otherwise it keeps its last
            // value, starting at 0.
            offSetX = Mathf.Abs(transform.position.x - startPos.x);
        }
        // The flip flag with its 2 s reset stops repeated turns while the enemy is still past
        // rangerMove. With rangerMove 3, it turns just beyond 3 from start and has 2 s to walk
        // back inside.
        if (offSetX > rangerMove && !flip)
        {
            Flip();
            flip = true;
            StartCoroutine("WaitForFlip");
        }
    }
    /// <summary>
    /// Allows the range flip again after a delay
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForFlip()
    {
        yield return new WaitForSeconds(2f);
        flip = false;
    }
    /// <summary>
    /// Get Bool from Enemy Controller
    /// </summary>
    /// <param name="check"></param>
    public void SetCheckRangerMove(bool check)
    {
        checkRangerMove = check;
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.tag == "Brick")
        {
            // Only sets the flag; the turn happens in the next Update.
            colliBrick = true;
        }
    }
}
