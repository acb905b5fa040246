using UnityEngine;

public class checkFishRunFly : MonoBehaviour {
    public FishRunFly fishRunFly;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            // Skipped while FishCubeIce is set. Otherwise the fish dies and the nearest
            // BoxCollider2D up the hierarchy is switched off.
            if (!fishRunFly.FishCubeIce)
            {
                fishRunFly.startDie = true;
                GetComponentInParent<BoxCollider2D>().enabled = false;
            }
        }
    }
}
