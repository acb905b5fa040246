/*
 * Holds the six death, freeze, idle and attack flags that EnemyE13 reads every frame; Initialize
 * clears all of them.
 */
using UnityEngine;

public class EnemyE13State
{
	public bool Die1 { get; set; }
    public bool Die2 { get; set; }
    public bool Frozen  { get; set; }
    public bool Idle  { get; set; }
    public bool Attack  { get; set; }
    public bool DieBurn { get; set; }
	public virtual void Initialize()
	{
		 Die1 = false;
         Die2 = false;
         Frozen = false;
        Idle = false;
        Attack = false; 
        DieBurn=false;
	}
}
