using UnityEngine;

/// <summary>
/// An ice block with a bomb inside: a CubeIce that waits for its sensors (or fire, "Boom",
/// "Kill") instead of cracking by itself; its EffectCubeDestroy is the explosion (BoomInIce).
/// </summary>
public class CubeIceBoom : CubeIce {
    bool exploding;

    void Start () {
        animator = GetComponent<tk2dSpriteAnimator>();
    }

    // Cracks and sets off its one explosion once, with its sound and hit box.
    void Update () {
        if (startCubeCrack && !exploding) {
            exploding = true;
            animator.Play("Cube Crack");
            Invoke("CubeDestroy", timeCubeDestroy);
        }
    }
}
