/*
 * An ice block that cracks either on a timer set in Start or when a "Fire" projectile, "Boom" or
 * "Kill" trigger hits it. Update turns the first crack into the crack animation plus a delayed
 * CubeDestroy, which spawns the effect and removes the block. With timeCubeCrack 3 and
 * timeCubeDestroy 1, an untouched block is gone about 4.1 s after Start.
 */
using UnityEngine;

public class CubeIce : MonoBehaviour {
    public tk2dSpriteAnimator animator;
    public bool startCubeCrack;
    public float timeCubeCrack;
    public float timeCubeDestroy;
    public GameObject EffectCubeDestroy;
    private GameObject EffecCube;
    private bool checkDestroy;
	// Use this for initialization
	void Start () 
    {
        animator = GetComponent<tk2dSpriteAnimator>();
        Invoke("CubeCrack", timeCubeCrack);
	}
	
	// Update is called once per frame
	void Update () {
        // startCubeCrack stays set, so checkDestroy makes the crack play and CubeDestroy be
        // queued once.
        if (startCubeCrack && !checkDestroy)
        {
            checkDestroy = true;
            animator.Play("Cube Crack");
            // Invoke finds CubeDestroy by its name, so renaming that method silently stops the
            // destruction.
            Invoke("CubeDestroy", timeCubeDestroy);
        }
	}
    public void CubeCrack()
    {
        if (!startCubeCrack)
        {
            startCubeCrack = true;
        }
    }
    public void CubeDestroy()
    {
        EffecCube = Instantiate(EffectCubeDestroy, transform.position, Quaternion.identity);
        Destroy(gameObject, 0.1f);
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "ProjectileMain" && collider.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire")
        {
            startCubeCrack = true;
        }
        if (collider.tag == "Boom")
        {
            startCubeCrack = true;
        }

        if (collider.tag == "Kill")
        {
            startCubeCrack = true;
        }
       
    }
    public void SetStartCubeCrack(bool x)
    {
        startCubeCrack = x;
    }
}
