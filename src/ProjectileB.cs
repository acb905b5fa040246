using UnityEngine;

/// <summary>
/// The player's shot (tag "ProjectileMain"); NameProjectile is "Fire" or "Ice".
/// </summary>
public class ProjectileB : MonoBehaviour
{
    public string NameProjectile;
}
