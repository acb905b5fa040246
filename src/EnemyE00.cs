using UnityEngine;

/// <summary>
/// Holds the flags other scripts read when they touch this enemy; nothing in src sets them.
/// </summary>
public class EnemyE00 : MonoBehaviour {
    public EnemyE00State EnemyState { get; protected set; }
    public bool FrozenHold;

    void Awake () {
        EnemyState = new EnemyE00State();
        EnemyState.Initialize();
    }
}
