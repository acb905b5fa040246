using UnityEngine;

/// <summary>
/// A boss-2 platform. While check is set it goes up and down between its start height and Length
/// above it at Speed; b is its current vertical speed, 0 once check is cleared, and then
/// checkPlatformBoss2 lets the gear carry the player. checkForce makes checkPlatformBoss2 launch
/// the player.
/// </summary>
public class BO2Platform : MonoBehaviour {
    public bool check;
    public float b;
    public bool checkForce;
    public float Speed = 1f;
    public float Length = 2f;
    private float startY;
    private float dir = 1f;

    void Start () {
        startY = transform.position.y;
    }

    void Update () {
        float y = transform.position.y - startY;
        if (y >= Length) dir = -1f;
        if (y <= 0f) dir = 1f;
        b = check ? Speed * dir : 0f;
        transform.position += new Vector3(0f, b * Time.deltaTime, 0f);
    }
}
