/*
 * Builds a vertical vine from child segments, adding one per frame, and scrolls the texture of
 * every renderer on it and its children. Once every segment exists, it stretches its own box
 * collider to cover the whole stack.
 */
using UnityEngine;

public class VineTransfer : MonoBehaviour {
    public float rate;
    public float force;
    public int x;
    public int sizeVineTransfer;
    public GameObject vineTransfer;
    public float sizeY;
    public Component[] Vine;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        // Segment x is placed x*sizeY above this object, so with sizeY 2 the third segment (x=2)
        // sits 4 units up; x stops growing at sizeVineTransfer.
        if (x <= sizeVineTransfer - 1)
        {
            GameObject vt = Instantiate(vineTransfer);
            vt.transform.parent = this.gameObject.transform;
            vt.transform.position = new Vector2(GetComponent<Transform>().position.x, GetComponent<Transform>().position.y + x * sizeY);
            x++;
        }

        Vector2 offset = new Vector2(0, Time.time * rate);
        Vine = GetComponentsInChildren<Renderer>();
        foreach (Component segment in Vine)
        {
            Renderer segmentRenderer = (Renderer)segment;
            segmentRenderer.material.mainTextureOffset = offset;
        }
        if (x == sizeVineTransfer )
        {
            // For n segments the collider centre is at (n-1)*1.2 and its height is 2.4n, so its
            // bottom stays 1.2 below this object; n=3 gives centre 2.4 and height 7.2.
            GetComponent<BoxCollider2D>().offset = new Vector2(0, ((sizeVineTransfer - 1)* 1.2f));
            GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 2.4f* sizeVineTransfer);
        }
    }
}
