/*
 * Detects a player landing on top of this enemy and bounces them upward, choosing one of three
 * branches by the enemy's Sleep and Spin state. Each frame Update casts a short row of upward rays
 * from the collider's top edge for every branch. A hit on a falling Controller raises a public
 * flag and sets the controller's vertical force to KnockbackForce. Each branch has its own
 * cooldown boolean that a named coroutine resets. The spin branch stays shut until the sleep
 * branch's cooldown coroutine has run once.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class StompableE01 : MonoBehaviour
{

    public EnemyE01 enemy;
    public bool hit;
    public bool hitRight;
    public bool hitLeft;
    public bool hitSleep;
    public bool hitSpin;

    protected BoxCollider2D _boxCollider;
    public LayerMask PlayerMask;

    public AISimpleWalk aiSimpleWalk;


    /// <summary>
    /// Starts false and only WaitForCheckSleep sets it true, so spin bounces are ignored until a
    /// sleeping-state contact has been registered.
    /// </summary>
    private bool checkSpin = false;
    /// <summary>
    /// Gate for all three bounce branches, set by setTeen. While it is false, contacts still use up
    /// the cooldowns but raise no flag and apply no force.
    /// </summary>
    private bool teen = true;

    public int NumberOfRays = 5;
    public float KnockbackForce = 15f;
    public LayerMask PlayerMask1;

    private bool check = true;
    private float Offset = 0.1f;

    private bool checkSleep = true;
    protected virtual void Start()
    {
        _boxCollider = GetComponent<BoxCollider2D>();
    }


    protected virtual void Update()
    {
        CastRaysAbove();
        CastRaysAbovePlayer();
        CastRaysAboveSpin();
    }


    /// <summary>
    /// Handles the awake, non-spinning enemy. Rays start on the collider's top edge, widened by
    /// Offset on both sides: for a box from x=0 to x=1 with 5 rays the origins are -0.1, 0.2, 0.5,
    /// 0.8 and 1.1.
    /// </summary>
    protected virtual void CastRaysAbove()
    {
        // we determine the length of the ray we're going to cast
        float RayLength = 0.3f;
        bool hitConnect = false;
        int SuccessfulInitialCastIndex = 0;
        Vector2 startPoint = new Vector2(_boxCollider.bounds.min.x - Offset, _boxCollider.bounds.max.y);
        Vector2 endPoint = new Vector2(_boxCollider.bounds.max.x + Offset, _boxCollider.bounds.max.y);

        RaycastHit2D[] initialHits = new RaycastHit2D[NumberOfRays];
        // Casts left to right and stops at the first ray that hits, so only that ray's collider is
        // examined.
        for (int i = 0; i < NumberOfRays; i++)
        {
            Vector2 RayOriginPoint = Vector2.Lerp(startPoint, endPoint, (float)i / (float)(NumberOfRays - 1));
            initialHits[i] = CorgiRayCast(RayOriginPoint, Vector2.up, RayLength, PlayerMask, true, Color.black);

            // if the ray found something and we haven't found anything yet, we mark it
            if (initialHits[i])
            {
                hitConnect = true;
                SuccessfulInitialCastIndex = i;
                break;
            }
        }

        if (hitConnect && check && !enemy.EnemyState.Sleep && !enemy.EnemyState.Spin)
        {
            // The cooldown drops on any contact, even when the controller is not falling, so one
            // touch is handled at most once per 0.1 s window.
            check = false;
            // The coroutine is started by method name, so renaming WaitForCheck without changing
            // this string stops the cooldown from ever resetting.
            StartCoroutine("WaitForCheck");

            Controller controller = initialHits[SuccessfulInitialCastIndex].collider.GetComponent<Controller>();

            // IsFalling keeps a player who is jumping upward through the rays from being bounced.
            if (controller != null && teen && controller.State.IsFalling)
            {
                hit = true;
                StartCoroutine("WaitForHit");
                if (!enemy.EnemyState.Sleep)
                {
                    controller.SetVerticalForce(KnockbackForce);
                }

            }

        }

    }

    IEnumerator WaitForHit()
    {
        yield return new WaitForSeconds(0.1f);
        hit = false;
    }


    IEnumerator WaitForCheck()
    {
        yield return new WaitForSeconds(0.1f);
        check = true;
    }
    /// <summary>
    /// Handles the sleeping enemy, with rays spanning exactly the collider's width and no Offset;
    /// its cooldown is checkSleep.
    /// </summary>
    protected virtual void CastRaysAbovePlayer()
    {
        // we determine the length of the ray we're going to cast
        float RayLength = 0.3f;
        bool hitConnect = false;
        int SuccessfulInitialCastIndex = 0;
        Vector2 startPoint = new Vector2(_boxCollider.bounds.min.x, _boxCollider.bounds.max.y);
        Vector2 endPoint = new Vector2(_boxCollider.bounds.max.x, _boxCollider.bounds.max.y);

        RaycastHit2D[] initialHits = new RaycastHit2D[NumberOfRays];
        for (int i = 0; i < NumberOfRays; i++)
        {
            Vector2 RayOriginPoint = Vector2.Lerp(startPoint, endPoint, (float)i / (float)(NumberOfRays - 1));
            initialHits[i] = CorgiRayCast(RayOriginPoint, Vector2.up, RayLength, PlayerMask, true, Color.black);

            // if the ray found something and we haven't found anything yet, we mark it
            if (initialHits[i])
            {
                hitConnect = true;
                SuccessfulInitialCastIndex = i;
                break;
            }
        }

        if (hitConnect && checkSleep && enemy.EnemyState.Sleep)
        {
            checkSleep = false;
            StartCoroutine("WaitForCheckSleep");

            Controller controller = initialHits[SuccessfulInitialCastIndex].collider.GetComponent<Controller>();
            if (controller != null && teen && !enemy.EnemyState.Spin && controller.State.IsFalling)
            {
                hitSleep = true;
                StartCoroutine("WaitForHitSleep");

                controller.SetVerticalForce(KnockbackForce);


            }

        }

    }

    IEnumerator WaitForHitSleep()
    {
        yield return new WaitForSeconds(0.1f);
        hitSleep = false;
    }
    /// <summary>
    /// Besides reopening the sleep branch, this is the only place that arms the spin branch.
    /// </summary>
    IEnumerator WaitForCheckSleep()
    {
        yield return new WaitForSeconds(0.1f);
        checkSleep = true;
        checkSpin = true;
    }



    /// <summary>
    /// Handles the spinning enemy with shorter rays (0.25) and a fixed 0.05 widening; its cooldown
    /// lasts 0.2 s, twice that of the other branches.
    /// </summary>
    protected virtual void CastRaysAboveSpin()
    {
        // we determine the length of the ray we're going to cast
        float RayLength = 0.25f;
        bool hitConnect = false;
        int SuccessfulInitialCastIndex = 0;
        Vector2 startPoint = new Vector2(_boxCollider.bounds.min.x - 0.05f, _boxCollider.bounds.max.y);
        Vector2 endPoint = new Vector2(_boxCollider.bounds.max.x + 0.05f, _boxCollider.bounds.max.y);

        RaycastHit2D[] initialHits = new RaycastHit2D[NumberOfRays];
        for (int i = 0; i < NumberOfRays; i++)
        {
            Vector2 RayOriginPoint = Vector2.Lerp(startPoint, endPoint, (float)i / (float)(NumberOfRays - 1));
            initialHits[i] = CorgiRayCast(RayOriginPoint, Vector2.up, RayLength, PlayerMask, true, Color.black);

            // if the ray found something and we haven't found anything yet, we mark it
            if (initialHits[i])
            {
                hitConnect = true;
                SuccessfulInitialCastIndex = i;
                break;
            }
        }

        if (hitConnect && checkSpin && enemy.EnemyState.Spin)
        {
            checkSpin = false;
            StartCoroutine("WaitForCheckSpin");
            Controller controller = initialHits[SuccessfulInitialCastIndex].collider.GetComponent<Controller>();
            if (controller != null && teen && !enemy.EnemyState.Sleep && controller.State.IsFalling)
            {
                hitSpin = true;
                StartCoroutine("WaitForHitSpin");

                if (!enemy.EnemyState.Sleep || !enemy.EnemyState.WakeUp)
                {
                    controller.SetVerticalForce(KnockbackForce);
                }
            }

        }

    }

    IEnumerator WaitForHitSpin()
    {
        yield return new WaitForSeconds(0.1f);
        hitSpin = false;
    }
    IEnumerator WaitForCheckSpin()
    {
        yield return new WaitForSeconds(0.2f);
        checkSpin = true;
    }


    /// <summary>
    /// Draws the ray in the Scene view, then returns the first hit on the mask within the distance;
    /// the returned struct converts to false when nothing was hit.
    /// </summary>
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }
    public void setTeen(bool ten)
    {
        teen = ten;
    }
}
