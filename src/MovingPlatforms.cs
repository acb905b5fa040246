using UnityEngine;

/// <summary>
/// A platform that carries its riders: its mover (Cloud, XichDu) writes its velocity here every
/// frame, and a Controller standing on it moves along by it.
/// </summary>
public class MovingPlatforms : MonoBehaviour
{
    public Vector3 SpeedMovingPlatforms;
}
