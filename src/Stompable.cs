using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Detects a player landing on this enemy's box collider by casting short rays from its edges each
/// frame, and raises short-lived flags for other components to poll.
/// </summary>
public class Stompable : MonoBehaviour
{
    public Enemy1 enemy;
    public bool hit = false;
    public bool hitRight = false;
    public bool hitLeft = false;
    public bool hitSleep = false;
    public bool hitSpin = false;
    public LayerMask PlayerMask;
    public LayerMask PlayerMask1;
    protected BoxCollider2D _boxCollider;
    public AISimpleWalk aiSimpleWalk;
    /// <summary>
    /// While false, the upward casts still consume their cooldown but never flag a hit or bounce
    /// the player; setTeen toggles it.
    /// </summary>
    bool teen = true;

	/// <summary>
	/// Must be at least 2: the ray origins are spread with i / (NumberOfRays - 1), so a value of 1
	/// divides zero by zero and gives a NaN origin.
	/// </summary>
	public int NumberOfRays = 5;
	public float KnockbackForce = 15f;

    bool check = true;
    /// <summary>
    /// Insets the top rays from the collider's corners, so a player brushing the enemy's side does
    /// not read as a stomp.
    /// </summary>
    float Offset = 0.1f;

    bool checkSleep = true;
    bool checkSpin = true;

    // Use this for initialization
    protected virtual void Start()
    {
        // Every cast reads _boxCollider.bounds, so this object needs a BoxCollider2D before the
        // first Update.
        _boxCollider = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    protected virtual void Update()
    {

		//Raycast in different location
		CastRaysAbove ();
        CastRaysLeft();
        CastRaysRight();
        // The three upward casts fire the same rays but split by enemy state: normal, sleeping,
        // spinning. At most one of their state checks passes for a given state combination.
        CastRaysAbovePlayer();
        CastRaysAboveSpin();
    }

    // RAYCAST
    protected virtual void CastRaysAbove()
    {
        float rayLength = 0.2f;
        bool detectedHit = false;
        int index = 0;

        // With the default Offset of 0.1 and a collider 1 unit wide, rays start at x = min+0.1 and
        // run to max-0.1 in steps of 0.2 for five rays.
        Vector2 startPoint = new Vector2(_boxCollider.bounds.min.x + Offset, _boxCollider.bounds.max.y);
        Vector2 endPoint = new Vector2(_boxCollider.bounds.max.x - Offset, _boxCollider.bounds.max.y);

        // An array to store all the hits
        RaycastHit2D[] hits = new RaycastHit2D[NumberOfRays]; ;

        //cast several rays above the character
        for (int i = 0; i < NumberOfRays; i++)
        {
            // Lerp fraction goes 0, 0.25, 0.5, 0.75, 1 for five rays, covering both ends of the
            // span.
            Vector2 rayOriginPointLerp = Vector2.Lerp(startPoint, endPoint, (float)i / ((float)NumberOfRays - 1));

            hits[i] = CorgiRayCast(rayOriginPointLerp, Vector2.up, rayLength, PlayerMask, true, Color.black);

            //if it's hit something, store its index and break out of the loop
            if (hits[i])
            {
                detectedHit = true;
                index = i;
                // Only the first hit from the left is kept; later rays are not cast.
                break;
            }
        }

        // Stomps on a running, sleeping or spinning enemy are left to the other casts or ignored.
        if (detectedHit && check && enemy.EnemyState.RunFast != true && enemy.EnemyState.RunReady != true && enemy.EnemyState.Sleep != true && enemy.EnemyState.Spin != true)
        {
           
                
                // The cooldown starts before the player checks, so a hit by something without a
                // Controller, or a player not falling, still blocks this cast for 0.2 s.
                check = false;

                StartCoroutine("WaitForCheck");

                Controller controller = hits[index].collider.GetComponent<Controller>();
                if (controller != null && teen)
                {
                    
                    // Only a falling player counts, so jumping up into the enemy from below does
                    // not stomp it.
                    if (controller.State.IsFalling)
                    {
                        // Readers must poll hit within about 0.01 s; a frame longer than that may
                        // let the flag clear before they see it.
                        hit = true;

                        StartCoroutine("WaitForHit");

                        // This is true unless the enemy is both sleeping and waking up.
                        if (enemy.EnemyState.Sleep == false || enemy.EnemyState.WakeUp == false)
                        {
                            controller.SetVerticalForce(KnockbackForce);
                        }
                    }

                  
                }
            

        }
    }
    /// <summary>
    /// Clears the stomp flag shortly after it is raised, so it acts like a one-shot signal.
    /// </summary>
    IEnumerator WaitForHit()
    {
        yield return new WaitForSeconds(0.01f);
        hit = false;

    }
    IEnumerator WaitForCheck()
    {
        yield return new WaitForSeconds(0.2f);
        check = true;

    }

    protected virtual void CastRaysAbovePlayer()
    {
        float rayLength = 0.2f;
        bool detectedHit = false;
        int index = 0;

        Vector2 startPoint = new Vector2(_boxCollider.bounds.min.x + Offset, _boxCollider.bounds.max.y);
        Vector2 endPoint = new Vector2(_boxCollider.bounds.max.x - Offset, _boxCollider.bounds.max.y);

        // An array to store all the hits
        RaycastHit2D[] hits = new RaycastHit2D[NumberOfRays]; ;

        //cast several rays above the character
        for (int i = 0; i < NumberOfRays; i++)
        {
            Vector2 rayOriginPointLerp = Vector2.Lerp(startPoint, endPoint, (float)i / ((float)NumberOfRays - 1));

            hits[i] = CorgiRayCast(rayOriginPointLerp, Vector2.up, rayLength, PlayerMask, true, Color.black);

            //if it's hit something, store its index and break out of the loop
            if (hits[i])
            {
                detectedHit = true;
                index = i;
                break;
            }
        }

        // Handles stomps on a sleeping enemy; it has its own cooldown so it does not block the
        // normal cast.
        if (detectedHit && checkSleep && enemy.EnemyState.RunFast != true && enemy.EnemyState.RunReady != true && enemy.EnemyState.Sleep == true)
        {
           
                
                checkSleep = false;

                StartCoroutine("WaitForCheckSleep");

                Controller controller = hits[index].collider.GetComponent<Controller>();
                if (controller != null && teen)
                {
                    
                    if (controller.State.IsFalling)
                    {
                        // An enemy flagged both sleeping and spinning gives no hitSleep here, and
                        // CastRaysAboveSpin excludes sleep too, so neither flag is raised.
                        if (enemy.EnemyState.Spin != true)
                        {
                            hitSleep = true;

                            StartCoroutine("WaitForHitSleep");

                            // Sleep is true in this branch, so the bounce happens only while
                            // WakeUp is false.
                            if (enemy.EnemyState.Sleep == false || enemy.EnemyState.WakeUp == false)
                            {
                                controller.SetVerticalForce(KnockbackForce);
                            }
                        }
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
        yield return new WaitForSeconds(0.1f);
        checkSleep = true;

    }

    protected virtual void CastRaysAboveSpin()
    {
        float rayLength = 0.15f;
        bool detectedHit = false;
        int index = 0;

        // Narrower inset and shorter ray than the other top casts, so spinning enemies need a more
        // central landing.
        Vector2 startPoint = new Vector2(_boxCollider.bounds.min.x + 0.05f, _boxCollider.bounds.max.y);
        Vector2 endPoint = new Vector2(_boxCollider.bounds.max.x - 0.05f, _boxCollider.bounds.max.y);

        // An array to store all the hits
        RaycastHit2D[] hits = new RaycastHit2D[NumberOfRays]; ;

        //cast several rays above the character
        for (int i = 0; i < NumberOfRays; i++)
        {
            Vector2 rayOriginPointLerp = Vector2.Lerp(startPoint, endPoint, (float)i / ((float)NumberOfRays - 1));

            hits[i] = CorgiRayCast(rayOriginPointLerp, Vector2.up, rayLength, PlayerMask, true, Color.black);

            //if it's hit something, store its index and break out of the loop
            if (hits[i])
            {
                detectedHit = true;
                index = i;
                break;
            }
        }

        if (detectedHit && checkSpin && enemy.EnemyState.RunFast != true && enemy.EnemyState.RunReady != true && enemy.EnemyState.Spin == true)
        {
           
                
                checkSpin = false;

                StartCoroutine("WaitForCheckSpin");

                Controller controller = hits[index].collider.GetComponent<Controller>();
                if (controller != null && teen)
                {
                    
                    if (controller.State.IsFalling)
                    {

                        if (enemy.EnemyState.Sleep != true)
                        {
                            hitSpin = true;

                            StartCoroutine("WaitForHitSpin");
                            if (enemy.EnemyState.Sleep == false || enemy.EnemyState.WakeUp == false)
                            {
                                controller.SetVerticalForce(KnockbackForce);
                            }
                        }
                            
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
        yield return new WaitForSeconds(0.1f);
        checkSpin = true;

    }

    /// <summary>
    /// Side casts use PlayerMask1 and need no falling state or cooldown; any Controller touching
    /// the side raises hitRight.
    /// </summary>
    protected virtual void CastRaysRight()
	{
		float rayLength = 0.2f;
		bool detectedHit = false;
		int index = 0;

        // The 0.1 vertical inset keeps the side rays off the top and bottom edges, so a stomp or
        // the floor does not trigger them.
        Vector2 startPoint = new Vector2(_boxCollider.bounds.max.x, _boxCollider.bounds.min.y + 0.1f);
        Vector2 endPoint = new Vector2(_boxCollider.bounds.max.x, _boxCollider.bounds.max.y - 0.1f);

        // An array to store all the hits
        RaycastHit2D[] hits = new RaycastHit2D[NumberOfRays]; ;

        //cast several rays to the right of the character
        for (int i = 0; i < NumberOfRays; i++)
        {
            Vector2 rayOriginPointLerp = Vector2.Lerp(startPoint, endPoint, (float)i / ((float)NumberOfRays - 1));

            hits[i] = CorgiRayCast(rayOriginPointLerp, Vector2.right, rayLength, PlayerMask1, true, Color.black);

            //if it's hit something, store its index and break out of the loop
            if (hits[i])
            {
                detectedHit = true;
                index = i;
                break;
            }
        }

        if (detectedHit)
        {
            Controller controller = hits[index].collider.GetComponent<Controller>();
            if (controller != null)
            {
                hitRight = true;

                // A new coroutine starts every frame the contact lasts; the earliest one clears
                // the flag 0.3 s after first contact even if contact continues.
                StartCoroutine("WaitForHitRight");
            }
                
                
        }
    }

    IEnumerator WaitForHitRight()
    {
        yield return new WaitForSeconds(0.3f);
        hitRight = false;

    }

    protected virtual void CastRaysLeft()
    {
        float rayLength = 0.2f;
        bool detectedHit = false;
        int index = 0;

        Vector2 startPoint = new Vector2(_boxCollider.bounds.min.x, _boxCollider.bounds.min.y + 0.1f);
        Vector2 endPoint = new Vector2(_boxCollider.bounds.min.x, _boxCollider.bounds.max.y - 0.1f);

        // An array to store all the hits
        RaycastHit2D[] hits = new RaycastHit2D[NumberOfRays]; ;

        //cast several rays to the left of the character
        for (int i = 0; i < NumberOfRays; i++)
        {
            Vector2 rayOriginPointLerp = Vector2.Lerp(startPoint, endPoint, (float)i / ((float)NumberOfRays - 1));

            hits[i] = CorgiRayCast(rayOriginPointLerp, Vector2.left, rayLength, PlayerMask1, true, Color.black);

            //if it's hit something, store its index and break out of the loop
            if (hits[i])
            {
                detectedHit = true;
                index = i;
                break;
            }
        }

        if (detectedHit)
        {
            Controller controller = hits[index].collider.GetComponent<Controller>();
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

    // A function that checks for a RayCast - it takes in our rayOrigin point, ray direction, distance, a mask to check against, and a debug flag
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
        // Draw the ray in the editor with the built-in Unity Debug.DrawRay() function
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);

        // Send a RayCast in the position, with a direction and distance and a mask to check against - we'll return all of this info so we can store it and use it in a function
        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }

    public void setTeen(bool ten)
    {
        teen = ten;
    }
}
