/*
 * Conveyor-style trigger. It adds force as horizontal force to the player on each physics step the
 * player stays inside, with smooth movement on. It also pushes the last enemy that touched it on
 * every frame until something leaves.
 */
using UnityEngine;

public class checkTransfer : MonoBehaviour {
    public float force;
    public bool checkPlayer;
    public bool checkEnemy;
    public GameObject Enemy;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (checkEnemy)
        {
            Enemy.GetComponent<ControllerEnemy>().AddHorizontalForce(force);
        }
	}
    void OnTriggerStay2D(Collider2D collider)
    {
        if(collider.tag == "Player")
        {
            collider.GetComponent<Controller>().AddHorizontalForce(force);
            collider.GetComponent<MainCharacter>().SetSmoothMovement(true);
            checkPlayer = true;
        }
        if(collider.tag == "Enemy")
        {
            Enemy = collider.gameObject;
            checkEnemy = true;
        }
    }
    void OnTriggerExit2D(Collider2D collider)
    {
        if (checkPlayer)
        {
            // Smooth movement is turned off only when the leaving object has a MainCharacter.
            if (collider.GetComponent<MainCharacter>() != null)
            {
                collider.GetComponent<MainCharacter>().SetSmoothMovement(false);
                checkPlayer = false;
            }
        }
        // Any object leaving, not just the enemy, stops the enemy push.
        if (checkEnemy)
        {
            checkEnemy = false;
        }
    }

}
