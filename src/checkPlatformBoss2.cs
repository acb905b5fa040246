/*
 * Pushes or carries the player while the player stays in this trigger. When bo2platform.checkForce
 * is set, the player gets force on each physics step. When bo2platform.b is 0, the player is
 * stored, and Update moves it by bo2gear.SpeedX times the frame time. Leaving clears checkPlayer
 * and SmoothMovement but keeps the stored reference.
 */
using UnityEngine;

public class checkPlatformBoss2 : MonoBehaviour {
	public Vector2 force;
    public BO2Platform bo2platform;
	public bool checkPlayer;
	public BO2Gear bo2gear;
	public Vector2 speedPlayer;
	GameObject Player;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		speedPlayer = bo2gear.SpeedX;
		if (checkPlayer && Player != null) {
			Player.transform.Translate (speedPlayer * Time.deltaTime);
		}
	}

	void OnTriggerStay2D(Collider2D collider) {
		if (collider.tag == "Player" && bo2platform.checkForce) {
			collider.GetComponent<Controller> ().SetVerticalForce (force.y);
			collider.GetComponent<Controller> ().AddHorizontalForce (force.x);
			collider.GetComponent<MainCharacter> ().SmoothMovement = true;
			checkPlayer = true;
		}
		if (collider.tag == "Player" && bo2platform.b == 0f) {
			Player = collider.gameObject;
			checkPlayer = true;
		}
	}
	void OnTriggerExit2D(Collider2D collider) {
		if (checkPlayer) {
			if (collider.GetComponent<MainCharacter> () != null) {
				collider.GetComponent<MainCharacter> ().SmoothMovement = false;
				checkPlayer = false;
			}
		}
	}


}
