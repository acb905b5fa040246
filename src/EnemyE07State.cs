/// <summary>
/// Flags of EnemyE07 and EnemyE07B.
/// </summary>
public class EnemyE07State {
    public bool Frozen { get; set; }

    /// <summary>
    /// Clears every flag.
    /// </summary>
    public virtual void Initialize() {
        Frozen = false;
    }
}
