/*
 * Moves the object up and down along a vertical path from its start height to Length units above
 * it, pausing at each end, and freezes it or destroys it on trigger contacts. Each frame, Update
 * reads the player's horizontal distance and sets Up from the sign of VelocityY. While startSnake
 * is set, it writes VelocityY into the Rigidbody2D. At each end it sleeps the body, swaps the
 * StartUp/StartDown latches and queues VelocityUp or VelocityDown by Invoke. Trigger hits either
 * spawn SnakeDie and destroy the object, or set startCubeIce, which Update turns into an ice cube
 * child and an 8-second freeze that WaitForFrozen ends.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Snake : MonoBehaviour
{
    private Tweener myAnim;
    /// <summary>
    /// Height above posStart where the rise stops, compared each frame against position.y -
    /// posStart.
    /// </summary>
    public float Length;
    public tk2dSpriteAnimator animator;
    /// <summary>
    /// Ice cube made by Ice and destroyed by WaitForFrozen; only the latest instance is held here.
    /// </summary>
    private GameObject cloneIce;
    public GameObject CubeIce;
    /// <summary>
    /// True while frozen: it holds the snake still, stops the Scale-based restart, moves it to the
    /// Default layer and selects the SnakeFrozen clip.
    /// </summary>
    public bool checkIce;
    /// <summary>
    /// Freeze request set by an Ice projectile hit; Update acts on it only while checkIce is false,
    /// so a hit during a freeze is dropped when WaitForFrozen clears it.
    /// </summary>
    public bool startCubeIce;
    /// <summary>
    /// World y recorded in Start; the bottom of the path, where the descent stops.
    /// </summary>
    public float posStart;
    /// <summary>
    /// Set on a fatal hit; it stops Update from changing clips and makes later triggers return
    /// early.
    /// </summary>
    public bool snakeDie;
    /// <summary>
    /// While true, Update pushes VelocityY into the body and enables the box collider; while false,
    /// the collider is off.
    /// </summary>
    public bool startSnake;
    /// <summary>
    /// Signed vertical speed; its sign alone decides Up each frame.
    /// </summary>
    public float VelocityY;
    /// <summary>
    /// Copied from VelocityY in Start. VelocityUp uses it as is and VelocityDown negates it, so
    /// with an inspector value of 3 the rise is +3 and the descent -3.
    /// </summary>
    public float startVelocity;
    public bool Up;
    /// <summary>
    /// True for the first second after each turn, cleared by WaitForSleep; it blocks the speed
    /// catch-up in Update.
    /// </summary>
    public bool Sleep;
    /// <summary>
    /// StartUp and StartDown are latches, so each end queues its Invoke once; reaching the opposite
    /// end resets them.
    /// </summary>
    public bool StartUp;
    public bool StartDown;
    public float Scale;
    public GameObject SnakeDie;
    public GameObject Mainchar;
    public bool check;
    /// <summary>
    /// Vertical offset from the snake at which Ice places the cube.
    /// </summary>
    public float distanceCubeIce;
    /// <summary>
    /// Set on the first lethal RunFast contact with an EnemyE00; it guards only that branch.
    /// </summary>
    public bool checkEnemyE00;

    // Use this for initialization
    void Start()
    {
        // Only the y scale comes from Scale. The Scale check in Update auto-starts motion only
        // when Scale is exactly 1.
        GetComponent<Transform>().localScale = new Vector3(1.0f,Scale, 1.0f);
        startVelocity = VelocityY;
        animator = GetComponent<tk2dSpriteAnimator>();
        posStart = GetComponent<Transform>().position.y;
        Mainchar = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        
        // Marks the player as horizontally within 1 unit. The Scale check below uses this to hold
        // the snake at its start point.
        if (Mathf.Abs(GetComponent<Transform>().position.x- Mainchar.transform.position.x)<=1)
        {
            check = true;
        }
        else check = false;

        // Zero velocity counts as upward. With VelocityY = -2, Up is false and only the bottom
        // check below applies.
        if (VelocityY>=0)
        {
            Up = true;
        }
        else Up = false;
        if (startSnake)
        {
            // Written every frame, so a change to VelocityY by VelocityUp, VelocityDown or the
            // catch-up below reaches the body on the next Update.
            GetComponent<Rigidbody2D>().velocity = new Vector2(0f, VelocityY);
            // A stopped snake (frozen, held by the Scale check or off screen) gets no trigger
            // contacts through this collider.
            GetComponent<BoxCollider2D>().enabled = true;
        }
        else GetComponent<BoxCollider2D>().enabled = false;
        if (Up)
        {
            // Top of the path. Sleeping the body stops it at once, and again each frame it waits
            // there. The turn is queued once: VelocityDown reverses it 2 seconds later.
            if ((GetComponent<Transform>().position.y - posStart)>= Length)
            {
                GetComponent<Rigidbody2D>().Sleep();
                if (!StartDown)
                {
                    Sleep = true;

                    StartDown = true;
                    StartUp = false;
                    Up = false;
                    // VelocityDown runs 2 seconds after this. WaitForSleep clears Sleep after 1
                    // second, so the speed catch-up below stays blocked for the first second.
                    Invoke("VelocityDown", 2f);
                    StartCoroutine("WaitForSleep");
                }
            }
        }
        if (!Up)
        {
            // The snake is back at or below its start point. It pauses, then VelocityUp sends it
            // up again after 2 seconds, queued once as at the top.
            if ((posStart-GetComponent<Transform>().position.y) >= 0)
            {
                GetComponent<Rigidbody2D>().Sleep();
                if (!StartUp)
                {
                    Sleep = true;

                    StartUp = true;
                    StartDown = false;
                    Up = true;
                    Invoke("VelocityUp", 2f);
                    StartCoroutine("WaitForSleep");
                }
            }
        }

        // Exact float comparison: any other Scale leaves startSnake to the freeze and visibility
        // handlers. Example: player within 1 unit and snake at or below posStart gives false, so
        // it waits at the base; once it is above posStart it keeps moving even with the player
        // close.
        if (Scale==1 && !checkIce)
        {
            if (check)
            {
                if (GetComponent<Transform>().position.y - posStart <= 0)
                {
                    startSnake = false;
                }
                else startSnake = true;
            }
            else startSnake = true;
        }
        

        if (checkIce)
        {
            // Name lookups run every frame; the layer changes only with checkIce.
            gameObject.layer = LayerMask.NameToLayer("Default");
        }
        else gameObject.layer = LayerMask.NameToLayer("Enemy");

        if (Up)
        {
            // During the climb, once the 1-second Sleep window has passed, this resets VelocityY
            // to startVelocity each frame, so any other write to it before the top is overwritten.
            // It cannot fire at the bottom because Up stays false there until VelocityUp makes
            // VelocityY non-negative.
            if ((GetComponent<Transform>().position.y - posStart) < Length && !Sleep && StartUp)
            {
                VelocityY = startVelocity;
            }
               
        }
        if (!Up)
        {
            // Mirror of the rise: while above posStart after a top turn, VelocityY is held at
            // -startVelocity.
            if ((posStart - GetComponent<Transform>().position.y) < 0 && !Sleep && StartDown)
            {
                VelocityY = -startVelocity;
            }
        }
        // Runs once per freeze because checkIce is set at once. Clearing startSnake turns the
        // collider off on the next frame, and the coroutine is started by name.
        if (startCubeIce && !checkIce)
        {
            GetComponent<Rigidbody2D>().Sleep();
            startSnake = false;
            Ice();
            checkIce = true;
            StartCoroutine("WaitForFrozen");
        }
        if (checkIce&&!snakeDie)
        {
            // The clip is chosen from checkIce each frame; after death neither branch runs and the
            // current clip stays.
            animator.Play("SnakeFrozen");
        }
        if (!checkIce && !snakeDie)
        {
            animator.Play("Snake");
        }
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        // A snake already dying spawns no second effect in the 0.1 seconds before it goes.
        if (snakeDie) return;
        // Every lethal branch does the same three steps: spawn SnakeDie at the current position,
        // destroy this object after 0.1 seconds and set snakeDie.
        if (collider.tag == "KillAll")
        {
            Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
            Destroy(gameObject,0.1f);
            snakeDie = true;
        }
        if (collider.tag == "ProjectileMain")
        {
            // Fire kills. Ice only sets startCubeIce, and the freeze happens in the next Update.
            // Any other projectile name has no effect.
            if (collider.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire")
            {
                Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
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
            Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
            Destroy(gameObject,0.1f);
            snakeDie = true;
        }
        // An enemy contact is lethal only in certain states. RunFast counts for EnemyE00 and
        // Enemy1; Spin for Enemy1, EnemyE01 and EnemyE16; Sleep while holding for Enemy1 and
        // EnemyE01; Frozen for each listed type. Other states pass through.
        if (collider.tag == "Enemy")
        {
            if(collider.gameObject.GetComponent<EnemyE00>()!=null && checkEnemyE00==false)
            {
                if(collider.gameObject.GetComponent<EnemyE00>().EnemyState.RunFast == true)
                {
                    checkEnemyE00 = true;
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<Enemy1>() != null)
            {
                if (collider.gameObject.GetComponent<Enemy1>().EnemyState.RunFast == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
                if (collider.gameObject.GetComponent<Enemy1>().EnemyState.Sleep == true && collider.gameObject.GetComponent<Enemy1>().holding == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }

            }
            if (collider.gameObject.GetComponent<Enemy1>() != null)
            {
                if (collider.gameObject.GetComponent<Enemy1>().EnemyState.Spin == true)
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
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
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
            if (collider.gameObject.GetComponent<EnemyE16>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE16>().EnemyState.Spin == true)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }

            if (collider.gameObject.GetComponent<Enemy1>() != null)
            {
                if (collider.gameObject.GetComponent<Enemy1>().EnemyState.Frozen)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            // Frozen EnemyE00 contacts are not guarded by checkEnemyE00.
            if (collider.gameObject.GetComponent<EnemyE00>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE00>().EnemyState.Frozen)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE01>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE01>().EnemyState.Frozen)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE02>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE02>().EnemyState.Frozen)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE04>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE04>().EnemyState.Frozen)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE06>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE06>().EnemyState.Frozen)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE07>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE07>().EnemyState.Frozen)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE07B>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE07B>().EnemyState.Frozen)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE10>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE10>().EnemyState.Frozen)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE11>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE11>().EnemyState.Frozen)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE12>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE12>().EnemyState.Frozen)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE15>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE15>().EnemyState.Frozen)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE16>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE16>().EnemyState.Frozen)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE13>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE13>().EnemyState.Frozen)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
            if (collider.gameObject.GetComponent<EnemyE14>() != null)
            {
                if (collider.gameObject.GetComponent<EnemyE14>().EnemyState.Frozen)
                {
                    Instantiate(SnakeDie, GetComponent<Transform>().position, Quaternion.identity);
                    Destroy(gameObject, 0.1f);
                    snakeDie = true;
                }
            }
        }
       
    }
    /// <summary>
    /// Parents the cube to the snake so it follows it, then sets the world position. Example: snake
    /// at y = 2 with distanceCubeIce 0.5 puts the cube at y = 2.5.
    /// </summary>
    public void Ice()
    {
        cloneIce = Instantiate(CubeIce, transform.position, Quaternion.identity);
        Vector3 iceCubePosition = new Vector3(transform.position.x, transform.position.y + distanceCubeIce, transform.position.z);
        cloneIce.transform.SetParent(transform);
        cloneIce.transform.position = iceCubePosition;
    }
    /// <summary>
    /// Started by Update when a freeze begins. After 8 seconds it removes the cube, ends the freeze
    /// and restarts motion. startCubeIce is cleared last, so Ice hits during the freeze do not
    /// trigger a second one.
    /// </summary>
    IEnumerator WaitForFrozen()
    {
        yield return new WaitForSeconds(8f);
        DestroyObject(cloneIce);
        checkIce = false;
        startSnake = true;
        startCubeIce = false;
    }
    /// <summary>
    /// Ends the 1-second pause after each turn by clearing Sleep, which lets the catch-up in Update
    /// run again.
    /// </summary>
    IEnumerator WaitForSleep()
    {
        yield return new WaitForSeconds(1f);
        Sleep = false;
    }
    /// <summary>
    /// Called only through Invoke by its string name, so a rename stops the descent without a
    /// compile error. It is also Unity behaviour that Invoke runs while the component is disabled.
    /// </summary>
    public void VelocityDown()
    {
        VelocityY = -startVelocity;
    }
    /// <summary>
    /// Invoked by name from the bottom turn; after this, Up becomes true on the next Update and the
    /// rise starts.
    /// </summary>
    public void VelocityUp()
    {
        VelocityY = startVelocity;
    }
    public void OnBecameVisible()
    {
        // Resumes Update, which OnBecameInvisible stopped.
        this.enabled = true;
        GetComponent<tk2dSpriteAnimator>().enabled = true;
        GetComponent<tk2dSprite>().enabled = true;
        // A frozen snake stays still; WaitForFrozen restarts it.
        if (!checkIce)
        {
            startSnake = true;
        }
    }
    /// <summary>
    /// Off screen, Update stops, the sprite and animation are hidden, and the body is put to sleep.
    /// The snake resumes from where it stopped once it is visible again and not frozen.
    /// </summary>
    public void OnBecameInvisible()
    {
        this.enabled = false;
        GetComponent<tk2dSpriteAnimator>().enabled = false;
        GetComponent<tk2dSprite>().enabled = false;
        startSnake = false;
        // Disabling the component does not cancel pending Invoke calls or coroutines, so a queued
        // VelocityUp or VelocityDown or a running WaitForFrozen still fires off screen and changes
        // the state used when the snake is visible again.
        GetComponent<Rigidbody2D>().Sleep();
       
    }

}
