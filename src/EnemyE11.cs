using UnityEngine;

/// <summary>
/// Holds the flags other scripts read when they touch this enemy; nothing in src sets them.
/// </summary>
public class EnemyE11 : MonoBehaviour {
    public EnemyE02State EnemyState { get; protected set; }
    public bool FrozenHold;

    void Awake () {
        EnemyState = new EnemyE02State();
        EnemyState.Initialize();
    }
}
