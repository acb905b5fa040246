using UnityEngine;

/// <summary>
/// An ice block with a bomb inside: a CubeIce that waits for its sensors (or fire, "Boom",
/// "Kill") instead of cracking by itself; its EffectCubeDestroy is the explosion (BoomInIce).
/// </summary>
public class CubeIceBoom : CubeIce {
    void Start () {
        animator = GetComponent<tk2dSpriteAnimator>();
    }
}
