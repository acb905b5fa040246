/*
 * Detects a player on top of or beside this enemy. Upward rays bounce a falling player with
 * KnockbackForce in three branches chosen by the EnemyE16 Sleep and Spin states. Two side rows
 * report contact on the left and right faces through hitLeft and hitRight. Update runs the awake
 * stomp, left, right, sleep and spin casts in that order each frame. Bounce flags pulse for only
 * 0.01 s, while cooldowns last 0.3 to 0.5 s. The spin branch is live from the start and does not
 * require the player to be falling.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class StompableE16 : MonoBehaviour
{

    public EnemyE16 enemy;
    public bool hit;
    public bool hitRight;
    public bool hitLeft;
    public bool hitSleep;
    public bool hitSpin;

    protected BoxCollider2D _boxCollider;
    public LayerMask PlayerMask;
    /// <summary>
    /// Layer mask used only by the side-facing rays; the upward rays use PlayerMask.
    /// </summary>
    public LayerMask PlayerMask1;
    public AISimpleWalk aiSimpleWalk;

    /// <summary>
    /// Set by setTeen; while false, the upward branches still use up their cooldowns but neither
    /// flag nor force is applied. The side rays ignore it.
    /// </summary>
    private bool teen = true;

    public int NumberOfRays = 5;
    public float KnockbackForce = 15f;


    private bool check = true;
    private float Offset = 0.1f;

    private bool checkSleep = true;
    /// <summary>
    /// Starts true and only WaitForCheckSpin resets it, so the spin branch works from the first
    /// frame, independent of the sleep branch.
    /// </summary>
    private bool checkSpin = true;
    protected virtual void Start()
    {
        _boxCollider = GetComponent<BoxCollider2D>();
    }


    protected virtual void Update()
    {
        CastRaysAbove();
        CastRaysLeft();
        CastRaysRight();
        CastRaysAbovePlayer();
        CastRaysAboveSpin();
    }


    /// <summary>
    /// Awake, non-spinning branch: 0.2-long rays spanning exactly the collider's top edge, neither
    /// widened nor inset.
    /// </summary>
    protected virtual void CastRaysAbove()
    {
        // we determine the length of the ray we're going to cast
        float RayLength = 0.2f;
        bool hitConnect = false;
        int SuccessfulInitialCastIndex = 0;
        Vector2 startPoint = new Vector2(_boxCollider.bounds.min.x, _boxCollider.bounds.max.y);
        Vector2 endPoint = new Vector2(_boxCollider.bounds.max.x, _boxCollider.bounds.max.y);

        RaycastHit2D[] initialHits = new RaycastHit2D[NumberOfRays];
        for (int i = 0; i < NumberOfRays; i++)
        {
            // With 5 rays the Lerp fractions are 0, 0.25, 0.5, 0.75 and 1, spreading the origins
            // evenly from startPoint to endPoint.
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
            // Dropped on any contact, even when the controller is not falling, and reopened by
            // WaitForCheck 0.3 s later.
            check = false;
            // Coroutines are started by method name, so this string must match the method exactly
            // or the cooldown never clears.
            StartCoroutine("WaitForCheck");

            Controller controller = initialHits[SuccessfulInitialCastIndex].collider.GetComponent<Controller>();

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
        // 0.01 s is shorter than a typical frame of about 0.017 s at 60 fps, so the flag normally
        // reads true for only about one frame.
        yield return new WaitForSeconds(0.01f);
        hit = false;
    }


    IEnumerator WaitForCheck()
    {
        yield return new WaitForSeconds(0.3f);
        check = true;
    }
    protected virtual void CastRaysAbovePlayer()
    {
        // we determine the length of the ray we're going to cast
        float RayLength = 0.2f;
        bool hitConnect = false;
        int SuccessfulInitialCastIndex = 0;
        // Sleeping branch, with the row inset by Offset: a box from x=0 to x=1 with 5 rays gives
        // origins 0.1, 0.3, 0.5, 0.7 and 0.9.
        Vector2 startPoint = new Vector2(_boxCollider.bounds.min.x + Offset, _boxCollider.bounds.max.y);
        Vector2 endPoint = new Vector2(_boxCollider.bounds.max.x - Offset, _boxCollider.bounds.max.y);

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
            // If Sleep and Spin are both set, the cooldown still drops but no bounce happens.
            if (controller != null && teen && !enemy.EnemyState.Spin && controller.State.IsFalling)
            {
                Debug.Log("sleep -> spin");
                hitSleep = true;
                StartCoroutine("WaitForHitSleep");

                controller.SetVerticalForce(KnockbackForce);


            }

        }

    }

    IEnumerator WaitForHitSleep()
    {
        yield return new WaitForSeconds(0.01f);
        hitSleep = false;
    }
    /// <summary>
    /// Reopens only the sleep branch after 0.5 s; the spin branch keeps its own cooldown.
    /// </summary>
    IEnumerator WaitForCheckSleep()
    {
        yield return new WaitForSeconds(0.5f);
        checkSleep = true;
    }



    /// <summary>
    /// Spinning branch, with the shortest rays (0.15) and a 0.05 inset on each side.
    /// </summary>
    protected virtual void CastRaysAboveSpin()
    {
        // we determine the length of the ray we're going to cast
        float RayLength = 0.15f;
        bool hitConnect = false;
        int SuccessfulInitialCastIndex = 0;
        Vector2 startPoint = new Vector2(_boxCollider.bounds.min.x + 0.05f, _boxCollider.bounds.max.y);
        Vector2 endPoint = new Vector2(_boxCollider.bounds.max.x - 0.05f, _boxCollider.bounds.max.y);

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
            // There is no IsFalling test here, so a player moving upward into the rays is bounced
            // and flagged as well.
            if (controller != null && teen && !enemy.EnemyState.Sleep)
            {
                Debug.Log("spin -> sleep");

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
        yield return new WaitForSeconds(0.01f);
        hitSpin = false;
    }
    IEnumerator WaitForCheckSpin()
    {
        yield return new WaitForSeconds(0.5f);
        checkSpin = true;
    }



    /// <summary>
    /// Rays run along the right face with their origins trimmed 0.1 from the top and bottom. For a
    /// box from y=0 to y=1 with 5 rays the origins are at y=0.1, 0.3, 0.5, 0.7 and 0.9, each cast
    /// 0.2 to the right on PlayerMask1.
    /// </summary>
    protected virtual void CastRaysRight()
    {

        float RayLength = 0.2f;
        bool hitConnect = false;
        int SuccessfulInitialCastIndex = 0;
        Vector2 startPoint = new Vector2(_boxCollider.bounds.max.x, _boxCollider.bounds.min.y + 0.1f);
        Vector2 endPoint = new Vector2(_boxCollider.bounds.max.x, _boxCollider.bounds.max.y - 0.1f);
        RaycastHit2D[] initialHits = new RaycastHit2D[NumberOfRays];
        for (int i = 0; i < NumberOfRays; i++)
        {
            Vector2 RayOriginPoint = Vector2.Lerp(startPoint, endPoint, (float)i / (float)(NumberOfRays - 1));
            initialHits[i] = CorgiRayCast(RayOriginPoint, Vector2.right, RayLength, PlayerMask1, true, Color.black);

            // if the ray found something and we haven't found anything yet, we mark it
            if (initialHits[i])
            {
                hitConnect = true;
                SuccessfulInitialCastIndex = i;
                break;
            }
        }

        // There is no cooldown, falling or teen check here, so every frame of contact starts
        // another WaitForHitRight, each clearing the flag 0.3 s after it began.
        if (hitConnect)
        {
            Controller controller = initialHits[SuccessfulInitialCastIndex].collider.GetComponent<Controller>();
            if (controller != null)
            {
                hitRight = true;
                StartCoroutine("WaitForHitRight");
            }
        }
    }


    IEnumerator WaitForHitRight()
    {
        yield return new WaitForSeconds(0.3f);
        hitRight = false;
    }


    /// <summary>
    /// Mirror of CastRaysRight for the left face: same trimmed vertical row and 0.2 length, cast
    /// leftward on PlayerMask1.
    /// </summary>
    protected virtual void CastRaysLeft()
    {

        float RayLength = 0.2f;
        bool hitConnect = false;
        int SuccessfulInitialCastIndex = 0;
        Vector2 startPoint = new Vector2(_boxCollider.bounds.min.x, _boxCollider.bounds.min.y + 0.1f);
        Vector2 endPoint = new Vector2(_boxCollider.bounds.min.x, _boxCollider.bounds.max.y - 0.1f);
        RaycastHit2D[] initialHits = new RaycastHit2D[NumberOfRays];
        for (int i = 0; i < NumberOfRays; i++)
        {
            Vector2 RayOriginPoint = Vector2.Lerp(startPoint, endPoint, (float)i / (float)(NumberOfRays - 1));
            initialHits[i] = CorgiRayCast(RayOriginPoint, Vector2.left, RayLength, PlayerMask1, true, Color.black);

            // if the ray found something and we haven't found anything yet, we mark it
            if (initialHits[i])
            {
                hitConnect = true;
                SuccessfulInitialCastIndex = i;
                break;
            }
        }

        // As on the right side, each frame of contact starts another WaitForHitLeft, each clearing
        // hitLeft 0.3 s after it started.
        if (hitConnect)
        {
            Controller controller = initialHits[SuccessfulInitialCastIndex].collider.GetComponent<Controller>();
            if (controller != null)
            {
                hitLeft = true;
                StartCoroutine("WaitForHitLeft");
            }
        }
    }


    IEnumerator WaitForHitLeft()
    {
        yield return new WaitForSeconds(0.3f);
        hitLeft = false;
    }



    /// <summary>
    /// Draws the ray in the Scene view, then returns the nearest hit on the mask within the
    /// distance; the struct converts to false when nothing was hit.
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
