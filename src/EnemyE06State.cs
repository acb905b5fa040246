/// <summary>
/// Flags of EnemyE06.
/// </summary>
public class EnemyE06State {
    public bool Frozen { get; set; }

    /// <summary>
    /// Clears every flag.
    /// </summary>
    public virtual void Initialize() {
        Frozen = false;
    }
}
