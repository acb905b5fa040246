using UnityEngine;

/// <summary>
/// Boss 2's attack: checkSide picks the side checkBomUp drops its volley on (true: left).
/// </summary>
public class BO2Attack : MonoBehaviour {
    public bool checkSide;
}
