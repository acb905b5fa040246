/*
 * Turns its BoxCollider2D solid when a collider tagged Enemy enters. While bo2Gear.startRunBack
 * stays true, it schedules a return to trigger mode 2 s later on every frame.
 */
using UnityEngine;

public class checkBoss : MonoBehaviour {
	public BO2Gear bo2Gear;
	public float positionCheckBoss;

	// Use this for initialization
	void Start () {
		positionCheckBoss = GetComponent<Transform> ().position.x;
	}
	
	// Update is called once per frame
	void Update () {
		if (bo2Gear.startRunBack) {
			Invoke ("TriggerisTrue",2f);
		}
	}

	void OnTriggerEnter2D(Collider2D collider) {
		if (collider.tag == "Enemy") {
			GetComponent<BoxCollider2D> ().isTrigger = false;
		}
	}
	public void TriggerisTrue(){
		GetComponent<BoxCollider2D> ().isTrigger = true;
	}
}
