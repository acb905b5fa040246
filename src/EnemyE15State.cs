/// <summary>
/// Independent flags of EnemyE15, so several may be true at once.
/// </summary>
public class EnemyE15State {
    public bool Idle { get; set; }
    public bool Walk { get; set; }
    public bool DigUp { get; set; }
    public bool DigDown { get; set; }
    public bool Throw { get; set; }
    public bool Frozen { get; set; }
    public bool Die1 { get; set; }
    public bool Die2 { get; set; }
    public bool DieBurn { get; set; }

    /// <summary>
    /// Clears every flag.
    /// </summary>
    public virtual void Initialize() {
        Idle = false;
        Walk = false;
        DigUp = false;
        DigDown = false;
        Throw = false;
        Frozen = false;
        Die1 = false;
        Die2 = false;
        DieBurn = false;
    }
}
