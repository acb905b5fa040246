/*
 * Runs a projectile that stops, plays its FireDie clip and removes itself when either of two short
 * raycasts against LayerMask hits, or when it touches the Player. Update casts both rays every
 * frame through CheckRayCast and CorgiRayCast. On the first hit, guarded by checkGround, the
 * projectile halts, moves to the Default layer and loses its tag before it is destroyed.
 */
using UnityEngine;

public class projectileSnake : MonoBehaviour {
	tk2dSpriteAnimator animator;
	public RaycastHit2D RayCheckLR;
	public RaycastHit2D RayCheckUD;
	public float RayLength;
	public bool checkGround;
	public LayerMask LayerMask;

	void Start (){
		animator = GetComponent<tk2dSpriteAnimator> ();
	}
	void Update () {
		CheckRayCast ();
		if (RayCheckLR || RayCheckUD) {
			if (!checkGround) {
				animator.Play ("FireDie");
				GetComponent<Rigidbody2D> ().velocity = new Vector3 (0, 0, 0);
				Destroy (gameObject, 0.5f);
				checkGround = true;
				gameObject.layer = LayerMask.NameToLayer ("Default");
				gameObject.tag = "Untagged";
			}
		}
	}
	public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
	{
		Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
		return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
	}
	public void CheckRayCast(){
		// Each ray starts 0.2 units behind the centre on its own axis. With RayLength 0.4 at
		// position (2, 1), the rays cover x 1.8 to 2.2 and y 0.8 to 1.2, so both sides of the
		// centre are probed.
		Vector2 rayOriginLR = new Vector2 (transform.position.x - 0.2f, transform.position.y);
		Vector2 rayOriginUD = new Vector2 (transform.position.x, transform.position.y - 0.2f);
		RayCheckLR = CorgiRayCast (rayOriginLR, Vector2.right, RayLength, LayerMask, true, Color.yellow);
		RayCheckUD = CorgiRayCast (rayOriginUD, Vector2.up, RayLength, LayerMask, true, Color.yellow);
	}
	void OnTriggerEnter2D (Collider2D collider) {
		if (collider.tag == "Player") {
			animator.Play ("FireDie");
			GetComponent<Rigidbody2D> ().velocity = new Vector3 (0, 0, 0);
			Destroy (gameObject, 1);
			// Stopped as on a ray hit: no longer live, and the ray stop does not run after it.
			checkGround = true;
			gameObject.layer = LayerMask.NameToLayer ("Default");
			gameObject.tag = "Untagged";
		}
	}
}
