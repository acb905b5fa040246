using UnityEngine;
using UnityEngine.UI;
public class CloudUITransfer : MonoBehaviour
{
    public float rate;
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
         // The offset is not wrapped, so it keeps growing with Time.time.
         Vector2 offset = new Vector2(Time.time * rate,0);
         GetComponent<Image>().material.mainTextureOffset = offset;
	}
}
