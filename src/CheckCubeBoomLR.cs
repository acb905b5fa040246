/*
 * Relays hits to a CubeIceBoom, starting its crack when a "Fire" projectile, or an enemy in a
 * fast-run or spin state, enters this trigger. Enemies only crack it here; they do not start
 * destruction directly.
 */
using UnityEngine;

public class CheckCubeBoomLR : MonoBehaviour
{
    public CubeIceBoom cubeIceBoom;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        // The tag is compared exactly, and ProjectileB is then read without a null check, so every
        // "ProjectileMain" collider must carry one.
        if (collider.tag == "ProjectileMain" && collider.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire")
        {
            cubeIceBoom.startCubeCrack = true;
        }
        // Any tag containing "Enemy" is tested. RunFast counts for EnemyE00 and Enemy1, and Spin
        // for Enemy1, EnemyE01 and EnemyE16.
        if (collider.tag.Contains("Enemy"))
        {
            if (collider.gameObject.GetComponent<EnemyE00>() != null && collider.gameObject.GetComponent<EnemyE00>().EnemyState.RunFast)
            {
                cubeIceBoom.startCubeCrack = true;
            }
            if (collider.gameObject.GetComponent<Enemy1>() != null && collider.gameObject.GetComponent<Enemy1>().EnemyState.RunFast)
            {
                cubeIceBoom.startCubeCrack = true;
            }
            if (collider.gameObject.GetComponent<Enemy1>() != null && collider.gameObject.GetComponent<Enemy1>().EnemyState.Spin)
            {
                cubeIceBoom.startCubeCrack = true;
            }
            if (collider.gameObject.GetComponent<EnemyE01>() != null && collider.gameObject.GetComponent<EnemyE01>().EnemyState.Spin)
            {
                cubeIceBoom.startCubeCrack = true;
            }
            if (collider.gameObject.GetComponent<EnemyE16>() != null && collider.gameObject.GetComponent<EnemyE16>().EnemyState.Spin)
            {
                cubeIceBoom.startCubeCrack = true;
            }
        }

    }

}
