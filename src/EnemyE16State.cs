/*
 * Holds twelve independent boolean state flags for an enemy. Nothing here stops several flags from
 * being true at once. Initialize clears every flag back to false.
 */
using UnityEngine;

// / <summary>
// / E16 enemy state.
// / </summary>
public class EnemyE16State {
    public bool Idle { get; set; }
    public bool Die1 { get; set; }
    public bool Die2 { get; set; }
    public bool Fly { get; set; }
    public bool Sleep { get; set; }
    public bool FullWakeUp { get; set; }
    public bool Spin { get; set; }
    public bool WakeUp { get; set; }
    public bool IdleBullet { get; set; }
    public bool Frozen { get; set; }
    public bool Attack { get; set; }
    public bool DieBurn { get; set; }

    /// <summary>
    /// Resets the state flags.
    /// </summary>
    public virtual void Initialize() {
        // Initialize assigns all twelve properties, including Die2, which is declared out of the
        // order used here. The order of the assignments has no effect. Because the method is
        // virtual, an override can add further resets.
        Idle = false;
        Die1 = false;
        Fly = false;
        Sleep = false;
        FullWakeUp = false;
        Spin = false;
        WakeUp = false;
        IdleBullet = false;
        Die2 = false;
        Frozen = false;
        DieBurn = false;
        Attack = false;
    }
}
