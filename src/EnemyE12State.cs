/*
 * Holds the four flags EnemyE12 reads each frame to pick its behaviour; Initialize sets every one
 * to false.
 */
using DG.Tweening;
using UnityEngine;

public class EnemyE12State
{
    public bool Die { get; set; }
    
    public bool Frozen { get; set; }
    
    public bool Idle { get; set; }
    
    public bool DieBurn { get; set; }
    
    public virtual void Initialize ()
    {
        this.Die = false;
        this.Frozen = false;
        this.Idle = false;
        this.DieBurn = false;

    }
}
