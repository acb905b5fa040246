using UnityEngine;

/// <summary>
/// An ice block with an item inside: a CubeIce that waits to be hit instead of cracking by itself.
/// startCubeCrack cracks it as CubeIce does; startCubeDestroy breaks it at once. Either releases
/// the item, once, where the block stands.
/// </summary>
public class CubeIceItem : CubeIce {
    public bool startCubeDestroy;
    public GameObject item;

    void Start () {
        animator = GetComponent<tk2dSpriteAnimator>();
    }

    void FixedUpdate () {
        if ((startCubeCrack || startCubeDestroy) && item != null) {
            Instantiate(item, transform.position, Quaternion.identity);
            item = null;
        }
        if (startCubeDestroy) {
            startCubeDestroy = false;
            CubeDestroy();
        }
    }
}
