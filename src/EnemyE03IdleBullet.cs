using UnityEngine;

/// <summary>
/// Holds the flags other scripts read when they touch this enemy; nothing in src sets them.
/// </summary>
public class EnemyE03IdleBullet : MonoBehaviour {
    public Enemy1State EnemyState { get; protected set; }
    public bool FrozenHold;

    void Awake () {
        EnemyState = new Enemy1State();
        EnemyState.Initialize();
    }
}
