/*
 * Detects a player landing on top of this bullet enemy and bounces them upward, picking one of
 * three branches from the EnemyE03IdleBullet state flags Sleep and Spin. Update runs all three
 * casts each frame, and each lays a row of upward rays along the collider's top edge. A hit on a
 * falling Controller raises a public flag for 0.1 s and sets the controller's vertical force to
 * KnockbackForce. Separate cooldown booleans, reset by coroutines started by name, limit each
 * branch to one contact per window. The spin branch is armed only after the sleep branch's
 * cooldown coroutine has run.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class StompableE03Bullet : MonoBehaviour
{

    public EnemyE03IdleBullet enemy;
    public bool hit;
    public bool hitRight;
    public bool hitLeft;
    public bool hitSleep;
    public bool hitSpin;

    protected BoxCollider2D _boxCollider;
    public LayerMask PlayerMask;

    public AISimpleWalk aiSimpleWalk;


    /// <summary>
    /// Starts false and only WaitForCheckSleep sets it true, so a spinning enemy bounces no one
    /// until a sleeping-state contact has happened.
    /// </summary>
    private bool checkSpin = false;
    /// <summary>
    /// Set by setTeen. While it is false, contacts still use up the cooldowns but no flag is raised
    /// and no force is applied.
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
    /// Awake, non-spinning branch. The ray row spans the top edge plus Offset on each side: a box
    /// from x=2 to x=3 with 5 rays gives origins 1.9, 2.2, 2.5, 2.8 and 3.1.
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
        // The first ray to hit ends the loop, and only its collider is checked for a Controller.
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
            // Cleared before the falling test, so any contact, falling or not, blocks this branch
            // for the next 0.1 s.
            check = false;
            // Started by method name; the string must match WaitForCheck exactly or the cooldown
            // never resets.
            StartCoroutine("WaitForCheck");

            Controller controller = initialHits[SuccessfulInitialCastIndex].collider.GetComponent<Controller>();

            // Requiring IsFalling keeps a player rising through the rays from being launched.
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
    /// Sleeping branch, with rays exactly as wide as the collider and checkSleep as its cooldown.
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
    /// Reopens the sleep branch and is also the only code that arms the spin branch.
    /// </summary>
    IEnumerator WaitForCheckSleep()
    {
        yield return new WaitForSeconds(0.1f);
        checkSleep = true;
        checkSpin = true;
    }



    /// <summary>
    /// Spinning branch with 0.25-long rays and a fixed 0.05 widening; its 0.2 s cooldown is the
    /// longest of the three.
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
    /// Draws the ray for Scene-view debugging and returns the nearest hit on the mask within the
    /// distance; the result is false when nothing was hit.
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
