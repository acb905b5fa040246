/// <summary>
/// Flags of Enemy1 and EnemyE03IdleBullet; several may be true at once.
/// </summary>
public class Enemy1State {
    public bool Frozen { get; set; }
    public bool RunFast { get; set; }
    public bool RunReady { get; set; }
    public bool Sleep { get; set; }
    public bool Spin { get; set; }
    public bool WakeUp { get; set; }

    /// <summary>
    /// Clears every flag.
    /// </summary>
    public virtual void Initialize() {
        Frozen = false;
        RunFast = false;
        RunReady = false;
        Sleep = false;
        Spin = false;
        WakeUp = false;
    }
}
