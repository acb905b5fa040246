using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Top-only stomp check; the side flags and PlayerMask1 are declared but never set here.
/// </summary>
public class Stompable2 : MonoBehaviour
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

    /// <summary>
    /// Negative, so the origins extend 0.1 beyond each side of the collider instead of inset.
    /// </summary>
    float Offset = -0.1f;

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
        float rayLength = 0.3f;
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

            //if it's hit a living, falling player, store its index and break out of the loop
            if (hits[i] && !hits[i].collider.gameObject.GetComponent<MainCharacter>().BehaviorState.IsDead
                && hits[i].collider.gameObject.GetComponent<Controller>().State.IsFalling)
            {
                detectedHit = true;
                index = i;
                break;
            }
        }

        // Unlike Stompable, no state checks: a falling, living player always bounces when off
        // cooldown.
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
    /// <summary>
    /// 0.3 s between accepted stomps, so one landing cannot count twice while the player stays in
    /// ray range.
    /// </summary>
    IEnumerator WaitForCheck()
    {
        yield return new WaitForSeconds(0.3f);
        check = true;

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
