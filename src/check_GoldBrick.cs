/*
 * Player-side sensor for a GoldBrick. Each player touch spawns the next prefab from the brick's
 * item array 1.7 units above this sensor, and after the last one it destroys itself and disables
 * the brick.
 */
using UnityEngine;
using DG.Tweening;
public class check_GoldBrick : MonoBehaviour {

	public GameObject[] BrickDisable;
	private int x ;
	public GoldBrick brick;
	// Use this for initialization
	void Start () {
		x = 0;
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter2D(Collider2D collider){
		Debug.Log("va cham");
		if (collider.tag.Contains("Player")  && x <= brick.item.Length-1) {
			GameObject newItem = Instantiate (brick.item [x]);
			newItem.transform.position = new Vector3 (this.GetComponent<Transform>().position.x, 
				this.GetComponent<Transform>().position.y+1.7f, 0);
			x++;
		}
		if (brick.item.Length == x) {
			Destroy (this.gameObject);
			brick.BrickDisable();
		}
	}
}
