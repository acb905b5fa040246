using UnityEngine;

public class CheckBelowCubeIce : MonoBehaviour {

    public CubeIceItem cubeIceItem;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnTriggerEnter2D(Collider2D collider)
    {
        // A player wall-clinging against the block does not crack it.
        if (collider.tag.Contains("Player") && !collider.gameObject.GetComponent<MainCharacter>().BehaviorState.WallClinging)
        {
            cubeIceItem.startCubeCrack = true;
        }
    }
}
