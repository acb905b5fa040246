using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stomp detection for large enemies; Offset and rayLength are set in the inspector.
/// </summary>
public class StompableBig : MonoBehaviour
{
    public bool hit = false;
    public bool hitRight = false;
    public bool hitLeft = false;
    public LayerMask PlayerMask;
    public LayerMask PlayerMask1;
    protected BoxCollider2D _boxCollider;
    public AISimpleWalk aiSimpleWalk;

	public int NumberOfRays = 5;
	public float KnockbackForce = 15f;

    bool check = true;

    bool teen = true;

    public float Offset;

    /// <summary>
    /// Public so larger sprites can reach further than the 0.2 to 0.3 used elsewhere.
    /// </summary>
    public float rayLength = 0.35f;

    // Use this for initialization
    protected virtual void Start()
    {
        _boxCollider = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    protected virtual void Update()
    {

		//Raycast in different location
		CastRaysAbove ();
        
    }

    // RAYCAST
    protected virtual void CastRaysAbove()
    {
        
        bool detectedHit = false;
        int index = 0;

        // Offset widens the top span outward here but insets the side spans vertically below, so
        // one value shapes both.
        Vector2 startPoint = new Vector2(_boxCollider.bounds.min.x - Offset, _boxCollider.bounds.max.y);
        Vector2 endPoint = new Vector2(_boxCollider.bounds.max.x + Offset, _boxCollider.bounds.max.y);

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

        // Unlike Stompable and StompableB01, teen is checked before the cooldown starts, so
        // contacts while it is false do not consume it.
        if (detectedHit && check && teen == true)
        {
            

            check = false;

            StartCoroutine("WaitForCheck");

            Controller controller = hits[index].collider.GetComponent<Controller>();
            if (controller != null && teen)
            {
                hit = true;

                StartCoroutine("WaitForHit");

                controller.SetVerticalForce(KnockbackForce);
            }
                
              

        }
    }
    IEnumerator WaitForHit()
    {
        yield return new WaitForSeconds(0.01f);
        hit = false;

    }
    IEnumerator WaitForCheck()
    {
        yield return new WaitForSeconds(1f);
        check = true;

    }

    /// <summary>
    /// Not called from Update, so hitRight and hitLeft stay false unless a subclass or other code
    /// calls these casts.
    /// </summary>
    protected virtual void CastRaysRight()
    {
        float rayLength = 0.2f;
        bool detectedHit = false;
        int index = 0;

        Vector2 startPoint = new Vector2(_boxCollider.bounds.max.x, _boxCollider.bounds.min.y + Offset);
        Vector2 endPoint = new Vector2(_boxCollider.bounds.max.x, _boxCollider.bounds.max.y - Offset);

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
            // hitRight is suppressed during the stomp cooldown, so a landing player sliding off
            // the side does not also count as a side hit.
            if (controller != null && check)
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

    protected virtual void CastRaysLeft()
    {
        float rayLength = 0.2f;
        bool detectedHit = false;
        int index = 0;

        Vector2 startPoint = new Vector2(_boxCollider.bounds.min.x, _boxCollider.bounds.min.y + Offset);
        Vector2 endPoint = new Vector2(_boxCollider.bounds.min.x, _boxCollider.bounds.max.y - Offset);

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
            // hitLeft has no cooldown check, unlike CastRaysRight.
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
