using UnityEngine;

/// <summary>
/// The "+points" popup: it rises and goes after TimeDestroy seconds.
/// </summary>
public class MoveText : MonoBehaviour
{
    public int Points;
    public float Speed = 1f;
    public float TimeDestroy = 1f;

    void Start()
    {
        Destroy(gameObject, TimeDestroy);
    }

    void Update()
    {
        transform.Translate(Vector3.up * Speed * Time.deltaTime);
    }

    // Called on the prefab before it is cloned, so the clone carries the value.
    public void SetText(int points)
    {
        Points = points;
    }
}
