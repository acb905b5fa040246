/*
 * Detects a player touching the bullet enemy by casting short rays from the edges of its box
 * collider every frame, and turns those contacts into short-lived public flags. Update runs five
 * casts in a fixed order: an upward stomp check for the awake state, left and right side checks,
 * then two upward checks that act only while the enemy's state reports Sleep or Spin. Each upward
 * check bounces a falling player with KnockbackForce, raises its own flag briefly and locks itself
 * with a cooldown flag that a coroutine restores. The side checks only raise hitLeft or hitRight
 * for 0.3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StompableE16Bullet : MonoBehaviour
{
    /// <summary>
    /// Its EnemyState Sleep, Spin and WakeUp values decide which upward check may act, so it must
    /// be assigned before the first Update.
    /// </summary>
    public EnemyE16IdleBullet enemy;
    /// <summary>
    /// Set by a stomp in the awake state and cleared by WaitForHit; hitSleep and hitSpin follow the
    /// same pattern for the other two upward checks.
    /// </summary>
    public bool hit=false;
    public bool hitRight = false;
    public bool hitLeft = false;
    public bool hitSleep = false;
    public bool hitSpin = false;
    /// <summary>
    /// Layers hit by the three upward casts; the side casts use PlayerMask1 instead.
    /// </summary>
    public LayerMask PlayerMask;
    public LayerMask PlayerMask1;
    protected BoxCollider2D _boxCollider;
    public AISimpleWalk aiSimpleWalk;
    /// <summary>
    /// Gates the bounce in all three upward checks but not the side flags; changed only through
    /// setTeen.
    /// </summary>
    bool teen = true;
    /// <summary>
    /// Rays per edge; with 0 the loops never run and nothing is ever detected.
    /// </summary>
    public int NumberOfRays = 5;
    public float KnockbackForce = 15f;
    /// <summary>
    /// Cooldown for the awake stomp check, false for 0.2 s after any upward hit; checkSleep and
    /// checkSpin do the same for 1 s each.
    /// </summary>
    bool check = true;
    /// <summary>
    /// Inset from both top corners for the awake and sleep casts; the spin cast uses a fixed 0.05
    /// instead.
    /// </summary>
    float Offset = 0.1f;
    bool checkSleep = true;
    bool checkSpin = true;
    protected virtual void Start()
    {
        // The collider must be on the same object: every cast reads its bounds, so without it
        // Update throws.
        _boxCollider = this.GetComponent<BoxCollider2D>();
    }

    /// <summary>
    /// The upward checks exclude each other by state: the first needs neither Sleep nor Spin, the
    /// sleep check bounces only with Sleep and not Spin, the spin check only with Spin and not
    /// Sleep, so at most one bounce happens per frame.
    /// </summary>
    protected virtual void Update()
    {
        CastRaysAbove();
        CastRaysLeft();
        CastRaysRight();
        CastRaysAbovePlayer();
        CastRaysAboveSpin();
    }
    protected virtual void CastRaysAbove()
    {
        float RayLenght = 0.1f;
        bool hitAbove = false;
        int rayindex=0;
        // first, we determine the bounds of the cast (the left and right extremities of our collider)
        Vector2 boundsTopLeft = new Vector2(_boxCollider.bounds.min.x+Offset, _boxCollider.bounds.max.y);
        Vector2 boundsTopRight = new Vector2(_boxCollider.bounds.max.x - Offset, _boxCollider.bounds.max.y);
        RaycastHit2D[] rays = new RaycastHit2D[NumberOfRays];
        // next, we cast a NumberOfRays rays between those bounds, and see if they hit something
        for (int i = 0; i < NumberOfRays; i++)
        {
            // Spreads the rays evenly from left to right; with 5 rays and a top edge from x = 0 to
            // x = 1, the 0.1 inset gives origins at 0.1, 0.3, 0.5, 0.7 and 0.9.
            Vector2 rayOriginPoint = Vector2.Lerp(boundsTopLeft, boundsTopRight, (float)i / (float)(NumberOfRays - 1));
            rays[i] = CorgiRayCast(rayOriginPoint, Vector2.up, RayLenght, PlayerMask, true, Color.black);
            // A RaycastHit2D counts as true when it hit a collider; the loop stops at the first
            // hit, so only that ray's collider is examined.
            if(rays[i])
                {
                hitAbove = true;
                rayindex = i;
                break;
                }
        }
        if (hitAbove && check && !enemy.EnemyState.Sleep && !enemy.EnemyState.Spin)
        {
            // The cooldown starts on any upward hit, even when the hit object has no Controller or
            // is not falling.
            check = false;
            StartCoroutine(WaitForCheck());
            Controller c = rays[rayindex].collider.GetComponent<Controller>();
            // A Controller that is not falling gets no bounce and no flag, though the cooldown
            // above has already started.
            if(c!=null && teen && c.State.IsFalling)
            {
                hit = true;
                StartCoroutine(WaitForHit());
                if (!enemy.EnemyState.Sleep || !enemy.EnemyState.WakeUp)
                {
                    c.SetVerticalForce(KnockbackForce);
                }
            }
        }
    }
    IEnumerator WaitForHit()
    {
        // At 60 frames per second a frame lasts about 16.7 ms, so the flag is normally seen as
        // true for a single frame.
        yield return new WaitForSeconds(0.01f);
        hit = false;
    }
    IEnumerator WaitForCheck()
    {
        yield return new WaitForSeconds(0.2f);
        check = true;
    }
    /// <summary>
    /// Same sweep as CastRaysAbove with a 0.05 ray, acting only while the enemy sleeps and using
    /// the longer checkSleep cooldown.
    /// </summary>
    protected virtual void CastRaysAbovePlayer()
    {
        float RayLenght = 0.05f;
        bool hitAbove = false;
        int rayindex = 0;
        // first, we determine the bounds of the cast (the left and right extremities of our collider)
        Vector2 boundsTopLeft = new Vector2(_boxCollider.bounds.min.x + Offset, _boxCollider.bounds.max.y);
        Vector2 boundsTopRight = new Vector2(_boxCollider.bounds.max.x - Offset, _boxCollider.bounds.max.y);
        RaycastHit2D[] rays = new RaycastHit2D[NumberOfRays];
        // next, we cast a NumberOfRays rays between those bounds, and see if they hit something
        for (int i = 0; i < NumberOfRays; i++)
        {
            Vector2 rayOriginPoint = Vector2.Lerp(boundsTopLeft, boundsTopRight, (float)i / (float)(NumberOfRays - 1));
            rays[i] = CorgiRayCast(rayOriginPoint, Vector2.up, RayLenght, PlayerMask, true, Color.black);
            if (rays[i])
            {
                hitAbove = true;
                rayindex = i;
                break;
            }
        }
        if (hitAbove && checkSleep && enemy.EnemyState.Sleep)
        {
            checkSleep = false;
            StartCoroutine(WaitForCheckSleep());
            Controller c = rays[rayindex].collider.GetComponent<Controller>();
            if (c != null && teen && c.State.IsFalling && !enemy.EnemyState.Spin)
            {
                hitSleep = true;
                StartCoroutine(WaitForHitSleep());
                // Sleep is already true here, so the bounce is applied only while WakeUp is false;
                // hitSleep is set either way.
                if (!enemy.EnemyState.Sleep || !enemy.EnemyState.WakeUp)
                {
                    c.SetVerticalForce(KnockbackForce);
                }
            }
        }
    }
    IEnumerator WaitForHitSleep()
    {
        yield return new WaitForSeconds(0.01f);
        hitSleep = false;
    }
    IEnumerator WaitForCheckSleep()
    {
        yield return new WaitForSeconds(1f);
        checkSleep = true;
    }
    /// <summary>
    /// Spin counterpart of the sleep check: rays of 0.07 from a top edge inset by 0.05, so with
    /// bounds from x = 0 to x = 1 the origins run from 0.05 to 0.95.
    /// </summary>
    protected virtual void CastRaysAboveSpin()
    {
        float RayLenght = 0.07f;
        bool hitAbove = false;
        int rayindex = 0;
        // first, we determine the bounds of the cast (the left and right extremities of our collider)
        Vector2 boundsTopLeft = new Vector2(_boxCollider.bounds.min.x + 0.05f, _boxCollider.bounds.max.y);
        Vector2 boundsTopRight = new Vector2(_boxCollider.bounds.max.x - 0.05f, _boxCollider.bounds.max.y);
        RaycastHit2D[] rays = new RaycastHit2D[NumberOfRays];
        // next, we cast a NumberOfRays rays between those bounds, and see if they hit something
        for (int i = 0; i < NumberOfRays; i++)
        {
            Vector2 rayOriginPoint = Vector2.Lerp(boundsTopLeft, boundsTopRight, (float)i / (float)(NumberOfRays - 1));
            rays[i] = CorgiRayCast(rayOriginPoint, Vector2.up, RayLenght, PlayerMask, true, Color.black);
            if (rays[i])
            {
                hitAbove = true;
                rayindex = i;
                break;
            }
        }
        if (hitAbove && checkSpin && enemy.EnemyState.Spin)
        {
            checkSpin = false;
            StartCoroutine(WaitForCheckSpin());
            Controller c = rays[rayindex].collider.GetComponent<Controller>();
            if (c != null && teen && c.State.IsFalling && !enemy.EnemyState.Sleep)
            {
                hitSpin = true;
                StartCoroutine(WaitForHitSpin());
                // Sleep is false here, so this test passes and every spin stomp on a falling
                // player bounces it.
                if (!enemy.EnemyState.Sleep || !enemy.EnemyState.WakeUp)
                {
                    c.SetVerticalForce(KnockbackForce);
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
        yield return new WaitForSeconds(1f);
        checkSpin = true;
    }
    /// <summary>
    /// Rays start on the right edge, 0.1 in from the bottom and top, and reach 0.2 outward on
    /// PlayerMask1; there is no cooldown or falling test, any Controller counts.
    /// </summary>
    protected virtual void CastRaysRight()
    {
        float RayLenght = 0.2f;
        bool hitSide = false;
        int rayindex = 0;
        Vector2 boundsBottom = new Vector2(_boxCollider.bounds.max.x, _boxCollider.bounds.min.y + 0.1f);
        Vector2 boundsTop = new Vector2( _boxCollider.bounds.max.x, _boxCollider.bounds.max.y - 0.1f);

        RaycastHit2D[] rays = new RaycastHit2D[NumberOfRays];

        // next, we cast a NumberOfRays rays between those bounds, and see if they hit something
        for (int i = 0; i < NumberOfRays; i++)
        {
            Vector2 rayOriginPoint = Vector2.Lerp(boundsBottom, boundsTop, (float)i / (float)(NumberOfRays - 1));
            rays[i] = CorgiRayCast(rayOriginPoint, Vector2.right, RayLenght, PlayerMask1, true, Color.black);
            if (rays[i])
            {
                hitSide = true;
                rayindex = i;
                break;
            }
        }
        if (hitSide)
        {
            Controller c = rays[rayindex].collider.GetComponent<Controller>();

            if (c != null)
            {
                hitRight = true;
                // A new timer starts on every frame with contact, and each one clears the flag 0.3
                // s after it began, whatever contacts follow.
                StartCoroutine(WaitForHitRight());
            }
        }
    }
    IEnumerator WaitForHitRight()
    {
        yield return new WaitForSeconds(0.3f);
        hitRight = false;
    }
    /// <summary>
    /// Mirror of CastRaysRight along the left edge, casting leftward and setting hitLeft.
    /// </summary>
    protected virtual void CastRaysLeft()
    {
        float RayLenght = 0.2f;
        bool hitSide = false;
        int rayindex = 0;
        Vector2 boundsBottom = new Vector2(_boxCollider.bounds.min.x, _boxCollider.bounds.min.y + 0.1f);
        Vector2 boundsTop = new Vector2(_boxCollider.bounds.min.x, _boxCollider.bounds.max.y - 0.1f);

        RaycastHit2D[] rays = new RaycastHit2D[NumberOfRays];

        // next, we cast a NumberOfRays rays between those bounds, and see if they hit something
        for (int i = 0; i < NumberOfRays; i++)
        {
            Vector2 rayOriginPoint = Vector2.Lerp(boundsBottom, boundsTop, (float)i / (float)(NumberOfRays - 1));
            rays[i] = CorgiRayCast(rayOriginPoint, Vector2.left, RayLenght, PlayerMask1, true, Color.black);
            if (rays[i])
            {
                hitSide = true;
                rayindex = i;
                break;
            }
        }
        if (hitSide)
        {
            Controller c = rays[rayindex].collider.GetComponent<Controller>();

            if (c != null)
            {
                hitLeft = true;
                StartCoroutine(WaitForHitLeft());
            }
        }
    }
    IEnumerator WaitForHitLeft()
    {
        yield return new WaitForSeconds(0.3f);
        hitLeft = false;
    }
    /// <summary>
    /// Draws the ray with Debug.DrawRay for the Scene view, then returns the first hit within
    /// rayDistance on the mask layers, or an empty hit.
    /// </summary>
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }
    /// <summary>
    /// Turning teen off stops every stomp bounce and stomp flag, while the cooldowns still start on
    /// upward hits.
    /// </summary>
    public void setTeen(bool ten)
    {
        teen = ten;
    }
}
