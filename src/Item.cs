using UnityEngine;

/// <summary>
/// A pickup; CheckItem names its kind ("GreenLolipop", ...).
/// </summary>
public class Item : MonoBehaviour
{
    public string CheckItem;
}
