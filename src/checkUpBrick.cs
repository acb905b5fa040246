using UnityEngine;

public class checkUpBrick : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Short-lived marker that is removed 0.5 s after it spawns.
		Destroy (gameObject, 0.5f);
	}
}
