using UnityEngine;

/// <summary>
/// On the exit of a pipe: the Ground object TelePortIn and TelePortOut switch off when the player
/// comes out here, and whether the exit faces Left or Right (the player is then put 0.4 lower).
/// </summary>
public class Teleporter : MonoBehaviour {
    public GameObject Ground;
    public bool Left;
    public bool Right;
}
