/// <summary>
/// Flags of EnemyE01 and EnemyE01IdleBullet; several may be true at once.
/// </summary>
public class EnemyE01State {
    public bool Frozen { get; set; }
    public bool Sleep { get; set; }
    public bool Spin { get; set; }
    public bool WakeUp { get; set; }

    /// <summary>
    /// Clears every flag.
    /// </summary>
    public virtual void Initialize() {
        Frozen = false;
        Sleep = false;
        Spin = false;
        WakeUp = false;
    }
}
