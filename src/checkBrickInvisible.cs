/*
 * Reveals a hidden brick. When the player enters while neither falling nor grounded, it spawns the
 * BrickInvisible prefab at its own position and removes itself. Each frame it casts rays left and
 * right against the Player layer; a hit sets raycast, which holds off the spawn until a one-second
 * coroutine clears it.
 */
using UnityEngine;
using System.Collections;

public class checkBrickInvisible : MonoBehaviour {
	
	public GameObject BrickInvisible;
	public bool check;
	public RaycastHit2D rayCheckRight;
	public RaycastHit2D rayCheckLeft;
	public float RayLength;
	private bool raycast;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		CheckLeftandRight ();
		if(rayCheckLeft || rayCheckRight){
			raycast = true;
			// While a ray hits, raycast is set before the spawn test in the same frame, so the
			// spawn stays blocked. Once hits stop, the coroutines still pending clear raycast
			// within a second. A new coroutine starts on every frame with a hit.
			StartCoroutine("WaitForRayCast");
		}
		if (check && raycast==false) {
			Instantiate(BrickInvisible,this.GetComponent<Transform>().position,Quaternion.identity);
			// Clearing check and destroying with a 0.1 s delay keeps further frames from spawning
			// again unless the player re-enters.
			check = false;
			Destroy(this.gameObject,0.1f);
		}
		
	}
	void OnTriggerEnter2D(Collider2D collider){
		if (collider.tag == "Player"  && collider.gameObject !=null) {
			if(!collider.gameObject.GetComponent<MainCharacter>()._controller.State.IsFalling &&
			   !collider.gameObject.GetComponent<MainCharacter>()._controller.State.IsGrounded)
			{
				check = true;
			}
		}
	}
	void OnTriggerExit2D (Collider2D collider) {
		// Any collider leaving clears check, not only the player.
		check = false;
	}
	
	public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
	{
		Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
		return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask );
	}
	
	public void CheckLeftandRight() {
		// The rays start one unit to each side of the center and 0.4 units below it, and point
		// outward for RayLength.
		Vector2 rayCastRightOrigin = new Vector2(this.transform.position.x + 1,this.transform.position.y-0.4f);
		Vector2 rayCastLeftOrigin = new Vector2(this.transform.position.x - 1,this.transform.position.y-0.4f);
		
		rayCheckRight = CorgiRayCast(rayCastRightOrigin, Vector2.right, RayLength, 1 << LayerMask.NameToLayer("Player"), true, Color.yellow);
		rayCheckLeft = CorgiRayCast(rayCastLeftOrigin, Vector2.left, RayLength,1 << LayerMask.NameToLayer("Player"), true, Color.yellow);
		
	}
	IEnumerator WaitForRayCast(){
		yield return new WaitForSeconds(1);
		raycast = false;
	}
}
