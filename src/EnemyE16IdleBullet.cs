/// <summary>
/// A kind of EnemyE16, so the scripts' GetComponent&lt;EnemyE16&gt;().FrozenHold works on it.
/// </summary>
public class EnemyE16IdleBullet : EnemyE16 {
}
