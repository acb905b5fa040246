/*
 * Relays hits to a CubeIceItem. A "Fire" projectile starts its crack, and an enemy in a fast-run
 * or spin state starts its destruction directly.
 */
using UnityEngine;

public class CheckColiderCubeIce : MonoBehaviour
{
    public CubeIceItem cubeIceItem;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
    void OnTriggerEnter2D(Collider2D collider)
    {
        // The tag is compared exactly, then ProjectileB is read without a null check, so every
        // "ProjectileMain" collider reaching here must carry one.
        if (collider.tag == "ProjectileMain" && collider.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire")
        {
            cubeIceItem.startCubeCrack = true;
        }
        // Contains accepts any tag holding "Enemy". Each enemy type is checked separately: RunFast
        // for EnemyE00 and Enemy1, and Spin for Enemy1, EnemyE01 and EnemyE16. Several checks may
        // set the same flag.
        if(collider.tag.Contains("Enemy"))
        {
            if (collider.gameObject.GetComponent<EnemyE00>() != null && collider.gameObject.GetComponent<EnemyE00>().EnemyState.RunFast)
            {
                cubeIceItem.startCubeDestroy = true;
            }
            if (collider.gameObject.GetComponent<Enemy1>() != null && collider.gameObject.GetComponent<Enemy1>().EnemyState.RunFast)
            {
                cubeIceItem.startCubeDestroy = true;
            }
            if (collider.gameObject.GetComponent<Enemy1>() != null && collider.gameObject.GetComponent<Enemy1>().EnemyState.Spin)
            {
                cubeIceItem.startCubeDestroy = true;
            }
            if (collider.gameObject.GetComponent<EnemyE01>() != null && collider.gameObject.GetComponent<EnemyE01>().EnemyState.Spin)
            {
                cubeIceItem.startCubeDestroy = true;
            }
            if (collider.gameObject.GetComponent<EnemyE16>() != null && collider.gameObject.GetComponent<EnemyE16>().EnemyState.Spin)
            {
                cubeIceItem.startCubeDestroy = true;
            }
        }
      
    }

}
