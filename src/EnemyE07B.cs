/// <summary>
/// A kind of EnemyE07, so the scripts' GetComponent&lt;EnemyE07&gt;().FrozenHold works on it.
/// </summary>
public class EnemyE07B : EnemyE07 {
}
