/*
 * Rotates the object about z between +45° and -45° from x, which eases back toward 0.5 (0°) while
 * no Player, Enemy or Item stays in its trigger.
 */
using UnityEngine;
using System.Collections;

public class BapBenh : MonoBehaviour {
    public float x;
    public bool check;
	// Use this for initialization
	void Start () 
    {
        x = 0.5f;
	}

	// Update is called once per frame
	void Update () 
    {
        if (check)
        {
            // Both ifs run in sequence. At x = 0.5 the first lowers it to 0.495 and the second
            // returns it to 0.5, so x settles there. Outside [-0.1, 1.1] it no longer moves.
            if (x <= 1.1f & x >= 0.5f)
            {
                x -= 0.005f;
            }
            if (x >= -0.1f & x < 0.5f)
            {
                x += 0.005f;
            }
        }
        BapBenhRotation();
	}
    void FixedUpdate()
    {
    }
    public void BapBenhRotation()
    {
         // Lerp clamps x to [0,1], so 0 gives 45°, 0.5 gives 0° and 1 gives -45°.
         var rot = Mathf.Lerp(45f, -45f, x);
        GetComponent<Transform>().rotation = Quaternion.Euler (0,0, rot);
        
    }
    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag == "Player" || collider.tag == "Enemy" || collider.tag == "Item")
        {
            check = true;
        }
    }
    void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.tag == "Player" || collider.tag == "Enemy" || collider.tag == "Item")
        {
            check = false;
        }
    }
    IEnumerator WaitForCheck()
    {
        yield return new WaitForSeconds(2f);
    }
}
