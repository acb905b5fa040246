/*
 * Drives a one-shot dip. Once start is set, the object moves down by Length from its starting y,
 * then back up, and stops there. Speed is copied to the linked MovingPlatforms every frame, before
 * the move.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {
    public float posStart;
    public float Length;
    public bool start;
    public bool Up;
    public Vector3 Speed;
    public Vector3 StartSpeed;
    public MovingPlatforms movingplatforms;
	// Use this for initialization
	void Start () 
    {
        posStart = GetComponent<Transform>().position.y; 
        StartSpeed = Speed;
	}
	
	// Update is called once per frame
	void Update () 
    {
        movingplatforms.SpeedMovingPlatforms = Speed; 
        if (start)
            {
                transform.Translate(Speed * Time.deltaTime);
            }
        if(start)
        {
            // Trace with posStart 0, Length 2 and StartSpeed.y 1: at y 0 Speed turns to -1, at y
            // -2 it turns to +1 and Up is set, and back at 0 the block below stops it.
            if (transform.position.y - posStart >= 0 && Up==false)
            {
                Speed = new Vector3(StartSpeed.x, -Mathf.Abs(StartSpeed.y), StartSpeed.z);
                Up = true == false;
            }
            if (posStart - transform.position.y >= (Length))
            {
                Speed = new Vector3(StartSpeed.x, Mathf.Abs(StartSpeed.y), StartSpeed.z);
                Up = true;
            }
        }
        if (Up == true)
        {
            if (GetComponent<Transform>().position.y - posStart >= 0)
            {
                start = false;
                Up = false;
                Speed = new Vector3(StartSpeed.x, 0, StartSpeed.z);
            }
        }
	}
}
