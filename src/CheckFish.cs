using UnityEngine;

public class CheckFish : MonoBehaviour
{
    public FishFly fishFly;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    void OnTriggerEnter2D(Collider2D collider)
    {
        // Touching the player kills the fish only while it is not frozen in ice, and turns off the
        // parent's collider so it cannot be hit again.
        if (collider.tag == "Player" && !fishFly.FishCubeIce)
        {
            fishFly.startDie = true;
            GetComponentInParent<BoxCollider2D>().enabled = false;
        } 
    }
}
