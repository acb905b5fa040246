using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stomp detection for the boss; only the top is checked, with a long 1 s cooldown between hits.
/// </summary>
public class StompableB01 : MonoBehaviour
{
    public EnemyBossB01 enemy;
    public bool hit = false;
    public bool hitRight = false;
    public bool hitLeft = false;
    public LayerMask PlayerMask;
    public LayerMask PlayerMask1;
    protected BoxCollider2D _boxCollider;
    public AISimpleWalk aiSimpleWalk;
    bool teen = true;

	public int NumberOfRays = 5;
	public float KnockbackForce = 15f;

    bool check = true;

    /// <summary>
    /// Positive values widen the ray span past the collider edges; negative values inset it.
    /// </summary>
    public float Offset;

    // Use this for initialization
    void Start()
    {
        _boxCollider = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {

		//Raycast in different location
		CastRaysAbove ();
        
    }

    // RAYCAST
    protected virtual void CastRaysAbove()
    {
        // Longer rays than the other variants, so the player is detected earlier above a larger
        // body.
        float rayLength = 0.4f;
        bool detectedHit = false;
        int index = 0;

        Vector2 rayOriginPoint = new Vector2(_boxCollider.bounds.min.x - Offset, _boxCollider.bounds.max.y);
        Vector2 rayOriginPoint1 = new Vector2(_boxCollider.bounds.max.x + Offset, _boxCollider.bounds.max.y);

        // An array to store all the hits
        RaycastHit2D[] raycastHit2D = new RaycastHit2D[NumberOfRays]; ;

        //cast several rays above the character
        for (int i = 0; i < NumberOfRays; i++)
        {
            Vector2 rayOriginPointLerp = Vector2.Lerp(rayOriginPoint, rayOriginPoint1, (float)i / ((float)NumberOfRays - 1));

            raycastHit2D[i] = CorgiRayCast(rayOriginPointLerp, Vector2.up, rayLength, PlayerMask, true, Color.black);

            //if it's hit something, store its index and break out of the loop
            if (raycastHit2D[i])
            {
                detectedHit = true;
                index = i;
                break;
            }
        }

        // The teen check comes after the cooldown starts, so a contact while teen is false still
        // costs the full second.
        if (detectedHit && check)
        {
            

            check = false;

            StartCoroutine("WaitForCheck");

            Controller controller = raycastHit2D[index].collider.GetComponent<Controller>();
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
        // One second between accepted stomps gives the boss a single hit per landing.
        yield return new WaitForSeconds(1f);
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
