using UnityEngine;

/// <summary>
/// Holds the flags other scripts read when they touch this enemy; nothing in src sets them.
/// </summary>
public class EnemyE06 : MonoBehaviour {
    public EnemyE06State EnemyState { get; protected set; }

    void Awake () {
        EnemyState = new EnemyE06State();
        EnemyState.Initialize();
    }
}
