using UnityEngine;

/// <summary>
/// Bounds of the level, on the object tagged "LevelBounds"; the cameras keep inside them.
/// </summary>
public class LevelLimits : MonoBehaviour
{
    public float LeftLimit;
    public float RightLimit;
    public float BottomLimit;
    public float TopLimit;
}
