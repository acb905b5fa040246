/*
 * End-of-level flag. When the player enters, it scores by the player's height above Origin, shows
 * a floating point text and clears the game manager's checkpoint flag. It then starts sliding the
 * child named Flag at speedFlag until that child is 5.6 units below its starting height.
 */
using UnityEngine;

public class checkFlag : MonoBehaviour {
    public float hight5000;
    public float hight2000;
    public float hight1000;
    public float hight100;
    public bool check;
    public float positionEndY;
    public Vector2 speedFlag;
    public GameObject TextPoint;
    public GameObject Origin;
	// Use this for initialization
	void Start () {
        // The stop height is fixed once, at start, from the Flag child's initial position.
        positionEndY = transform.FindChild("Flag").position.y - 5.6f ;
    }
	
	// Update is called once per frame
	void Update () {
	    if(check)
        {
            // Movement ends only when the flag drops below positionEndY, so a speedFlag with no
            // downward part never stops it.
            if(transform.FindChild("Flag").position.y - positionEndY >= 0)
            { 
                transform.FindChild("Flag").Translate(speedFlag*Time.deltaTime);
            }
            else { transform.FindChild("Flag").Translate(Vector2.zero); }
        }
	}
    void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.tag == "Player")
        {
            // Every player entry scores again, and check is never reset here, so once started the
            // slide keeps running.
            check = true;
            PersistentSingleton<GameManager>.Instance._checkCheckPoint = false;
            // Height bands use player y minus Origin y. At least hight5000 gives 5000, above
            // hight2000 gives 2000, above hight1000 gives 1000, and hight1000 or less gives 100.
            // With bands 8, 5 and 2, a height of 6 scores 2000 and exactly 5 scores 1000.
            if ((collider.gameObject.transform.position.y - Origin.transform.position.y >= hight5000))
            {
                PersistentSingleton<GameManager>.Instance.AddPoints(5000);
                // The value is set on TextPoint itself before cloning. The clone is placed 0.8
                // right of the flag, 0.8 above the player and at z -2.
                TextPoint.GetComponent<MoveText>().SetText(5000);
                Instantiate(TextPoint, new Vector3(transform.position.x + 0.8f, collider.transform.position.y + 0.8f, -2), Quaternion.identity);
            }
            else
            { 
            if ((collider.gameObject.transform.position.y - Origin.transform.position.y < hight5000) && 
            (collider.gameObject.transform.position.y - Origin.transform.position.y > hight2000))
            {
                PersistentSingleton<GameManager>.Instance.AddPoints(2000);
                TextPoint.GetComponent<MoveText>().SetText(2000);
                Instantiate(TextPoint, new Vector3(transform.position.x + 0.8f, collider.transform.position.y + 0.8f, -2), Quaternion.identity);
            }
            else 
            {
                            if ((collider.gameObject.transform.position.y - Origin.transform.position.y <= hight2000) &&
                            (collider.gameObject.transform.position.y - Origin.transform.position.y > hight1000))
                            {
                                PersistentSingleton<GameManager>.Instance.AddPoints(1000);
                                TextPoint.GetComponent<MoveText>().SetText(1000);
                                Instantiate(TextPoint, new Vector3(transform.position.x + 0.8f, collider.transform.position.y + 0.8f, -2), Quaternion.identity);
                            }
                            else
                            {
                                if ((collider.gameObject.transform.position.y - Origin.transform.position.y <= hight1000))
                                {
                                    PersistentSingleton<GameManager>.Instance.AddPoints(100);
                                    TextPoint.GetComponent<MoveText>().SetText(100);
                                    Instantiate(TextPoint, new Vector3(transform.position.x + 0.8f, collider.transform.position.y + 0.8f, -2), Quaternion.identity);
                                }
                            }
                        }
                    }
        }
    }
}
