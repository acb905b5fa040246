/*
 * Drives a patrolling, fire-spitting enemy in a Unity 2D scene. Update moves its Rigidbody2D back
 * and forth along x, between its starting x and that point plus Length, and waits 2 s at each end
 * before VelocityX flips. Each frame it also reads the player's position to decide whether to hold
 * still, which way to mirror the sprite and whether to queue a shot; a queued shot spawns a Fire
 * object 0.5 s later and blocks further shots for 5 s. Trigger contacts either kill the snake
 * (spawn SnakeDie, destroy after 0.1 s) or request a freeze, which Update turns into an 8 s stop
 * with an ice cube attached. Timers run through Invoke and coroutines started by string name, so
 * renaming those methods stops them without a compile error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

/// <summary>
/// Expects a Rigidbody2D, BoxCollider2D, tk2dSpriteAnimator and tk2dSprite on the same GameObject,
/// and an object tagged Player in the scene when Start runs.
/// </summary>
public class SnakeFireLeft : MonoBehaviour
{
    private Tweener myAnim;
    /// <summary>
    /// Replaced in Start by the transform of the Player-tagged object, so any value set in the
    /// Inspector is discarded.
    /// </summary>
    public Transform MainCharactor;
    private tk2dSpriteAnimator animator;
    /// <summary>
    /// World x recorded once at Start. The patrol runs from here to here plus Length, and the
    /// firing checks measure distance from this point too.
    /// </summary>
    private float positionSnakeStart;
    public GameObject Fire;
    /// <summary>
    /// Magnitudes of a shot's velocity; each snakeFire method chooses the signs.
    /// </summary>
    public float speedFireX;
    public float speedFireY;
    /// <summary>
    /// The live ice cube, kept so WaitForFrozen can destroy it. Only one is tracked, and a new cube
    /// is made only while checkIce is false.
    /// </summary>
    private GameObject cloneIce;
    public GameObject CubeIce;
    /// <summary>
    /// True while frozen. A frozen snake sits on the Default layer instead of Enemy, its startSnake
    /// stays false, and the holds, sprite flips and shots in Update are skipped.
    /// </summary>
    public bool checkIce;
    /// <summary>
    /// Freeze request set by an Ice projectile hit and consumed by Update. A request that arrives
    /// while already frozen is cleared by WaitForFrozen, so it neither extends nor chains the
    /// freeze.
    /// </summary>
    public bool startCubeIce;
    public bool snakeDie;
    /// <summary>
    /// Gates movement. While true, Update writes the velocity and enables the BoxCollider2D; while
    /// false, that collider is off and raises no trigger contacts.
    /// </summary>
    public bool startSnake;
    /// <summary>
    /// Current signed x speed. A positive value heads from positionSnakeStart toward the far end.
    /// </summary>
    public float VelocityX;
    /// <summary>
    /// VelocityX as it was at Start. It is reused as the outbound speed, and its negation as the
    /// return speed.
    /// </summary>
    public float startVelocity;
    /// <summary>
    /// Recomputed every frame as VelocityX &gt;= 0, so a speed of zero counts as outbound.
    /// </summary>
    public bool Left;
    /// <summary>
    /// Set at each turn-around and cleared by WaitForSleep 1 s later. While it is set, the speed
    /// restatement in Update does not run.
    /// </summary>
    public bool Sleep;
    /// <summary>
    /// StartLeft and StartRight record which turn was queued last. This lets each end queue its
    /// turn only once per arrival, even though Update sees the end condition every frame the snake
    /// waits there.
    /// </summary>
    public bool StartLeft;
    public bool StartRight;
    /// <summary>
    /// True while the player is within 1 unit of the snake horizontally, whatever the vertical
    /// distance.
    /// </summary>
    public bool checkPlayer;
    /// <summary>
    /// Shot cooldown: cleared when a shot is queued and set again by WaitForCheck 5 s later.
    /// </summary>
    public bool check = true;
    /// <summary>
    /// Set once contact with an EnemyE00 in RunFast has killed the snake.
    /// </summary>
    public bool checkEnemyE00;
    public GameObject SnakeDie;
    /// <summary>
    /// Patrol length in world units along x, measured from positionSnakeStart.
    /// </summary>
    public float Length;
    /// <summary>
    /// Only the values 90 and 270 turn on the hold and mirroring logic in Update.
    /// </summary>
    public int Rotate;
    public float Scale;
    /// <summary>
    /// Chooses where shots may be queued from. When true, the snake must be at least 1.5 units past
    /// its start (0.1 for the right-high shot); when false, it must be no more than 0.1 past its
    /// start.
    /// </summary>
    public bool checkSide;
    /// <summary>
    /// Horizontal range to the player within which a shot can be queued.
    /// </summary>
    public float distance;
    /// <summary>
    /// World x offset of the ice cube from the snake.
    /// </summary>
    public float distanceCubeIce;
    
    void Start()
    {


        GetComponent<Transform>().Rotate(0, 0, Rotate);
        // Reading the angle back means Rotate holds the combined rotation, normalised to 0–360 and
        // rounded to a whole number, so 89.99998 reads as 90. For example, an object at 0 with
        // Rotate set to -90 ends up as 270. Every 90 and 270 check below compares against this
        // value.
        Rotate = (int)(GetComponent<Transform>().localRotation.eulerAngles.z + 0.5f);
        // Sets the x scale to 1; for 90 and 270, Update later sets its sign.
        GetComponent<Transform>().localScale = new Vector3(1, Scale, 1);
        // Captured before Update can change VelocityX, so later turns always restore this
        // magnitude.
        startVelocity = VelocityX;
        positionSnakeStart = transform.position.x;
        animator = GetComponent<tk2dSpriteAnimator>();

        // FindGameObjectWithTag returns null when nothing is tagged Player, and reading .transform
        // on that throws.
        MainCharactor = GameObject.FindGameObjectWithTag("Player").transform;
      
    }

  
    void Update()
    {


        if (Mathf.Abs(GetComponent<Transform>().position.x - MainCharactor.transform.position.x) <= 1)
        {
            checkPlayer = true;
        }


        else
        {
            checkPlayer = false;
        }
        #region VelocityLeft


        if (VelocityX >= 0)
        {
            Left = true;
        }
        else
        {
            Left = false;
        }
        // While moving, the velocity is rewritten every frame with a y of zero, so any vertical
        // speed the body picked up is overwritten.
        if (startSnake)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(VelocityX, 0);
            GetComponent<BoxCollider2D>().enabled = true;
        }
        else
        {
            GetComponent<BoxCollider2D>().enabled = false;
        }
        // The layer is reassigned every frame, so it always follows checkIce whatever else changed
        // it.
        if (checkIce)
        {
            gameObject.layer = LayerMask.NameToLayer("Default");
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("Enemy");
        }
        // At the far end the snake turns around. The body is put to sleep each frame it waits
        // there, and the turn is queued once: Sleep blocks the speed restatement below for 1 s,
        // and VelocityRight flips VelocityX after 2 s. Left is cleared only for the rest of this
        // frame, because the next frame derives it from VelocityX again.
        if (Left)
        {
            // Example: with a start of 2 and a Length of 5, the outbound leg stops once x reaches
            // 7 or more.
            if (GetComponent<Transform>().position.x - positionSnakeStart >= Length)
            {
                GetComponent<Rigidbody2D>().Sleep();
                if (!StartRight)
                {
                    Sleep = true;
                    StartRight = true;
                    StartLeft = false;
                    Left = false;
                    // Invoke and StartCoroutine take method names as strings, so these must match
                    // the methods below exactly.
                    Invoke("VelocityRight", 2);
                    StartCoroutine("WaitForSleep");
                }
            }
        }
        if (!Left)
        {
            // The return end is the start position itself. Any x at or behind it counts, so an
            // overshoot still triggers the turn.
            if (positionSnakeStart - GetComponent<Transform>().position.x >= 0)
            {
                GetComponent<Rigidbody2D>().Sleep();
                if (!StartLeft)
                {
                    Sleep = true;
                    StartLeft = true;
                    StartRight = false;
                    Left = true;
                    Invoke("VelocityLeft", 2);
                    StartCoroutine("WaitForSleep");
                }
            }

        }
        #endregion
        // With the player near, a 90-degree snake holds only while it sits within 0.01 of the far
        // end. For a start of 0 and a Length of 4, x 4.005 holds while x 3.9 keeps moving. A
        // frozen snake skips this, so startSnake stays false until the thaw.
        if (Rotate == 90 && !checkIce)
        {
            if (checkPlayer)
            {
                if (Mathf.Abs(GetComponent<Transform>().position.x - positionSnakeStart - Length) <= 0.01f)
                {
                    startSnake = false;
                }
                else
                {
                    startSnake = true;
                }
            }
            else
            {
                startSnake = true;
            }

        }
        // This is the same hold for 270 degrees, but the stop point is the start position.
        if (Rotate == 270 && !checkIce)
        {
            if (checkPlayer)
            {
                if (GetComponent<Transform>().position.x - positionSnakeStart <= 0)
                {
                    startSnake = false;
                }
                else
                {
                    startSnake = true;
                }
            }
            else
            {
                startSnake = true;
            }

        }
        // After the first turn, VelocityX is reset every frame to the speed for the current leg
        // while the snake is inside the patrol and the 1 s post-turn window is over. Before any
        // turn, StartLeft and StartRight are both false, so VelocityX keeps its Inspector value.
        if (Left)
        {
            if (GetComponent<Transform>().position.x - positionSnakeStart < Length && Sleep == false)
            {
                if (StartLeft)
                {
                    VelocityX = startVelocity;
                }
            }
        }
        if (!Left)
        {
            // This test measures Length backwards from the start, and it holds anywhere between
            // the two ends of a normal patrol.
            if (positionSnakeStart - GetComponent<Transform>().position.x < Length && Sleep == false)
            {
                if (StartRight)
                {
                    VelocityX = -startVelocity;
                }
            }

        }
        // checkIce is set in the same step, so the next frame does not spawn a second cube, and
        // the 8 s thaw timer starts now.
        if (startCubeIce == true && !checkIce)
        {
            GetComponent<Rigidbody2D>().Sleep();
            startSnake = false;
            Ice();
            checkIce = true;
            StartCoroutine("WaitForFrozen");

        }
        // Replayed every frame while frozen, unless the snake is already dying.
        if (checkIce == true && !snakeDie)
        {
            animator.Play("SnakeFrozen");
        }
        #region ScaleSnakeUpDown
        // For 270, the x scale is +1 while the snake is at or below the player's height and -1
        // above it; 90 uses the opposite signs. A frozen snake keeps the last sign it had.
        if (Rotate == 270 && !checkIce)
        {
            if (transform.position.y <= MainCharactor.transform.position.y)
            {
                transform.localScale = new Vector3(1, Scale, 1);
            }
            else
            {
                transform.localScale = new Vector3(-1, Scale, 1);
            }
        }
        if (Rotate == 90 && !checkIce)
        {
            if (transform.position.y <= MainCharactor.transform.position.y)
            {
                transform.localScale = new Vector3(-1, Scale, 1);
            }
            else
            {
                transform.localScale = new Vector3(1, Scale, 1);
            }
        }
        #endregion
        // Each block matches one quadrant of the player relative to the snake, within distance
        // horizontally. The first match queues a shot and clears check, so later blocks skip in
        // the same frame. A player at exactly equal x or y matches two blocks, and the earlier one
        // wins.
        if (checkSide)
        {
            // Example: snake at (10, 5), player at (8, 3), distance 3. The x gap of 2 is within
            // range and the snake is higher, so SnakeLeftLow plays and snakeFireLeftLow sends fire
            // toward -x and -y 0.5 s later.
            if (transform.position.x - MainCharactor.transform.position.x >= 0)
            {
                if (transform.position.x - MainCharactor.transform.position.x <= distance)
                {
                    // Low or high is chosen only by comparing heights; the vertical distance
                    // itself has no limit.
                    if (transform.position.y >= MainCharactor.transform.position.y && check == true && !checkIce)
                    {
                        if (transform.position.x - positionSnakeStart >= 1.5f)
                        {
                            animator.Play("SnakeLeftLow");
                            Invoke("snakeFireLeftLow", 0.5f);
                            check = false;
                            StartCoroutine("WaitForCheck");
                        }
                    }
                }
            }
            if (transform.position.x - MainCharactor.transform.position.x >= 0)
            {
                if (transform.position.x - MainCharactor.transform.position.x <= distance)
                {
                    if (transform.position.y <= MainCharactor.transform.position.y && check == true && !checkIce)
                    {
                        if (transform.position.x - positionSnakeStart >= 1.5f)
                        {
                            animator.Play("SnakeLeftHigh");
                            Invoke("snakeFireLeftHigh", 0.5f);
                            check = false;
                            StartCoroutine("WaitForCheck");
                        }
                    }
                }
            }
            if (transform.position.x - MainCharactor.transform.position.x <= 0)
            {
                if (transform.position.x - MainCharactor.transform.position.x >= -distance)
                {
                    if (transform.position.y >= MainCharactor.transform.position.y && check == true && !checkIce)
                    {
                        if (transform.position.x - positionSnakeStart >= 1.5f)
                        {
                            animator.Play("SnakeLeftLow");
                            Invoke("snakeFireRightLow", 0.5f);
                            check = false;
                            StartCoroutine("WaitForCheck");
                        }
                    }
                }
            }
            if (transform.position.x - MainCharactor.transform.position.x <= 0)
            {
                if (transform.position.x - MainCharactor.transform.position.x >= -distance)
                {
                    if (transform.position.y <= MainCharactor.transform.position.y && check == true && !checkIce)
                    {
                        if (transform.position.x - positionSnakeStart >= 0.1f)
                        {
                            animator.Play("SnakeLeftHigh");
                            Invoke("snakeFireRightHigh", 0.5f);
                            check = false;
                            StartCoroutine("WaitForCheck");
                        }
                    }
                }
            }
        }
        // These are the same four quadrants, but shots are allowed only while the snake is no more
        // than 0.1 past positionSnakeStart, which covers the return end of the patrol.
        if (checkSide == false)
        {
            if (transform.position.x - MainCharactor.transform.position.x >= 0)
            {
                if (transform.position.x - MainCharactor.transform.position.x <= distance)
                {
                    if (transform.position.y >= MainCharactor.transform.position.y && check == true && !checkIce)
                    {
                        if (transform.position.x - positionSnakeStart <= 0.1f)
                        {
                            animator.Play("SnakeLeftLow");
                            Invoke("snakeFireLeftLow", 0.5f);
                            check = false;
                            StartCoroutine("WaitForCheck");
                        }
                    }
                }
            }
            if (transform.position.x - MainCharactor.transform.position.x >= 0)
            {
                if (transform.position.x - MainCharactor.transform.position.x <= distance)
                {
                    if (transform.position.y <= MainCharactor.transform.position.y && check == true && !checkIce)
                    {
                        if (transform.position.x - positionSnakeStart <= 0.1f)
                        {
                            animator.Play("SnakeLeftHigh");
                            Invoke("snakeFireLeftHigh", 0.5f);
                            check = false;
                            StartCoroutine("WaitForCheck");
                        }
                    }
                }
            }
            if (transform.position.x - MainCharactor.transform.position.x <= 0)
            {
                if (transform.position.x - MainCharactor.transform.position.x >= -distance)
                {
                    if (transform.position.y >= MainCharactor.transform.position.y && check == true && !checkIce)
                    {
                        if (transform.position.x - positionSnakeStart <= 0.1f)
                        {
                            animator.Play("SnakeLeftLow");
                            Invoke("snakeFireRightLow", 0.5f);
                            check = false;
                            StartCoroutine("WaitForCheck");
                        }
                    }
                }
            }
            if (transform.position.x - MainCharactor.transform.position.x <= 0)
            {
                if (transform.position.x - MainCharactor.transform.position.x >= -distance)
                {
                    if (transform.position.y <= MainCharactor.transform.position.y && check == true && !checkIce)
                    {
                        if (transform.position.x - positionSnakeStart <= 0.1f)
                        {
                            animator.Play("SnakeLeftHigh");
                            Invoke("snakeFireRightHigh", 0.5f);
                            check = false;
                            StartCoroutine("WaitForCheck");
                        }
                    }
                }
            }
        }




    }
    /// <summary>
    /// Left means a negative x speed and Low a negative y speed, matching the quadrant that queued
    /// the shot. The fire spawns at the snake's x and y with z forced to 0.
    /// </summary>
    void snakeFireLeftLow()
    {
        // The Fire prefab must carry a Rigidbody2D; otherwise GetComponent returns null and the
        // velocity write throws.
        GameObject fire = Instantiate(Fire);
        fire.transform.position = new Vector3(GetComponent<Transform>().position.x, GetComponent<Transform>().position.y, 0);
        fire.GetComponent<Rigidbody2D>().velocity = new Vector2(-speedFireX, -speedFireY);

    }
    void snakeFireLeftHigh()
    {
        GameObject fire = Instantiate(Fire);
        fire.transform.position = new Vector3(GetComponent<Transform>().position.x, GetComponent<Transform>().position.y, 0);
        fire.GetComponent<Rigidbody2D>().velocity = new Vector2(-speedFireX, speedFireY);
    }
    void snakeFireRightLow()
    {
        GameObject fire = Instantiate(Fire);
        fire.transform.position = new Vector3(GetComponent<Transform>().position.x, GetComponent<Transform>().position.y, 0);
        fire.GetComponent<Rigidbody2D>().velocity = new Vector2(speedFireX, -speedFireY);
    }
    void snakeFireRightHigh()
    {
        GameObject fire = Instantiate(Fire);
        fire.transform.position = new Vector3(GetComponent<Transform>().position.x, GetComponent<Transform>().position.y, 0);
        fire.GetComponent<Rigidbody2D>().velocity = new Vector2(speedFireX, speedFireY);
    }
    /// <summary>
    /// Started right after a shot is queued, so the 5 s includes the 0.5 s delay before the fire
    /// spawns.
    /// </summary>
    IEnumerator WaitForCheck()
    {
        yield return new WaitForSeconds(5);
        check = true;

    }
    /// <summary>
    /// The cube is spawned at the snake and parented to it, so it follows the snake and is
    /// destroyed along with it. It is then moved distanceCubeIce along world x.
    /// </summary>
    public void Ice()
    {
        // Rotated 90 degrees about z, whatever the snake's own rotation is.
        cloneIce = Instantiate(CubeIce, transform.position, Quaternion.Euler(0, 0, 90));
        Vector3 iceCubePosition = new Vector3(transform.position.x + distanceCubeIce, transform.position.y, transform.position.z);
        cloneIce.transform.SetParent(transform);
        cloneIce.transform.position = iceCubePosition;
    }
    /// <summary>
    /// Clearing startCubeIce here drops any ice hit that arrived during the freeze. Coroutines keep
    /// running while this component is disabled, so the thaw can happen off screen and
    /// OnBecameVisible later finds checkIce false.
    /// </summary>
    IEnumerator WaitForFrozen()
    {
        yield return new WaitForSeconds(8);
        DestroyObject(cloneIce);
        checkIce = false;
        startSnake = true;
        startCubeIce = false;

    }
    /// <summary>
    /// Shorter than the 2 s turn delay, so Sleep is already false when VelocityX flips.
    /// </summary>
    IEnumerator WaitForSleep()
    {
        yield return new WaitForSeconds(1);
        Sleep = false;

    }
    /// <summary>
    /// Called by name through Invoke 2 s after the snake reaches the far end.
    /// </summary>
    public void VelocityRight()
    {
        VelocityX = -startVelocity;
    }
    /// <summary>
    /// Called by name through Invoke 2 s after the snake reaches its start.
    /// </summary>
    public void VelocityLeft()
    {
        VelocityX = startVelocity;
    }
    /// <summary>
    /// Undoes OnBecameInvisible: turns this component, the animator and the sprite back on and,
    /// unless the snake is frozen, lets movement resume.
    /// </summary>
    public void OnBecameVisible()
    {
        enabled = true;
        GetComponent<tk2dSpriteAnimator>().enabled = true;
        GetComponent<tk2dSprite>().enabled = true;

        if (!checkIce)
        {
            startSnake = true;
        }
    }
    /// <summary>
    /// Update stops once this component is disabled, so the body is put to sleep rather than left
    /// with its last velocity. A frozen snake keeps startSnake false until WaitForFrozen resumes
    /// it.
    /// </summary>
    public void OnBecameInvisible()
    {
        enabled = false;
        GetComponent<tk2dSpriteAnimator>().enabled = false;
        GetComponent<tk2dSprite>().enabled = false;
        GetComponent<Rigidbody2D>().Sleep();
        if (!checkIce)
        {
            startSnake = false;
        }
    }
    /// <summary>
    /// Contacts that kill: any KillAll or Kill object, a ProjectileMain whose ProjectileB is named
    /// Fire, and Enemy-tagged objects of the listed types in certain states. An Ice projectile only
    /// sets startCubeIce, which Update then applies.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        // A snake already dying spawns no second death effect in the 0.1 s before it goes.
        if (snakeDie) return;
        if (collider.tag == "KillAll")
        {
            // The effect is rotated by -Rotate; a 90-degree snake gives -90 degrees.
            Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
            Destroy(gameObject, 0.1f);
            snakeDie = true;
        }


        if (collider.tag == "ProjectileMain")
        {
            // Every object tagged ProjectileMain must carry ProjectileB; otherwise GetComponent
            // returns null and reading NameProjectile throws.
            if (collider.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire")
            {
                Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                Destroy(gameObject, 0.1f);
                snakeDie = true;
            }

            if (collider.gameObject.GetComponent<ProjectileB>().NameProjectile == "Ice")
            {

                startCubeIce = true;
            }
        }




        if (collider.tag == "Kill")
        {
            Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
            Destroy(gameObject, 0.1f);
            snakeDie = true;
        }

        // Each enemy type is tested through its own component, so an Enemy-tagged object of any
        // other type never harms the snake.
        if (collider.tag == "Enemy")
        {
            if (collider.gameObject.GetComponent<EnemyE00>() != null)
            {
                // This guard applies to this branch alone.
                if (checkEnemyE00 == false)
                {
                    if (collider.gameObject.GetComponent<EnemyE00>().EnemyState.RunFast == true)
                    {
                        checkEnemyE00 = true;
                        Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                        Destroy(gameObject, 0.1f);
                        snakeDie = true;
                    }
                }
            }
            if (collider.gameObject.GetComponent<Enemy1>() != null)
            {
                if (collider.gameObject.GetComponent<Enemy1>().EnemyState.RunFast == true)

                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<Enemy1>() != null)
            {
                if (collider.gameObject.GetComponent<Enemy1>().EnemyState.Spin == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
                // A sleeping enemy kills the snake only while it is being held, and the effect
                // spawns unrotated here.
                if (collider.gameObject.GetComponent<Enemy1>().EnemyState.Sleep == true && collider.gameObject.GetComponent<Enemy1>().holding == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE01>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE01>().EnemyState.Spin == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
                if (collider.gameObject.GetComponent<EnemyE01>().EnemyState.Sleep == true && collider.gameObject.GetComponent<EnemyE01>().holding == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            // This if has no braces; it governs only the Spin test beneath it.
            if (collider.gameObject.GetComponent<EnemyE16>() != null)
                if (collider.gameObject.GetComponent<EnemyE16>().EnemyState.Spin == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }

            // A frozen enemy of any listed type kills the snake on contact.
            if (collider.gameObject.GetComponent<Enemy1>() != null)
            {
                if (collider.gameObject.GetComponent<Enemy1>().EnemyState.Frozen == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE00>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE00>().EnemyState.Frozen == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE01>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE01>().EnemyState.Frozen == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE02>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE02>().EnemyState.Frozen == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE04>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE04>().EnemyState.Frozen == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE06>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE06>().EnemyState.Frozen == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE07>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE07>().EnemyState.Frozen == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE07B>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE07B>().EnemyState.Frozen == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE10>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE10>().EnemyState.Frozen == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE11>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE11>().EnemyState.Frozen == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE12>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE12>().EnemyState.Frozen == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE15>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE15>().EnemyState.Frozen == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE16>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE16>().EnemyState.Frozen == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE13>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE13>().EnemyState.Frozen == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE14>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE14>().EnemyState.Frozen == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.Euler(0, 0, -Rotate));
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }

        }
    }
}
