/*
 * Player-side sensor for a Brick. A player touch, unless the player is wall-clinging or holding
 * bottom, raises checkUp and asks the Brick for an item. x is the public item counter that
 * checkColliderEnemy reads.
 */
using UnityEngine;
using DG.Tweening;

public class check_brickdisable : MonoBehaviour {
	public int x ;
	public Brick brick;
	public bool checkUp;
	public float instantiate;
	// Use this for initialization
	void Start () {
		x = 0;
	}
	// Update is called once per frame
	void Update () {
		// Update repeats the exhaustion test, so the sensor is removed even when the last item
		// came from an enemy hit.
		if (brick.item.Length == x) {	
			Destroy (this.gameObject);
			brick.BrickDisable();
		}
		
	}
	void OnTriggerEnter2D(Collider2D collider){
		if (collider.tag.Contains("Player")  && x <= brick.item.Length-1 ) {
			if(!collider.gameObject.GetComponent<MainCharacter>().BehaviorState.WallClinging &&
				!collider.gameObject.GetComponent<MainCharacter>().BehaviorState.HoldBottom)
			{
				checkUp = true;
				brick.InstantiateIem();
			}
		}

		if (brick.item.Length == x) {
			Destroy (this.gameObject);
			brick.BrickDisable();
		}
	} 
}
