using UnityEngine;

/// <summary>
/// Holds the flags other scripts read when they touch this enemy; nothing in src sets them.
/// </summary>
public class EnemyE01 : MonoBehaviour {
    public EnemyE01State EnemyState { get; protected set; }
    public bool FrozenHold;
    public bool holding;

    void Awake () {
        EnemyState = new EnemyE01State();
        EnemyState.Initialize();
    }
}
