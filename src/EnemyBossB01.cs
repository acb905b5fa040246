using UnityEngine;

/// <summary>
/// The first boss; StompableB01 only names the type.
/// </summary>
public class EnemyBossB01 : MonoBehaviour {
}
