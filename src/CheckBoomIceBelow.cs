using UnityEngine;

public class CheckBoomIceBelow : MonoBehaviour {
    public CubeIceBoom cubeIceBoom;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
    void Update()
    {
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        // Only a MainCharacter that is not wall-clinging starts the crack.
        if (collider.gameObject.GetComponent<MainCharacter>() != null && collider.tag.Contains("Player") && !collider.gameObject.GetComponent<MainCharacter>().BehaviorState.WallClinging)
        {
            cubeIceBoom.startCubeCrack = true;
        }
    }
}
