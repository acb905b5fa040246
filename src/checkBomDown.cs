/*
 * Turns boss bombs tagged BomBoss that hit this trigger into fire pillars and counts the hits in
 * i. The pattern depends on bo2gun.checkTypeBom: false gives one pillar under the bomb, and true
 * gives a row of nineteen pillars that spreads outward from the bomb. Each frame Update compares
 * the count with a threshold for the current type and, on a match, sets bo2gear.start and clears
 * check on both platforms. Every pillar is a copy of FirePillarSmall.
 */
using UnityEngine;

public class checkBomDown : MonoBehaviour {
	/// <summary>
	/// Hit counter; set to 0 in Start and never lowered here, so the thresholds of 3 and 2 in
	/// Update each match only while i sits at exactly that value.
	/// </summary>
	public int i;
	public BO2Gun bo2gun;
	public BO2Gear bo2gear;
    public BO2Platform bo2platform1;
    public BO2Platform bo2platform2;
	public GameObject FirePillarSmall;
	/// <summary>
	/// Each big-pillar method recomputes its own numbered field from positionColliderBomBig, so
	/// those fields only hold the most recent spawn point.
	/// </summary>
	public Vector2 positionColliderBomSmall;
	public Vector2 positionColliderBomBig;
	public Vector2 positionColliderBomBig1;
	public Vector2 positionColliderBomBig2;
	public Vector2 positionColliderBomBig3;
	public Vector2 positionColliderBomBig4;
	public Vector2 positionColliderBomBig5;
	public Vector2 positionColliderBomBig6;
	public Vector2 positionColliderBomBig7;
	public Vector2 positionColliderBomBig8;
	public Vector2 positionColliderBomBig9;
	public Vector2 positionColliderBomBig11;
	public Vector2 positionColliderBomBig12;
	public Vector2 positionColliderBomBig13;
	public Vector2 positionColliderBomBig14;
	public Vector2 positionColliderBomBig15;
	public Vector2 positionColliderBomBig16;
	public Vector2 positionColliderBomBig17;
	public Vector2 positionColliderBomBig18;
	public Vector2 positionColliderBomBig19;

	// Use this for initialization
	void Start () {
		i = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// The threshold follows the type read in this frame, not the type of earlier hits, so a
		// count built under one type is compared against the other type's threshold if
		// checkTypeBom changes.
		if (!bo2gun.checkTypeBom && i == 3) {
			bo2gear.start = true;
            bo2platform1.check = false;
            bo2platform2.check = false;
        }

		if (bo2gun.checkTypeBom && i == 2) {
			bo2gear.start = true;
            bo2platform1.check = false;
            bo2platform2.check = false;
        }
	}

	void OnTriggerEnter2D(Collider2D collider) {
		if (collider.tag == "BomBoss" && !bo2gun.checkTypeBom) {
			i++;
			// The single pillar sits 0.6 units below the bomb centre; z is dropped when the
			// Vector3 is stored in a Vector2.
			positionColliderBomSmall = new Vector3 (collider.gameObject.GetComponent<Transform> ().position.x,collider.gameObject.GetComponent<Transform> ().position.y - 0.6f, 0f);
			Instantiate (FirePillarSmall, positionColliderBomSmall, Quaternion.identity);
			Destroy (collider.gameObject);
		}
		if (collider.tag == "BomBoss" && bo2gun.checkTypeBom) {
			i++;
			// The big row is centred 1.3 units below the bomb. The centre pillar appears at once,
			// then one pillar on each side every 0.1 s, each pair 0.4 units further out, reaching
			// ±3.6 at 0.9 s: 1 + 9 + 9 = 19 pillars.
			positionColliderBomBig = new Vector3 (collider.gameObject.GetComponent<Transform> ().position.x, collider.gameObject.GetComponent<Transform> ().position.y - 1.3f, 0f);
			InstantiateFirePillarBig ();
			// Each method reads positionColliderBomBig when it fires, not when scheduled, so a
			// second big bomb landing within 0.9 s moves the rest of the first row to the new
			// centre.
			Invoke ("InstantiateFirePillarBig1", 0.1f);
			Invoke ("InstantiateFirePillarBig2", 0.2f);
			Invoke ("InstantiateFirePillarBig3", 0.3f);
			Invoke ("InstantiateFirePillarBig4", 0.4f);
			Invoke ("InstantiateFirePillarBig5", 0.5f);
			Invoke ("InstantiateFirePillarBig6", 0.6f);
			Invoke ("InstantiateFirePillarBig7", 0.7f);
			Invoke ("InstantiateFirePillarBig8", 0.8f);
			Invoke ("InstantiateFirePillarBig9", 0.9f);

			Invoke ("InstantiateFirePillarBig11", 0.1f);
			Invoke ("InstantiateFirePillarBig12", 0.2f);
			Invoke ("InstantiateFirePillarBig13", 0.3f);
			Invoke ("InstantiateFirePillarBig14", 0.4f);
			Invoke ("InstantiateFirePillarBig15", 0.5f);
			Invoke ("InstantiateFirePillarBig16", 0.6f);
			Invoke ("InstantiateFirePillarBig17", 0.7f);
			Invoke ("InstantiateFirePillarBig18", 0.8f);
			Invoke ("InstantiateFirePillarBig19", 0.9f);

			// Invoke is scheduled on this component, so destroying the bomb does not cancel the
			// pillars still to come.
			Destroy (collider.gameObject);
		}
	}
	/// <summary>
	/// Centre of the big row, spawned without delay from the point stored in OnTriggerEnter2D.
	/// </summary>
	public void InstantiateFirePillarBig(){
		Instantiate (FirePillarSmall, positionColliderBomBig, Quaternion.identity);
	}
	public void InstantiateFirePillarBig1(){
		positionColliderBomBig1 = new Vector3 (positionColliderBomBig.x + 0.4f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig1, Quaternion.identity);
	}
	public void InstantiateFirePillarBig2(){
		positionColliderBomBig2 = new Vector3 (positionColliderBomBig.x + 0.8f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig2, Quaternion.identity);
	}
	public void InstantiateFirePillarBig3(){
		positionColliderBomBig3 = new Vector3 (positionColliderBomBig.x + 1.2f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig3, Quaternion.identity);
	}
	public void InstantiateFirePillarBig4(){
		positionColliderBomBig4 = new Vector3 (positionColliderBomBig.x + 1.6f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig4, Quaternion.identity);
	}
	public void InstantiateFirePillarBig5(){
		// Worked example: a bomb at (5, 2) gives a centre of (5, 0.7), so this pillar, five steps
		// to the right, lands at (7, 0.7) after 0.5 s.
		positionColliderBomBig5 = new Vector3 (positionColliderBomBig.x + 2f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig5, Quaternion.identity);
	}
	public void InstantiateFirePillarBig6(){
		positionColliderBomBig6 = new Vector3 (positionColliderBomBig.x + 2.4f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig6, Quaternion.identity);
	}
	public void InstantiateFirePillarBig7(){
		positionColliderBomBig7 = new Vector3 (positionColliderBomBig.x + 2.8f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig7, Quaternion.identity);
	}
	public void InstantiateFirePillarBig8(){
		positionColliderBomBig8 = new Vector3 (positionColliderBomBig.x + 3.2f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig8, Quaternion.identity);
	}
	public void InstantiateFirePillarBig9(){
		positionColliderBomBig9 = new Vector3 (positionColliderBomBig.x + 3.6f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig9, Quaternion.identity);
	}
	public void InstantiateFirePillarBig11(){
		// The 11 to 19 methods mirror 1 to 9: they step left by the same 0.4 units at the same
		// times. For the bomb at (5, 2), pillar 15 lands at (3, 0.7).
		positionColliderBomBig11 = new Vector3 (positionColliderBomBig.x - 0.4f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig11, Quaternion.identity);
	}
	public void InstantiateFirePillarBig12(){
		positionColliderBomBig12 = new Vector3 (positionColliderBomBig.x - 0.8f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig12, Quaternion.identity);
	}
	public void InstantiateFirePillarBig13(){
		positionColliderBomBig13 = new Vector3 (positionColliderBomBig.x - 1.2f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig13, Quaternion.identity);
	}
	public void InstantiateFirePillarBig14(){
		positionColliderBomBig14 = new Vector3 (positionColliderBomBig.x - 1.6f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig14, Quaternion.identity);
	}
	public void InstantiateFirePillarBig15(){
		positionColliderBomBig15 = new Vector3 (positionColliderBomBig.x - 2f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig15, Quaternion.identity);
	}
	public void InstantiateFirePillarBig16(){
		positionColliderBomBig16 = new Vector3 (positionColliderBomBig.x - 2.4f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig16, Quaternion.identity);
	}
	public void InstantiateFirePillarBig17(){
		positionColliderBomBig17 = new Vector3 (positionColliderBomBig.x - 2.8f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig17, Quaternion.identity);
	}
	public void InstantiateFirePillarBig18(){
		positionColliderBomBig18 = new Vector3 (positionColliderBomBig.x - 3.2f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig18, Quaternion.identity);
	}
	public void InstantiateFirePillarBig19(){
		positionColliderBomBig19 = new Vector3 (positionColliderBomBig.x - 3.6f, positionColliderBomBig.y, 0f);
		Instantiate (FirePillarSmall, positionColliderBomBig19, Quaternion.identity);
	}


}
