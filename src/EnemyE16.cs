using UnityEngine;

/// <summary>
/// Holds the flags other scripts read when they touch this enemy; nothing in src sets them.
/// </summary>
public class EnemyE16 : MonoBehaviour {
    public EnemyE16State EnemyState { get; protected set; }
    public bool FrozenHold;

    void Awake () {
        EnemyState = new EnemyE16State();
        EnemyState.Initialize();
    }
}
