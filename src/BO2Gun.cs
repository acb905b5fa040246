using UnityEngine;

/// <summary>
/// Boss 2's gun: checkTypeBom is the kind of bomb volley, read by checkBomUp and checkBomDown.
/// </summary>
public class BO2Gun : MonoBehaviour {
    public bool checkTypeBom;
}
