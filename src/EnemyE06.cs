using UnityEngine;

/// <summary>
/// Holds the flags other scripts read when they touch this enemy; nothing in src sets them.
/// </summary>
public class EnemyE06 : MonoBehaviour {
    public EnemyE02State EnemyState { get; protected set; }

    void Awake () {
        EnemyState = new EnemyE02State();
        EnemyState.Initialize();
    }
}
