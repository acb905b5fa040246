/// <summary>
/// Flags of EnemyE11.
/// </summary>
public class EnemyE11State {
    public bool Frozen { get; set; }

    /// <summary>
    /// Clears every flag.
    /// </summary>
    public virtual void Initialize() {
        Frozen = false;
    }
}
