using UnityEngine;

/// <summary>
/// Level-end flag that moves along its pole once check is set, stopping lengthPole below its start.
/// </summary>
public class Flag : MonoBehaviour {
    public float speedFlag;//speed
    public float positionEndY;//vi tri dich
    public bool check;//start
    public float lengthPole;
    // Use this for initialization
    void Start() {
        // With the flag at y 8 and lengthPole 5 the stop height is 3.
        positionEndY = GetComponent<Transform>().position.y - lengthPole;
    }

    // Update is called once per frame
    void Update() {
        if (check) {
            if (GetComponent<Transform>().position.y - positionEndY >= 0) {
                // speedFlag must be negative for the flag to descend; zero or positive never
                // reaches the stop height.
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, speedFlag);

            } else {
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }

        }
    }
}
