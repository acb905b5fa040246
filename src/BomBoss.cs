using UnityEngine;

/// <summary>
/// A boss-2 bomb. One dropped by checkBomUp (check set) falls at Speed onto checkBomDown; the
/// others fly up at Speed to checkBomUp, which catches them.
/// </summary>
public class BomBoss : MonoBehaviour {
    public bool check;
    public float Speed = 5f;

    void Update () {
        transform.Translate(Vector3.up * (check ? -Speed : Speed) * Time.deltaTime);
    }
}
