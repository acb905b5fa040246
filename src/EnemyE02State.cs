/// <summary>
/// Flags of the enemies that can only be frozen: EnemyE02 and its bullet, EnemyE06, EnemyE07 (and E07B), EnemyE11.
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
