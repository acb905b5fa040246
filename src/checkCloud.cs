using UnityEngine;

public class checkCloud : MonoBehaviour {
    public Cloud cloud;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.tag == "Player")
        {
            // The cloud starts only if the player enters while falling.
            if (collider.gameObject.GetComponent<MainCharacter>()._controller.State.IsFalling)
            {
                cloud.start = true;
            }
        }
    }
}
