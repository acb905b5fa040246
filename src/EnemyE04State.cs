/// <summary>
/// Plain flag set for one EnemyE04. Initialize clears all six flags, and the enemy's per-frame
/// methods combine them into its behaviour.
/// </summary>
public class EnemyE04State {
    public bool Idle { get; set; }
    public bool Frozen { get; set; }
    public bool Fly { get; set; }
    public bool Die2 { get; set; }
    public bool Die1 { get; set; }
    public bool DieBurn { get; set; }

    public virtual void Initialize() {
        Idle = false;
        Frozen = false;
        Fly = false;
        Die2 = false;
        Die1 = false;
        DieBurn = false;
    }
}
