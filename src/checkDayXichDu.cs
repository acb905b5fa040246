/*
 * While a player or enemy stays inside, this trigger drives its own XichDu at minus
 * speedDayKhiVaCham and the other chain at plus that speed. It stops both chains on exit and uses
 * check to tell XichDu whether to move.
 */
using UnityEngine;

public class checkDayXichDu : MonoBehaviour {
    public XichDu xichDu;
    public bool check;
    public XichDu ChangspeedXichDuKhac;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
  
    void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.tag == "Player" || collider.tag == "Enemy")
        {
            xichDu.speed = (-xichDu.speedDayKhiVaCham);
            ChangspeedXichDuKhac.speed = (xichDu.speedDayKhiVaCham);
            check = true;
        }
      
    }
    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag == "Player" || collider.tag == "Enemy")
        {
            xichDu.speed = new Vector2(0, 0);
            ChangspeedXichDuKhac.speed = new Vector2(0, 0);
            check = false;
        }
    }

}
