/*
 * Bounces a falling player that lands in its trigger: vertical force 13, horizontal force from the
 * force field, a call to UIManager.Instance.SetHealth(1), and isAttacked set. After that, check
 * stays false for 3 s. Update enables the BoxCollider2D only while CheckBoxCollider is true.
 */
using UnityEngine;
using System.Collections;

public class checkPlayerJump : MonoBehaviour {
	public BO2Attack bo2attack;
	public bool isAttacked;
	public float force;
	public int i;
	public bool check;

	public bool CheckBoxCollider;

	// Use this for initialization
	void Start () {
		i = 0;
	}

	// Update is called once per frame
	void Update () {
		if (CheckBoxCollider) {
			GetComponent<BoxCollider2D> ().enabled = true;
		}
		if (!CheckBoxCollider) {
			GetComponent<BoxCollider2D> ().enabled = false;
		}
	}
	void OnTriggerEnter2D(Collider2D collider) {
		if (collider.tag == "Player" && check && collider.gameObject.GetComponent<MainCharacter>()._controller.State.IsFalling) {
			collider.GetComponent<Controller> ().SetVerticalForce (13f);
            UIManager.Instance.SetHealth(1);
			isAttacked = true;
			check = false;
			StartCoroutine ("WaitForCheck");
			collider.GetComponent<Controller> ().AddHorizontalForce (force);
		
		}

	}
	IEnumerator WaitForCheck(){
		yield return new WaitForSeconds(3);
		check = true;
	}

}
