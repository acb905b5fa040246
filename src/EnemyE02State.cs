/// <summary>
/// Flags of EnemyE02 and EnemyE02IdleBullet.
/// </summary>
public class EnemyE02State {
    public bool Frozen { get; set; }

    /// <summary>
    /// Clears every flag.
    /// </summary>
    public virtual void Initialize() {
        Frozen = false;
    }
}
