using UnityEngine;

public class spike : MonoBehaviour {
    public float Rotate;
	// Use this for initialization
	void Start () {
        // Turns the spike once by Rotate degrees about z. Nothing spins it per frame.
        GetComponent<Transform>().Rotate(0, 0, Rotate);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
