using UnityEngine;

public class checkXichDu2 : MonoBehaviour {
    public XichDu xichDu;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
   void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.tag =="String")
        {
           
            // Each String that reaches this point is destroyed and lowers xichDu.i by one; at 0
            // the pair drops.
            Destroy(collider.gameObject);
            xichDu.i--;
        }
    }
}
