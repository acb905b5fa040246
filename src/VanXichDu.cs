using UnityEngine;

public class VanXichDu : MonoBehaviour {
	public bool check;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Reruns every frame once check is set; the earliest schedules win: gravity at 0.5 s,
        // removal at 3 s.
        if (check)
        {
            Invoke("Delay", 0.5f);
            Destroy(this.gameObject, 3f);
        }
	}
    public void Delay()
    {
        GetComponent<Rigidbody2D>().isKinematic = false;
    }
}
