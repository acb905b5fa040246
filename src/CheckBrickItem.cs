/*
 * Spawns an item one unit above the start position on the player's first touch: Item[0] at status
 * 0, Item[1] above 0. A negative status spawns nothing and leaves the block ready for a later
 * touch.
 */
using UnityEngine;

public class CheckBrickItem : MonoBehaviour {
	public GameObject[] Item;
	int status;
	Vector3 startPos;
	bool check;
	// Use this for initialization
	void Start () {
		startPos = this.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnTriggerEnter2D(Collider2D collider){
		if (collider.tag == "Player" && check==false) {
			status = collider.gameObject.GetComponent<MainCharacter>().status;
			Vector3 Postem = new Vector3(startPos.x,startPos.y+1,startPos.z);
			if(status==0){
				Instantiate(Item[0],Postem,Quaternion.identity);
				check = true;
			}else if(status > 0) {
				Instantiate(Item[1],Postem,Quaternion.identity);
				check = true;
			}
		}
	}
}
