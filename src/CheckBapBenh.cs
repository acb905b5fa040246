/*
 * A trigger that, while a Player, Enemy or Item stays inside, nudges the linked BapBenh's x and
 * pushes the body sideways by Force. Players are also pushed down and switched to smooth movement
 * until they leave.
 */
using UnityEngine;

public class CheckBapBenh : MonoBehaviour {
    public BapBenh bapBenh;
    public float Force;
    public float x;
    public float y;
    public float z;
    public bool checkPlayer;
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
    void OnTriggerStay2D(Collider2D collider)
    {

        if (collider.tag == "Player" || collider.tag == "Enemy" || collider.tag == "Item")
        {
            // Here x is the upper bound, y the lower bound and z the step. With x 1, y 0.5 and z
            // 0.01, a bapBenh.x of 0.7 rises by 0.01 per stay callback until it passes 1.
            if (bapBenh.x <= x & bapBenh.x >= y)
            {
                bapBenh.x = bapBenh.x + z;
            }
        }
        
            if (collider.tag == "Player")
            {
                collider.GetComponent<Controller>().AddHorizontalForce(Force);
                collider.GetComponent<Controller>().AddVerticalForce(-(Mathf.Abs(Force)));
                collider.GetComponent<MainCharacter>().SetSmoothMovement(true);
                checkPlayer = true;
            }
         
         if (collider.tag == "Enemy")
         {
             collider.GetComponent<ControllerEnemy>().AddHorizontalForce(Force);
         }
         if (collider.tag == "Item" && 
             collider.GetComponent<Item>() != null &&
             collider.GetComponent<ControllerEnemy>()!=null &&
             collider.GetComponent<Item>().CheckItem == "GreenLolipop")
         {
             collider.GetComponent<ControllerEnemy>().AddHorizontalForce(Force);
         }
           
        
        
    }
    void OnTriggerExit2D(Collider2D collider)
    {
        // checkPlayer limits the reset to a contact that this trigger started.
        if (checkPlayer && collider.GetComponent<MainCharacter>() != null)
        {
            collider.GetComponent<MainCharacter>().SetSmoothMovement(false);
            checkPlayer = false;
        }
    }
}
