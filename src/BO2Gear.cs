using UnityEngine;

/// <summary>
/// Boss 2's gear. Once start is set it runs at Speed to Distance along x from where it began,
/// then sets startRunBack and runs back. SpeedX is its current velocity (zero at rest), by which
/// checkPlatformBoss2 carries the player.
/// </summary>
public class BO2Gear : MonoBehaviour {
    public Vector2 SpeedX;
    public bool start;
    public bool startRunBack;
    public float Speed = 2f;
    public float Distance = 4f;
    private Vector3 home;

    void Start () {
        home = transform.position;
    }

    void Update () {
        Vector3 end = home + new Vector3(Distance, 0f, 0f);
        Vector3 p = transform.position;
        if (startRunBack) {
            p = Vector3.MoveTowards(p, home, Speed * Time.deltaTime);
            startRunBack = p != home;
        } else if (start) {
            p = Vector3.MoveTowards(p, end, Speed * Time.deltaTime);
            if (p == end) {
                start = false;
                startRunBack = true;
            }
        }
        SpeedX = (p - transform.position) / Time.deltaTime;
        transform.position = p;
    }
}
