/*
 * Spawns a fish prefab at this object's position at a fixed interval, while the object is visible
 * to a camera. Each fish jumps toward the side the player is on, with a distance and power drawn
 * at random from the inspector ranges.
 */
using UnityEngine;
using System;
public class FishParent : MonoBehaviour {
    public GameObject Fish;
    public GameObject Mainchar;
    public float timeWait;
    public float DistanceJumpXMin;
    public float DistanceJumpXMax;
    public float JumpPowerMin;
    public float JumpPowerMax;

    float checkTime;
    public bool checkSide;
    // Use this for initialization
    void Start() {
        // Starting at one full period makes the first Update land on remainder 1, so a fish spawns
        // at once.
        checkTime = 60 * timeWait;
        Mainchar = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update() {
        if (transform.position.x <= Mainchar.transform.position.x) {
            checkSide = true;
        }
        {
            if (transform.position.x > Mainchar.transform.position.x) {
                checkSide = false;
            }
            checkTime++;
            // Counts frames, not seconds: with timeWait 2 the period is 120 frames, so fish spawn
            // at counts 121, 241 and so on.
            if (Convert.ToInt64(checkTime % (60 * timeWait)) == 1) {
                GameObject fish = Instantiate(Fish);
                fish.transform.position = transform.position;
                if (checkSide) {
                    fish.GetComponent<FishFly>().DistanceJumpX = UnityEngine.Random.Range(Mathf.Abs(DistanceJumpXMin), Mathf.Abs(DistanceJumpXMax));
                } else {
                    fish.GetComponent<FishFly>().DistanceJumpX = UnityEngine.Random.Range(-Mathf.Abs(DistanceJumpXMin), -Mathf.Abs(DistanceJumpXMax));
                }
                fish.GetComponent<FishFly>().JumpPower = UnityEngine.Random.Range(JumpPowerMin, JumpPowerMax);

            }
        }
    }
    public void OnBecameVisible() {
        this.enabled = true;
    }
    public void OnBecameInvisible() {
        this.enabled = false;
    }
}
