using UnityEngine;

public class Test : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // A "Kill" object is reparented here, so it then follows this object's transform. An
        // "Enemy" object is only logged.
        if(collider.tag == "Kill")
        {
            Debug.Log("fuck");
            collider.gameObject.transform.SetParent(transform);
        }
        if (collider.tag == "Enemy")
        {
            Debug.Log("ssssssss");
        }
    }
}
