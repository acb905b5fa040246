/// <summary>
/// Flags of EnemyE00; several may be true at once.
/// </summary>
public class EnemyE00State {
    public bool Frozen { get; set; }
    public bool RunFast { get; set; }
    public bool RunReady { get; set; }

    /// <summary>
    /// Clears every flag.
    /// </summary>
    public virtual void Initialize() {
        Frozen = false;
        RunFast = false;
        RunReady = false;
    }
}
